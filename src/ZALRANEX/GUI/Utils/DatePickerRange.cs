/*
 * A user control that shows two date pickers bound two-way to its own StartDate and EndDate, and
 * flags the range as having errors when the start is later than the end. Each change of either
 * date reruns Check, which updates HasErrors and raises HasErrorsChanged only when the flag flips.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZALRANEX.GUI.Utils
{
    /// <summary>
    /// Carries the new value of HasErrors.
    /// </summary>
    public class BoolValueChangedEventArgs : EventArgs
    {
        public bool NewValue { get; private set; }

        public BoolValueChangedEventArgs(bool newValue)
        {
            NewValue = newValue;
        }
    }

    /// <summary>
    /// Two date pickers, from and to. The range has errors when the start is after the end;
    /// HasErrorsChanged tells when that changes.
    /// </summary>
    public class DatePickerRange : UserControl
    {
        /// <summary>
        /// Both properties bind two-way by default and rerun Check on every change.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime?), typeof(DatePickerRange),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DatePickerRange)d).Check()));
        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime?), typeof(DatePickerRange),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DatePickerRange)d).Check()));

        public event EventHandler<BoolValueChangedEventArgs> HasErrorsChanged;

        public DateTime? StartDate { get { return (DateTime?)GetValue(StartDateProperty); } set { SetValue(StartDateProperty, value); } }
        public DateTime? EndDate { get { return (DateTime?)GetValue(EndDateProperty); } set { SetValue(EndDateProperty, value); } }
        /// <summary>
        /// Starts false, so no event is raised until the first invalid range.
        /// </summary>
        public bool HasErrors { get; private set; }

        public DatePickerRange()
        {
            var start = new DatePicker();
            var end = new DatePicker();
            // Each picker is bound to this control's own property, so a pick flows into StartDate
            // or EndDate and then out through any outer binding.
            start.SetBinding(DatePicker.SelectedDateProperty, new System.Windows.Data.Binding("StartDate") { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            end.SetBinding(DatePicker.SelectedDateProperty, new System.Windows.Data.Binding("EndDate") { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(start);
            panel.Children.Add(end);
            Content = panel;
        }

        private void Check()
        {
            // Only both dates set with the start strictly later counts as an error. Example: start
            // on the 5th and end on the 3rd gives true; equal dates, or either date empty, give
            // false.
            bool hasErrors = StartDate.HasValue && EndDate.HasValue && StartDate.Value > EndDate.Value;
            // Leaves the flag and the event alone when nothing changed.
            if (hasErrors == HasErrors)
                return;
            HasErrors = hasErrors;
            var h = HasErrorsChanged;
            if (h != null)
                h(this, new BoolValueChangedEventArgs(hasErrors));
        }
    }
}
