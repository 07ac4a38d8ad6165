/*
 * Generic pool that keeps handed-out objects in a list and idle ones in a stack limited by
 * capacity. Create pops an idle object or builds one through GetObject, then records it as used.
 * Recycle moves a used object back to the stack while the stack is below capacity, and frees it
 * through FreeObj otherwise. Initialize sets capacity and factory. Until it runs, capacity is 0,
 * so every recycled object is freed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Beast.Parttern
{
    public class ObjectPool<TObj> : IObjectPool<TObj>
    {
        public int capacity { get; protected set; }

        public bool initialized { get; protected set; }

        /// <summary>
        /// When null, GetObject builds objects with the type's parameterless constructor.
        /// </summary>
        protected Func<TObj> factory; 

        protected List<TObj> used = new List<TObj>();
        protected Stack<TObj> unused = new Stack<TObj>();

        public ObjectPool()
        {
        }

        public virtual TObj Create()
        {
            TObj ret;
            if (unused.Count > 0)
            {
                ret = unused.Pop();
            }
            else
            {
                ret = GetObject();
            }

            used.Add(ret);
            return ret == null ? GetObject() : ret;
        }

        public void Initialize(int capacity = 1, Func<TObj> factory = null)
        {
            this.factory = factory;
            this.capacity = capacity;
            this.initialized = true;
        }

        public virtual bool Recycle(TObj obj)
        {
            bool ret = false;
            // Objects this pool did not hand out, or ones already recycled, are ignored and false
            // is returned.
            if (used.Contains(obj))
            {
                used.Remove(obj);
                // Example: with capacity 10 and 10 idle objects, the next recycled object is freed
                // instead of kept.
                if (unused.Count < capacity)
                {
                    unused.Push(obj);
                    ret = true;
                }
                else
                {
                    FreeObj(obj);
                }
            }
            return ret;
        }

        protected virtual void FreeObj(TObj obj)
        {
            // Exceptions thrown by Dispose are swallowed so recycling continues.
            try
            {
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
            foreach (TObj obj in new List<TObj>(used))
            {
                Recycle(obj);
            }
        }

        /// <summary>
        /// Returns every used object, then frees all idle objects and empties the stack, leaving
        /// the pool empty but still initialized.
        /// </summary>
        public void Clean()
        {
            foreach (TObj obj in new List<TObj>(used))
            {
                Recycle(obj);
            }

            foreach (TObj obj in unused)
            {
                FreeObj(obj);
            }

            unused.Clear();
        }

        /// <summary>
        /// Idle objects are dropped from the stack without being passed to FreeObj; the pool must
        /// be initialized again before reuse.
        /// </summary>
        public virtual void Shutdown()
        {
            RecycleAll();
            unused.Clear();
            factory = null;
            initialized = false;
        }
        #region IObjectPool<TObj> Members
        protected virtual TObj GetObject()
        {
            // Activator.CreateInstance needs a public parameterless constructor and throws
            // otherwise.
            return factory == null ? Activator.CreateInstance<TObj>() : factory();
        }

        public void Preallocate(int count)
        {
            // Tops the idle stack up to min(count, capacity). Example: capacity 10, 3 idle, count
            // 5 gives 2 new objects. It never removes objects.
            int amount = Math.Min(count, capacity);
            for (int i = unused.Count; i < amount; ++i)
            {
                unused.Push(GetObject());
            }
        }


        /// <summary>
        /// Visits idle objects first, then objects in use.
        /// </summary>
        public void All(Action<TObj> action)
        {
            foreach (var x in unused)
            {
                action(x);
            }
            foreach (var x in used)
            {
                action(x);
            }
        }
        /// <summary>
        /// Returns copies, so callers can change the pool while iterating the result.
        /// </summary>
        public List<TObj> GetUsed()
        {
            return new List<TObj>(used);
        }
        public List<TObj> GetUnused()
        {
            return new List<TObj>(unused);
        }
        #endregion
    }
}
