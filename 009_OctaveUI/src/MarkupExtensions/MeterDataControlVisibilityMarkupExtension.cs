/*
 * Markup extension that decides, once when the XAML is loaded, whether a control is shown for a
 * meter field type. The control is Visible when MeterFieldSupportManager reports the field as
 * supported and Collapsed otherwise.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using Octave.UI.Application;
using Octave.UI.Converters;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.WaterMeter.MeterLogic;

namespace Octave.UI.MarkupExtensions
{
    public class MeterDataControlVisibilityMarkupExtension : MarkupExtension
    {
        [ConstructorArgument("ControlType")]
        public MeterFieldType ControlType { get; set; }

        public MeterDataControlVisibilityMarkupExtension(MeterFieldType pControlType)
        {
            ControlType = pControlType;
        }

        public MeterDataControlVisibilityMarkupExtension()
        {
            ControlType = MeterFieldType.None;
        }

        public override object ProvideValue(IServiceProvider pServiceProvider)
        {
            // This returns a fixed value, not a binding, so the visibility does not follow later
            // changes of the connected meter.
            return MeterFieldSupportManager.IsFieldSupport(ControlType) ? Visibility.Visible : Visibility.Collapsed;     
        }
    }
}
