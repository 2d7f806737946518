// Stands in for the maker's library zalrator.Revit.UI (not served): its image helper.
using System;
using System.Windows.Media.Imaging;

namespace zalrator.Revit.UI
{
    /// <summary>
    /// Images from addresses.
    /// </summary>
    public static class ImageExtension
    {
        /// <summary>
        /// The image at the address (absolute, or relative to the application).
        /// </summary>
        public static BitmapSource GetBitmapSource(this string uri)
        {
            return new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
        }

        internal static object LoadImage(string uri)
        {
            return uri.GetBitmapSource();
        }
    }
}
