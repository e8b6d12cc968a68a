// Stand-in for the maker's shared framework (PrilaDex.Common.Application): the working context of
// one unit of work, which keeps the objects shared within it.
using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Application
{
    /// <summary>
    /// Keeps one object of each type for the unit of work; its owner disposes them.
    /// </summary>
    public class WorkingContext
    {
        private readonly Dictionary<Type, object> objects = new Dictionary<Type, object>();

        /// <summary>
        /// The object of type T already kept here, or a new one from the factory, kept from now on.
        /// </summary>
        public T Resolve<T>(Func<T> factory)
        {
            lock (objects)
            {
                if (!objects.TryGetValue(typeof(T), out object value))
                {
                    value = factory();
                    objects.Add(typeof(T), value);
                }
                return (T)value;
            }
        }
    }
}
