/*
 * Lazily creates one instance of T for each closed generic type, calling T's non-public
 * parameterless constructor through reflection. Double-checked locking on a shared lock object
 * lets only one thread run the constructor, and later reads skip the lock. If T has no such
 * constructor, every access throws InvalidOperationException.
 */
using System;
using System.Reflection;

namespace ZALRANEX
{
    public class Singleton<T> where T : class
    {
        private static T instance;

        private static object SyncRoot = new object();

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (instance == null)
                        {
                            var type = typeof(T);

                            var constructor = type.GetConstructor(
                                BindingFlags.Instance | BindingFlags.NonPublic, null,
                                new Type[] { }, null);

                            if (constructor == null)
                            {
                                throw new InvalidOperationException("class must contain a private constructor");
                            }

                            instance = constructor.Invoke(null) as T;
                        }
                    }
                }

                return instance;
            }
        }
    }
}
