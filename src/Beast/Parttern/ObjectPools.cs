/*
 * Keyed pool in which each key has its own idle stack and capacity. One dictionary maps every
 * handed-out object to the key it was created for, so Recycle finds the right stack from the
 * object alone. Create pops an idle object for the key or builds one through the factory. Recycle
 * pushes the object back while that key's stack is below its capacity, and frees it otherwise.
 * Capacities come from Initialize; keys without an entry fall back to defaultCapacity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Beast.Parttern
{
  public class ObjectPools<Tkey, TObj> : IObjectPools<Tkey, TObj>
  {
    public bool initialized { get; protected set; }

    [SerializeField]
    protected int defaultCapacity = 1;
    protected Func<Tkey, TObj> factory;
    protected Dictionary<Tkey, int> capacity = new Dictionary<Tkey, int>();

    /// <summary>
    /// Keyed by object, so one object can be in use only once at a time.
    /// </summary>
    protected Dictionary<TObj, Tkey> used = new Dictionary<TObj, Tkey>();

    protected Dictionary<Tkey, Stack<TObj>> unused = new Dictionary<Tkey, Stack<TObj>>();
    public ObjectPools()
    {
    }

    public TObj Create(Tkey key)
    {
      TObj ret;
      Stack<TObj> pool;
      unused.TryGetValue(key, out pool);
      if (pool != null && pool.Count > 0)
      {
        ret = pool.Pop();
      }
      else
      {
        ret = GetObject(key);
      }

      // Dictionary.Add throws on a null object or on an object that is already marked as used.
      used.Add(ret, key);
      return ret == null ? GetObject(key) : ret;
    }

    /// <summary>
    /// Replaces the factory, but adds capacities to any already stored; a key given again in a
    /// later call makes Add throw.
    /// </summary>
    public void Initialize(IDictionary<Tkey, int> capacity = null, Func<Tkey, TObj> factory = null)
    {
      this.factory = factory;
      if (capacity != null)
      {
        foreach (var c in capacity.Keys)
          this.capacity.Add(c, capacity[c]);
      }
      this.initialized = true;
    }

    public virtual bool Recycle(TObj obj)
    {
      bool ret = false;
      if (used.ContainsKey(obj))
      {
        Tkey key = used[obj];
        used.Remove(obj);
        // A null object is only removed from tracking and is never pushed to a stack.
        if (obj != null)
        {
          Stack<TObj> pool;
          unused.TryGetValue(key, out pool);
          // Example: a key with no capacity entry uses defaultCapacity 1, so only one idle object
          // is kept for it and further ones are freed.
          int capacity = Capacity(key);
          if (pool == null)
          {
            pool = new Stack<TObj>();
            unused.Add(key, pool);
          }
          if (pool.Count < capacity)
          {
            pool.Push(obj);
            ret = true;
          }
          else
          {
            FreeObj(obj);
          }
        }
      }
      return ret;
    }

    protected virtual void FreeObj(TObj obj)
    {
      try
      {
        // Exceptions thrown by Dispose are swallowed.
        if (obj is IDisposable)
        {
          (obj as IDisposable).Dispose();
        }
      }
      catch
      {
      }
    }

    public void RecycleAll()
    {
      // Iterates a copy because Recycle removes entries from used.
      foreach (TObj obj in new List<TObj>(used.Keys))
      {
        Recycle(obj);
      }
    }

    /// <summary>
    /// Returns every object in use under this key, then frees all of the key's idle objects. The
    /// emptied stack stays registered.
    /// </summary>
    public void Clean(Tkey key)
    {
      foreach (TObj obj in new List<TObj>(used.Keys))
      {
        if (used[obj].Equals(key))
        {
          Recycle(obj);
        }
      }

      if (unused.ContainsKey(key))
      {
        Stack<TObj> pool = unused[key];
        foreach (TObj obj in pool)
        {
          if (obj != null)
          {
            FreeObj(obj);
          }
        }
        pool.Clear();
      }
    }

    /// <summary>
    /// Idle objects are dropped without FreeObj, and all capacities stay in place.
    /// </summary>
    public virtual void Shutdown()
    {
      RecycleAll();
      unused.Clear();
      used.Clear();
      factory = null;
      initialized = false;
    }

    public virtual int Capacity(Tkey key)
    {
      return capacity != null && capacity.ContainsKey(key) ? capacity[key] : defaultCapacity; ;
    }

    #region IObjectPools<Tkey, TObj> Members

    protected virtual TObj GetObject(Tkey kind)
    {
      if (factory != null)
      {
        return factory(kind);
      }
      // No fallback constructor here: without a factory every miss throws.
      throw new Exception("Factory Not Found.");
    }

    public void Preallocate(int count, Tkey key)
    {
      Stack<TObj> pool;
      unused.TryGetValue(key, out pool);
      // Registers an empty stack for a new key so the loop below can fill it.
      if (pool == null)
        unused.Add(key, pool = new Stack<TObj>());
      // Tops the key's stack up to min(count, capacity). Example: capacity 3, 1 idle, count 5
      // gives 2 new objects.
      int amount = Math.Min(count, Capacity(key));

      for (int i = pool.Count; i < amount; ++i)
      {
        pool.Push(GetObject(key));
      }
    }

    /// <summary>
    /// Visits idle objects of every key first, then in-use objects; the action always receives the
    /// key first and the object second.
    /// </summary>
    public void All(Action<Tkey, TObj> action)
    {
      foreach (var key in unused.Keys)
      {
        foreach (var obj in unused[key])
        {
          action(key, obj);
        }
      }
      foreach (var obj in used.Keys)
      {
        // In used, the dictionary key is the object and the value is its pool key, hence the
        // swapped arguments.
        action(used[obj], obj);
      }
    }
    /// <summary>
    /// Linear scan over all objects in use, comparing each one's key with Equals.
    /// </summary>
    public List<TObj> GetUsed(Tkey kind)
    {
      List<TObj> ret = new List<TObj>();
      foreach (var obj in used.Keys)
      {
        if (used[obj].Equals(kind))
          ret.Add(obj);
      }
      return ret;
    }
    public List<TObj> GetUnused(Tkey key)
    {
      return unused.ContainsKey(key) ? new List<TObj>(unused[key]) : new List<TObj>();
    }
    #endregion
  }
}
