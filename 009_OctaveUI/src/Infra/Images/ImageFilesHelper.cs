using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Octave.Infra.Files;

namespace Octave.Infra.Images
{
    /// <summary>
    /// The camera pictures on disk: saved as PNG files in a folder, shown as bitmaps and listed for
    /// reports. It needs WPF, so it lives in the UI part under the Octave.Infra namespace.
    /// </summary>
    public static class ImageFilesHelper
    {
        /// <summary>
        /// Saves the image as a PNG file named after the current time and returns the file's path.
        /// </summary>
        public static string SaveImage(Bitmap pImage, string pFolderPath)
        {
            Directory.CreateDirectory(pFolderPath);
            string filePath = Path.Combine(pFolderPath, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}.png");
            pImage.Save(filePath, ImageFormat.Png);
            return filePath;
        }

        /// <summary>
        /// Reads the whole file at once, so the file is not kept open and can be deleted later.
        /// </summary>
        public static BitmapImage LoadBitmapImageFromFile(string pFilePath)
        {
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.UriSource = new Uri(pFilePath, UriKind.Absolute);
            bitmapImage.EndInit();
            return bitmapImage;
        }

        public static void DeleteCameraImages()
        {
            foreach (ImageData imageData in LoadImagesDataFrom(FileSystem.CommonApplicationCameraImagesFolderPath))
            {
                File.Delete(imageData.FilePath);
            }
        }

        /// <summary>
        /// The PNG files of the folder in name order; none when the folder does not exist.
        /// </summary>
        public static List<ImageData> LoadImagesDataFrom(string pFolderPath)
        {
            if (!Directory.Exists(pFolderPath))
            {
                return new List<ImageData>();
            }

            return Directory.GetFiles(pFolderPath, "*.png").OrderBy(p => p).Select(p => new ImageData { FilePath = p }).ToList();
        }
    }
}
