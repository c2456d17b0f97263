// Stands in for System.Windows.Interactivity: trigger actions run by event triggers attached with Interaction.Triggers.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    /// <summary>An action run with the event's argument when its trigger fires. Freezables held by the
    /// element's Triggers value, so bindings on actions see the element's DataContext.</summary>
    public abstract class TriggerAction : Freezable
    {
        internal abstract void Attach(DependencyObject target);

        /// <summary>
        /// Invokes unconditionally: the library's TriggerAction skips Invoke while its IsEnabled is
        /// false, and this stub has no IsEnabled.
        /// </summary>
        internal void Fire(object parameter) { Invoke(parameter); }

        protected abstract void Invoke(object parameter);

        protected override Freezable CreateInstanceCore() { return (Freezable)Activator.CreateInstance(GetType()); }
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        internal override void Attach(DependencyObject target)
        {
            AssociatedObject = target as T ?? throw new InvalidOperationException(GetType().Name + " needs a " + typeof(T).Name + ", not " + target.GetType().Name);
        }
    }

    /// <summary>Runs its actions when the element's event EventName (default Loaded) is raised.</summary>
    [ContentProperty("Actions")]
    public class EventTrigger : Freezable
    {
        private static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(
            "Actions", typeof(FreezableCollection<TriggerAction>), typeof(EventTrigger));

        public EventTrigger() { SetValue(ActionsProperty, new FreezableCollection<TriggerAction>()); }

        public string EventName { get; set; } = "Loaded";

        public FreezableCollection<TriggerAction> Actions { get { return (FreezableCollection<TriggerAction>)GetValue(ActionsProperty); } }

        internal void Attach(DependencyObject target)
        {
            foreach (var action in Actions)
                action.Attach(target);
            var ev = target.GetType().GetEvent(EventName) ?? throw new ArgumentException("No event " + EventName + " on " + target.GetType().Name);
            var run = GetType().GetMethod(nameof(Run), BindingFlags.NonPublic | BindingFlags.Instance);
            ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, this, run));
        }

        private void Run(object sender, EventArgs e)
        {
            foreach (var action in Actions)
                action.Fire(e);
        }

        protected override Freezable CreateInstanceCore() { return new EventTrigger(); }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(FreezableCollection<EventTrigger>), typeof(Interaction));

        /// <summary>The element's triggers; each one added is attached to the element at once.</summary>
        public static FreezableCollection<EventTrigger> GetTriggers(DependencyObject obj)
        {
            var triggers = (FreezableCollection<EventTrigger>)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new FreezableCollection<EventTrigger>();
                ((INotifyCollectionChanged)triggers).CollectionChanged += (s, e) =>
                {
                    // Only added triggers are handled: a removed trigger keeps its handler on the
                    // element, whereas the library's trigger collection detaches removed triggers.
                    foreach (EventTrigger trigger in e.NewItems ?? new EventTrigger[0])
                        trigger.Attach(obj);
                };
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }
}
