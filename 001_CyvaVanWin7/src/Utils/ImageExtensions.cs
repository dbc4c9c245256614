using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace CyvaVan.Win7.Utils
{
    public static class ImageExtensions
    {
        /// <summary>
        /// The frame as an icon of the frame's size.
        /// </summary>
        public static Icon ToIcon(this BitmapFrame frame)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(frame));
            using (var png = new MemoryStream())
            {
                encoder.Save(png);
                using (var bitmap = new Bitmap(png))
                {
                    return Icon.FromHandle(bitmap.GetHicon());
                }
            }
        }
    }
}
