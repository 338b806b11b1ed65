/*
 * Markup extension that, for a given meter field type, returns a two-way binding to the
 * SecurityManager property of a water meter. The binding passes that value through
 * SecurityLevelToIsEnabledConverter to decide whether the control is enabled.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Octave.UI.Application;
using Octave.UI.Converters;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.WaterMeter.MeterLogic;

namespace Octave.UI.MarkupExtensions
{
    public class MeterDataControlEnabledMarkupExtension : MarkupExtension
    {              
        [ConstructorArgument("ControlType")]
        public MeterFieldType ControlType { get; set; } 

        public MeterDataControlEnabledMarkupExtension(MeterFieldType pControlType)
        {
            ControlType = pControlType;
        }

        /// <summary>
        /// The parameterless constructor, used when XAML gives no argument, falls back to
        /// MeterFieldType.None.
        /// </summary>
        public MeterDataControlEnabledMarkupExtension()
        {
            ControlType = MeterFieldType.None;
        }

        public override object ProvideValue(IServiceProvider pServiceProvider)
        {
            IWaterMeter waterMeter;
            // In the designer a new WaterMeter is built so the binding still has a source; at run
            // time the current meter comes from MeterServiceManager through the IOC container.
            if (!Designer.IsInDesignMode)
            {                
                // The meter is fetched once when the XAML loads, so the binding stays tied to that
                // instance.
                waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
            }
            else
            {
                waterMeter = new WaterMeter.MeterLogic.WaterMeter();
            }

            var Converter = new SecurityLevelToIsEnabledConverter(ControlType);            
            
            // FallbackValue supplies the converter's default whenever the path cannot be resolved
            // on the source.
            return new Binding()
            {
                Path = new PropertyPath("SecurityManager"),
                Mode = BindingMode.TwoWay,
                Source = waterMeter,
                Converter = Converter,
                FallbackValue = SecurityLevelToIsEnabledConverter.DefaultValue
            }.ProvideValue(pServiceProvider);
        }
       
    }
}
