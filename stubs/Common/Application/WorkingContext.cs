// Stand-in for the maker's shared framework (PrilaDex.Common.Application): the unit of work of
// one operation, which holds the objects (contexts) that its queries share.
using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Application
{
    /// <summary>
    /// Holds one instance of each type resolved through it, created on first use, and disposes
    /// them with itself.
    /// </summary>
    public class WorkingContext : IDisposable
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public T Resolve<T>(Func<T> create) where T : class
        {
            if (!instances.TryGetValue(typeof(T), out var instance))
            {
                instance = create();
                instances.Add(typeof(T), instance);
            }
            return (T)instance;
        }

        public void Dispose()
        {
            foreach (var instance in instances.Values)
            {
                (instance as IDisposable)?.Dispose();
            }
            instances.Clear();
        }
    }
}
