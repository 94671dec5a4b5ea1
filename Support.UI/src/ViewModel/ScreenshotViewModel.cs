/*
 * Captures one screen into a bitmap, saves it as Screenshot.png in the suite's images folder and
 * registers it under the screenshot key of the suite's temporary report data. RemoveScreenshot
 * undoes both. The two methods share _lastImagePath, which holds the file written by the last
 * successful capture.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;
using static Zalnofen.Core.Services;

namespace Zalnofen.UI.ViewModel
{
    public class ScreenshotViewModel
    {
        private readonly Suite _suite;
        private readonly Options _options;

        /// <summary>
        /// Empty means no screenshot is currently saved, and RemoveScreenshot then does nothing.
        /// </summary>
        private string _lastImagePath = string.Empty;

        public ScreenshotViewModel(Suite suite, Options options)
        {
            _suite = suite;
            _options = options;
        }

        public Bitmap TakeScreenshot(Screen screen) 
        {
            // A 1x1 bitmap is returned if the capture fails.
            var bitmap = new Bitmap(1, 1);
            var imgPath = string.Empty;
            try
            {
                bitmap = new Bitmap(screen.Bounds.Width, screen.Bounds.Height, PixelFormat.Format32bppArgb);
                // Copying starts at the screen's own X and Y and draws at the bitmap origin, so a
                // secondary monitor is captured at its desktop position.
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.CopyFromScreen(screen.Bounds.X, screen.Bounds.Y, 0, 0, screen.Bounds.Size, CopyPixelOperation.SourceCopy);
                imgPath = Core.Services.FileSystem.Path.Combine(_suite.ImagesFolder, "Screenshot.png");
                // Every capture uses the same file name, so a new capture overwrites the previous
                // file.
                using (var stream = File.Create(imgPath)) bitmap.Save(stream, ImageFormat.Png);

                // Create image element
                _suite.TempData[TempDataKeys.ScreenshotKey] = new ReportImageList(_suite, string.Format("..\\{0}\\{1}", Core.App.Branding.ReportImages, "Screenshot.png"));

                // Set only after both the file and the report entry are in place.
                _lastImagePath = imgPath;
            }
            catch (Exception)
            {
                // Failures are only reported. The saved path and the report entry stay as they
                // were before.
                Communications.Error(string.Format(Strings.MsgErrorFileSave, imgPath));
            }

            return bitmap;
        }
         
        public void RemoveScreenshot() 
        {
            if (!string.IsNullOrEmpty(_lastImagePath))
            {
                try
                {
                    Core.Services.FileSystem.File.Delete(_lastImagePath);
                }
                finally
                {
                    // The finally block clears the path and the report entry even when deletion
                    // throws, and the exception still reaches the caller.
                    _lastImagePath = string.Empty;
                    _suite.TempData.Remove(TempDataKeys.ScreenshotKey);
                }
            }
        }
    }
}
