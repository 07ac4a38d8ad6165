/*
 * Keeps per-key sets of callbacks for HTTP success and error handling, plus a fluent helper that
 * registers one-shot callbacks. Callbacks are stored as objects in one HashSet per key, so adding
 * the same delegate twice under a key keeps a single entry. AddOnce also records the delegate in
 * onceCallbacks. Call runs such a delegate like any other, and it stays registered until
 * RemoveOnce or Remove drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LitJson;
using BestHTTP;
using UnityEngine;

namespace Beast.Common
{
	public class HttpCallbackMap<TKey, TValue>
    {
        Dictionary<string, HashSet<object>> callbacks = new Dictionary<string, HashSet<object>>();
        Dictionary<string, HashSet<object>> onceCallbacks = new Dictionary<string, HashSet<object>>();

        public HttpCallbackMap() {
    
        }

        /// <summary>
        /// Iterates a snapshot array, so callbacks may add or remove entries during dispatch.
        /// Parameterless actions run without the value, Action&lt;TValue&gt; receives it, and other
        /// objects are skipped; an unknown key does nothing.
        /// </summary>
        public void Call(string key, TValue value)
        {
            if (callbacks.ContainsKey(key))
            {
                foreach (object callback in callbacks[key].ToArray())
                {
					if(callback is Action)
					{
						((Action)callback)();
					}
					else if(callback is Action<TValue>)
					{
                    	((Action<TValue>)callback)(value);
					}
                }
            }
        }

		void AddToMap(Dictionary<string, HashSet<object>> map,string key, object value)
		{
			if(!map.ContainsKey(key))
			{
				map.Add(key, new HashSet<object> ());
			}

			map [key].Add (value);
		}

        public void Add(string key, Action<TValue> callback)
        {
			AddToMap (callbacks, key, callback);
        }

		public void Add(string key, Action callback)
		{
			AddToMap (callbacks, key, callback);
		}

		public void AddOnce(string key, Action<TValue> callback)
		{
			AddToMap (callbacks, key, callback);
			AddToMap (onceCallbacks, key, callback);
		}

		public void AddOnce(string key, Action callback)
		{
			AddToMap (callbacks, key, callback);
			AddToMap (onceCallbacks, key, callback);
		}


		/// <summary>
		/// Removes the delegate from both the regular and the once set of the key, doing nothing
		/// where it is absent.
		/// </summary>
		private void Remove(string key, object callback)
		{
			if (callbacks.ContainsKey(key) && callbacks[key].Contains(callback))
			{
				callbacks[key].Remove(callback);
			}

			if (onceCallbacks.ContainsKey(key) && onceCallbacks[key].Contains(callback))
			{
				onceCallbacks[key].Remove(callback);
			}
		}

        public void Remove(string key, Action<JsonData> callback)
        {

            Remove(key, (object)callback);
        }

		public void Remove(string key, Action callback)
		{

			Remove(key, (object)callback);
		}

        /// <summary>
        /// Removes every once-callback of the key from the main set and forgets the key's once-set;
        /// regular callbacks stay registered.
        /// </summary>
        public void RemoveOnce(string key)
        {
            if (onceCallbacks.ContainsKey(key))
            {
                if (callbacks.ContainsKey(key))
                {
                    foreach (object val in onceCallbacks[key])
                    {
                        callbacks[key].Remove(val);
                    }
                }
                onceCallbacks.Remove(key);
            }
        }

    }

	
	/// <summary>
	/// Fluent registrar that binds once-callbacks to the key set by SetKey. Success needs a
	/// non-null success map and Error needs a non-null error map, since both default to null. Clone
	/// shares the same maps and copies the key, so giving the clone a new key leaves this instance
	/// unchanged.
	/// </summary>
	public class CallbackOnceRegister: ICallbackOnceRegister
	{
		HttpCallbackMap<string, JsonData> successCallbacks;
        HttpCallbackMap<string, HTTPRequest> errorCallbacks;

		private string key;

        public CallbackOnceRegister (HttpCallbackMap<string, JsonData> successCallbacks=null,
                                     HttpCallbackMap<string, HTTPRequest> errorCallbacks =null)
		{
			this.successCallbacks = successCallbacks;
            this.errorCallbacks = errorCallbacks;
		}

		public  CallbackOnceRegister SetKey (string key)
		{
			this.key = key;
			return this;
		}

		public CallbackOnceRegister Clone()
		{
			return new CallbackOnceRegister (successCallbacks, errorCallbacks).SetKey (key);
		}

		public ICallbackOnceRegister Success (Action<JsonData> value)
		{
			successCallbacks.AddOnce (key, value);
			return this;
		}

		public ICallbackOnceRegister Success (Action value)
		{
			successCallbacks.AddOnce (key, value);
			return this;
		}
        public ICallbackOnceRegister Error(Action<HTTPRequest> callback)
		{
			errorCallbacks.AddOnce (key, callback);
			return this;
		}

		public ICallbackOnceRegister Error(Action callback)
		{
			errorCallbacks.AddOnce (key, callback);
			return this;
		}
	}
}
