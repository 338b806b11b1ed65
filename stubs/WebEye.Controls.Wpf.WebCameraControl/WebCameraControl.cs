// Stand-in for WebEye.Controls.Wpf.WebCameraControl, the web camera control (a camera device
// library, not served). It finds no camera.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Controls;

namespace WebEye.Controls.Wpf
{
    public class WebCameraId
    {
        public string Name { get; set; }
    }

    public class WebCameraControl : UserControl
    {
        public bool IsCapturing { get; private set; }

        public IEnumerable<WebCameraId> GetVideoCaptureDevices()
        {
            return Enumerable.Empty<WebCameraId>();
        }

        /// <summary>
        /// Ignores pCamera and always throws, whereas the real control starts capturing from the
        /// given device.
        /// </summary>
        public void StartCapture(WebCameraId pCamera)
        {
            throw new InvalidOperationException("No camera is available.");
        }

        public void StopCapture()
        {
            IsCapturing = false;
        }

        public Bitmap GetCurrentImage()
        {
            throw new InvalidOperationException("No camera is capturing.");
        }
    }
}
