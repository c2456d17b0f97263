/*
 * Routes string-keyed messages, with one payload, to methods marked with
 * MediatorMessageSinkAttribute on registered objects and to delegates registered under a key.
 * Register finds the marked methods by reflection and stores each as a sink under its key, holding
 * the object weakly; RegisterHandler stores a delegate as a sink with no target. NotifyColleagues
 * prunes sinks whose object was collected, takes a snapshot of the key's list under the lock, and
 * then calls each sink outside the lock in registration order. One process-wide instance is
 * reached through Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace MVVm.Core
{
    /// <summary>
    /// Delivers messages by key to the [MediatorMessageSink] methods of registered objects and to
    /// handlers registered by key. Registered objects are held weakly.
    /// </summary>
    public class Mediator
    {
        /// <summary>
        /// The single shared instance; Register, Unregister and NotifyColleagues all work on its
        /// one sink table.
        /// </summary>
        private static readonly Mediator _instance = new Mediator();
        /// <summary>
        /// Maps each message key to its sinks. Every read or change of this table or its lists
        /// happens under a lock on this dictionary.
        /// </summary>
        private readonly Dictionary<string, List<Sink>> _sinks = new Dictionary<string, List<Sink>>();

        public static Mediator Instance { get { return _instance; } }

        /// <summary>
        /// A sink is either a delegate (Handler set, Target and Method null) or a method on a
        /// weakly held object (Target and Method set, Handler null).
        /// </summary>
        private class Sink
        {
            public WeakReference Target;
            public MethodInfo Method;
            public Delegate Handler;
        }

        /// <summary>
        /// Registers every method of the object's class hierarchy, public or not, that carries a
        /// MediatorMessageSink attribute.
        /// </summary>
        public void Register(object target)
        {
            // Walks from the concrete type up to object; with DeclaredOnly each level yields only
            // its own methods, so private methods of base classes are found too.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // An override and the method it overrides are one sink: the call dispatches to the override.
                    foreach (MediatorMessageSinkAttribute a in m.GetCustomAttributes(typeof(MediatorMessageSinkAttribute), true))
                        Add(a.Message, new Sink { Target = new WeakReference(target), Method = m.GetBaseDefinition() });
                }
            }
        }

        /// <summary>
        /// Drops every sink of the object: it receives no more messages.
        /// </summary>
        public void Unregister(object target)
        {
            // Only object sinks (Handler == null) are matched, so delegates added through
            // RegisterHandler stay registered.
            lock (_sinks)
            {
                foreach (var list in _sinks.Values)
                    list.RemoveAll(s => s.Handler == null && ReferenceEquals(s.Target.Target, target));
            }
        }

        /// <summary>
        /// The delegate is held strongly and never deduplicated: adding the same delegate twice
        /// delivers each message to it twice.
        /// </summary>
        public void RegisterHandler(string message, Delegate handler)
        {
            Add(message, new Sink { Handler = handler });
        }

        private void Add(string message, Sink sink)
        {
            lock (_sinks)
            {
                List<Sink> list;
                if (!_sinks.TryGetValue(message, out list))
                    _sinks[message] = list = new List<Sink>();
                // Object sinks are skipped when the same base method and the same live object are
                // already listed. Example: a base virtual method and its override both marked "X"
                // both map to the base definition, so only one sink is kept.
                if (sink.Handler != null || !list.Any(s => s.Method == sink.Method && ReferenceEquals(s.Target.Target, sink.Target.Target)))
                    list.Add(sink);
            }
        }

        public void NotifyColleagues<T>(string message, T parameter)
        {
            List<Sink> list;
            lock (_sinks)
            {
                if (!_sinks.TryGetValue(message, out list))
                    return;
                // Drops sinks whose object has been garbage collected, so the list does not grow
                // with dead entries.
                list.RemoveAll(s => s.Handler == null && !s.Target.IsAlive);
                // A copy is iterated so a sink may call Register or Unregister while delivery runs
                // without changing the list being walked.
                list = list.ToList();
            }
            foreach (var s in list)
            {
                if (s.Handler != null)
                {
                    // A delegate with no parameters is called with no arguments; otherwise it
                    // receives the payload.
                    s.Handler.DynamicInvoke(Arguments(s.Handler.Method, parameter));
                    continue;
                }
                object target = s.Target.Target;
                // The object may have been collected after the snapshot was taken.
                if (target == null)
                    continue;
                try
                {
                    s.Method.Invoke(target, Arguments(s.Method, parameter));
                }
                catch (TargetInvocationException ex)
                {
                    // Rethrows the sink's own exception with its original stack trace; the
                    // remaining sinks in the snapshot are not called.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }

        public void NotifyColleaguesAsync<T>(string message, T parameter)
        {
            // Delivery runs on a thread-pool thread and the caller does not wait for it.
            Task.Run(() => NotifyColleagues(message, parameter));
        }

        private static object[] Arguments(MethodInfo m, object parameter)
        {
            // Methods with no parameters get an empty argument array; any other method gets the
            // payload as its single argument.
            return m.GetParameters().Length == 0 ? new object[0] : new object[] { parameter };
        }
    }
}
