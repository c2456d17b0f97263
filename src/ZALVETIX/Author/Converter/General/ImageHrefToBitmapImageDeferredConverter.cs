using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ZALVETIX.Author.Converter.General
{
    /// <summary>
    /// Turns an image href (absolute URI or file path) into a bitmap, loaded once and kept in a
    /// cache shared by all instances until RemoveImageFromCache drops it. As a multi-value converter
    /// it takes the href first; the other values only make the binding convert again.
    /// </summary>
    public class ImageHrefToBitmapImageDeferredConverter : IValueConverter, IMultiValueConverter
    {
        private static readonly Dictionary<string, BitmapImage> cache = new Dictionary<string, BitmapImage>();

        public static void RemoveImageFromCache(string href)
        {
            if (href != null)
                lock (cache) { cache.Remove(href); }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string href = value as string;
            if (string.IsNullOrEmpty(href))
                return null;
            lock (cache)
            {
                BitmapImage img;
                if (cache.TryGetValue(href, out img))
                    return img;
                try
                {
                    img = new BitmapImage();
                    img.BeginInit();
                    // OnLoad reads the whole image now, so the file is not kept locked.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    // WPF's own image cache would hand back the bitmap already shown for this Uri.
                    img.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                    img.UriSource = File.Exists(href) ? new Uri(Path.GetFullPath(href)) : new Uri(href, UriKind.Absolute);
                    img.EndInit();
                }
                catch (Exception)
                {
                    return null;
                }
                cache[href] = img;
                return img;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(values[0], targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
