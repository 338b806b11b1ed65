/*
 * Hosts a webcam preview whose capture is started and stopped through the IsCapturing dependency
 * property, when the control unloads, or by the exit button. Each capture click saves the current
 * frame to the camera images folder, reloads it from that file, and shows it in the first of four
 * guide image slots not yet filled, which four flags track. Once all four slots are filled,
 * further clicks do nothing until the clear button resets the slots to a default icon and deletes
 * the saved images. Loading fills the device list and selects its first entry, and camera starts
 * and stops are skipped in design mode.
 */
using log4net;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Octave.Infra.Files;
using Octave.Infra.Images;
using Octave.UI.Application;
using WebEye.Controls.Wpf;

namespace Octave.UI.CustomControls
{
    /// <summary>
    /// Interaction logic for CameraControl.xaml
    /// </summary>
    public partial class CameraControl
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Only a change of value runs the callback, so the default false never stops anything, and
        /// setting true starts the camera.
        /// </summary>
        public static readonly DependencyProperty IsCapturingProperty =
            DependencyProperty.Register("IsCapturing",
                                        typeof(bool), 
                                        typeof(CameraControl), 
                                        new PropertyMetadata(false, IsCapturingPropertyChangedCallback));

        #region private members

        /// <summary>
        /// The slot flags are set in order one to four by CaptureImage_OnClick and are all cleared
        /// together by SetDefaultGuideImages.
        /// </summary>
        private bool m_firstImageSet;
        private bool m_secondImageSet;
        private bool m_thirdImageSet;
        private bool m_fourthImageSet;

        #endregion

        /// <summary>
        /// Objects other than CameraControl are ignored, and nothing happens in design mode; a new
        /// value of true starts the camera and false stops it.
        /// </summary>
        private static void IsCapturingPropertyChangedCallback(DependencyObject pDependencyObject, DependencyPropertyChangedEventArgs pEventArgs)
        {
            if (pDependencyObject is CameraControl)
            {
                var control = pDependencyObject as CameraControl;

                var capturing = (bool) pEventArgs.NewValue;

                if (Designer.IsInDesignMode == false)
                {
                    if (capturing)
                    {
                        control.StartCamera();
                    }
                    else
                    {
                        control.StopCamera();
                    }
                }
            }
        }

        #region Properties

        public bool IsCapturing
        {
            get { return (bool)GetValue(IsCapturingProperty); }
            set { SetValue(IsCapturingProperty, value); }
        }

        #endregion

        /// <summary>
        /// Raised by the exit button after the camera has been stopped, so a handler can close or
        /// hide the control.
        /// </summary>
        public event EventHandler CameraControlClose;
        protected virtual void OnCameraControlClose()
        {
            CameraControlClose?.Invoke(this, EventArgs.Empty);
        }

        public CameraControl()
        {
            InitializeComponent();
        }

        private void ExitButton_OnClick(object pSender, RoutedEventArgs pE)
        {
            StopCamera();
            OnCameraControlClose();
        }

        private void CaptureImage_OnClick(object pSender, RoutedEventArgs pE)
        {
            // When all four slots are full the click returns at once, without grabbing or saving a
            // frame.
            if (m_firstImageSet && m_secondImageSet && m_thirdImageSet && m_fourthImageSet)
                return;

            try
            {
                // The frame is written to disk first and the shown bitmap is read back from the
                // saved file, so a failure while grabbing, saving or loading falls to the catch
                // and leaves every flag unchanged.
                var bitmapImage = ImageFilesHelper.LoadBitmapImageFromFile(ImageFilesHelper.SaveImage(WebCameraControl.GetCurrentImage(), FileSystem.CommonApplicationCameraImagesFolderPath));
                // The lowest empty slot is filled; for example, with slots one and two already
                // set, this click fills slot three and sets its flag.
                if (!m_firstImageSet)
                {
                    GuideImageOne.Source = bitmapImage;
                    m_firstImageSet = true;
                }
                else if (!m_secondImageSet)
                {
                    GuideImageTwo.Source = bitmapImage;
                    m_secondImageSet = true;
                }
                else if (!m_thirdImageSet)
                {
                    GuideImageThree.Source = bitmapImage;
                    m_thirdImageSet = true;
                }
                else if (!m_fourthImageSet)
                {
                    GuideImageFour.Source = bitmapImage;
                    m_fourthImageSet = true;
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged; the click then has no other effect.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// StopCamera skips an idle camera, so this is harmless when capture never started.
        /// </summary>
        private void CameraControl_OnUnloaded(object pSender, RoutedEventArgs pE)
        {
            StopCamera();
        }


        /// <summary>
        /// On load - Set the device selected
        /// </summary>
        /// <param name="pSender"></param>
        /// <param name="pE"></param>
        private void CameraControl_OnLoaded(object pSender, RoutedEventArgs pE)
        {
            // This list feeds only the selector; StartCamera queries the devices again and picks
            // its own.
            var devices = WebCameraControl.GetVideoCaptureDevices().ToList(); 

            CameraDevices.ItemsSource = devices;
            // With no devices, FirstOrDefault yields null and nothing is selected.
            CameraDevices.SelectedItem = devices.FirstOrDefault();
        }

        private void ClearImagesButton_OnClick(object pSender, RoutedEventArgs pE)
        {
            // The slots are reset to the default icon before the saved camera images are deleted.
            SetDefaultGuideImages();

            ImageFilesHelper.DeleteCameraImages();
        }

        private void CameraDevices_SelectionChanged(object pSender, SelectionChangedEventArgs pE)
        {
            // A restart happens only when more than one item is added in a single selection
            // change.
            if (pE.AddedItems.Count > 1)
            {
                StopCamera();
                StartCamera();
            }
        }

        /// <summary>
        /// Does nothing in design mode or when no device is found; with two or more devices it
        /// starts the second in the list, otherwise the only one, whatever CameraDevices has
        /// selected.
        /// </summary>
        public void StartCamera()
        {
            if (Designer.IsInDesignMode == false)
            {
                var devices = WebCameraControl.GetVideoCaptureDevices().ToList();

                if (devices.Any())
                {
                    var cameraId = devices.Count > 1 ? devices[1] : devices[0];
                    WebCameraControl.StartCapture(cameraId);
                }
            }
        }

        public void StopCamera()
        {
            if (Designer.IsInDesignMode == false)
            {
                // The IsCapturing check lets the property callback, the exit button and Unloaded
                // all call this without tracking whether capture is running.
                if (WebCameraControl.IsCapturing)
                {
                    WebCameraControl.StopCapture();
                }
            }
        }

        private void SetDefaultGuideImages()
        {
            if (Designer.IsInDesignMode == false)
            {
                // When the returned stream is null, nothing changes, the slot flags included.
                var resourceStream = System.Windows.Application.GetResourceStream(new Uri("Images/BtnIcons58X50/alarm_icon.png", UriKind.RelativeOrAbsolute));
                if (resourceStream != null)
                {
                    m_firstImageSet = false;
                    m_secondImageSet = false;
                    m_thirdImageSet = false;
                    m_fourthImageSet = false;

                    // One BitmapImage decoded from the resource is shared by all four slots.
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = resourceStream.Stream;
                    bitmapImage.EndInit();

                    GuideImageOne.Source = bitmapImage;
                    GuideImageTwo.Source = bitmapImage;
                    GuideImageThree.Source = bitmapImage;
                    GuideImageFour.Source = bitmapImage;
                }
            }
        }
    }
}
