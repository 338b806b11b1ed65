/*
 * Chooses the LCD data template from the kind of meter currently selected, not from the item
 * itself. Octave meters get OctaveLcdDataTemplate, and other meters get the USA or row template
 * depending on their screen type. Items that are not LCDDisplayControlViewModelBase get null.
 */
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System.Windows;
using System.Windows.Controls;

namespace Octave.UI.ViewModel.CustomControlsViewModel.LCDDisplayControl
{
    class LCDDisplayControlTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object pItem, DependencyObject pContainer)
        {
            LCDDisplayControlViewModelBase lcdVM = (pItem as LCDDisplayControlViewModelBase);
            if (lcdVM != null)
            {
                MeterServiceManager mSMan = IOCContainer.Get<MeterServiceManager>();
                IWaterMeter meter = mSMan.GetCurrentWaterMeter();

                // Octave is checked first, so an Octave meter's ScreenType is never read.
                if(meter.MeterType == MeterType.Octave)
                {
                    return OctaveLcdDataTemplate;
                }

                if (meter.ScreenType.Type == LCDType.USA)
                {
                    return SonataLcdUsaDataTemplate;
                }
                // Any screen type other than USA falls through to the row template.
                return SonataLcdRowDataTemplate;
            }
            return null;
        }

        /// <summary>
        /// These are set by whoever creates the selector; one left unset makes SelectTemplate
        /// return null for its case.
        /// </summary>
        public DataTemplate OctaveLcdDataTemplate { get; set; }
        public DataTemplate SonataLcdUsaDataTemplate { get; set; }
        public DataTemplate SonataLcdRowDataTemplate { get; set; }
    }
}
