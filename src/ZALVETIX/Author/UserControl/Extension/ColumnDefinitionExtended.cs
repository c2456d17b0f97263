/*
 * Adds a Visible switch to a grid column. Turning it off coerces the column's Width and MinWidth
 * to zero, and turning it back on brings their set values back, because coercion leaves the
 * underlying values in place.
 */
namespace ZALVETIX.Author.UserControl.Extension
{
    using System.Windows;
    using System.Windows.Controls;

    public class ColumnDefinitionExtended : ColumnDefinition
    {
        static ColumnDefinitionExtended()
        {
            // Visible defaults to true, and its change callback reruns the coercions. The Width
            // and MinWidth overrides keep their defaults of one star and zero while adding the
            // coercion callbacks.
            VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ColumnDefinitionExtended), new PropertyMetadata(true, OnVisibleChanged));
            ColumnDefinition.WidthProperty.OverrideMetadata(typeof(ColumnDefinitionExtended),
            new FrameworkPropertyMetadata(new GridLength(1.0, GridUnitType.Star), null, CoerceWidth));

            ColumnDefinition.MinWidthProperty.OverrideMetadata(typeof(ColumnDefinitionExtended),
            new FrameworkPropertyMetadata(0.0, null, CoerceMinWidth));

        }

        public static DependencyProperty VisibleProperty;
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public static void SetVisible(DependencyObject obj, bool nVisible)
        {
            obj.SetValue(VisibleProperty, nVisible);
        }
        public static bool GetVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(VisibleProperty);
        }

        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Width and MinWidth do not change when Visible does, so their coercion is requested
            // here to apply the new visibility at once.
            obj.CoerceValue(ColumnDefinition.WidthProperty);
            obj.CoerceValue(ColumnDefinition.MinWidthProperty);
        }

        private static object CoerceWidth(DependencyObject obj, object nValue)
        {
            if (!((ColumnDefinitionExtended)obj).Visible)
            {
                return new GridLength(0.0);
            }

            return nValue;
        }

        private static object CoerceMinWidth(DependencyObject obj, object nValue)
        {
            if (!((ColumnDefinitionExtended)obj).Visible)
            {
                return 0.0;
            }

            return nValue;
        }
    }
}
