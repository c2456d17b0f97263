using System;
using System.Windows;
using System.Windows.Input;

namespace ZALRANEX.GUI.Utils
{
    /// <summary>
    /// Makes attached properties that run the ICommand they hold when a routed event fires on the
    /// element they are set on; the command's parameter is the event's arguments.
    /// </summary>
    public static class EventBehaviourFactory
    {
        public static DependencyProperty CreateCommandExecutionEventBehaviour(RoutedEvent routedEvent, string propertyName, Type ownerType)
        {
            DependencyProperty property = null;
            RoutedEventHandler handler = (sender, e) =>
            {
                var command = ((DependencyObject)sender).GetValue(property) as ICommand;
                if (command != null && command.CanExecute(e))
                    command.Execute(e);
            };
            property = DependencyProperty.RegisterAttached(propertyName, typeof(ICommand), ownerType,
                new PropertyMetadata(null, (d, e) =>
                {
                    var element = d as UIElement;
                    if (element == null)
                        return;
                    element.RemoveHandler(routedEvent, handler);
                    if (e.NewValue != null)
                        element.AddHandler(routedEvent, handler);
                }));
            return property;
        }
    }
}
