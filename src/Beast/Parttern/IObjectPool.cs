using System;
using System.Collections.Generic;

namespace Beast.Parttern
{
    public interface IObjectPool<TObj>
    {
        int capacity { get; }
        bool initialized { get; }
        TObj Create();
        void Initialize(int capacity = 1, Func<TObj> factory = null);
        bool Recycle(TObj obj);
        void RecycleAll();
        void Clean();
        void Shutdown();
        void Preallocate(int count);
        void All(Action<TObj> action);
        List<TObj> GetUsed();
        List<TObj> GetUnused();
    }

    public interface IObjectPools<Tkey, TObj>
    {
        bool initialized { get; }
        TObj Create(Tkey key);
        void Initialize(IDictionary<Tkey, int> capacity = null, Func<Tkey, TObj> factory = null);
        bool Recycle(TObj obj);
        void RecycleAll();
        void Clean(Tkey key);
        void Shutdown();
        int Capacity(Tkey key);
        void Preallocate(int count, Tkey key);
        void All(Action<Tkey, TObj> action);
        List<TObj> GetUsed(Tkey kind);
        List<TObj> GetUnused(Tkey key);
    }
}
