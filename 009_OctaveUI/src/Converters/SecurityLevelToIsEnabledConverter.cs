using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Octave.UI.IOC;
using Octave.UI.OctaveService;
using Octave.UI.OctaveService.MeterDataFields;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.Security;

namespace Octave.UI.Converters
{
    /// <summary>
    /// Turns the meter's SecurityManager into IsEnabled for one field: the field is enabled when the
    /// meter supports it and it is open at the signed-in level. The calibration variants of a field
    /// are open only while the meter's security table leaves the Calibration module unlocked.
    /// </summary>
    public class SecurityLevelToIsEnabledConverter : IValueConverter
    {
        private static readonly HashSet<MeterFieldType> CalibrationFields = new HashSet<MeterFieldType>
        {
            MeterFieldType.DisplayModeCalibration,
            MeterFieldType.EncoderParametersCounterTypeCalibration
        };

        private readonly MeterFieldType m_meterFieldType;

        /// <summary>
        /// The value a binding falls back to when it cannot read the meter; fields stay enabled, as
        /// MeterFieldSupportManager keeps them shown when its check fails.
        /// </summary>
        public static readonly bool DefaultValue = true;

        public SecurityLevelToIsEnabledConverter(MeterFieldType pMeterFieldType)
        {
            m_meterFieldType = pMeterFieldType;
        }

        public static bool IsEnabled(MeterFieldType pMeterFieldType)
        {
            return IsEnabled(pMeterFieldType, IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter().SecurityManager);
        }

        private static bool IsEnabled(MeterFieldType pMeterFieldType, SecurityManager pSecurityManager)
        {
            return MeterFieldSupportManager.IsFieldSupport(pMeterFieldType) &&
                   (pSecurityManager == null || !CalibrationFields.Contains(pMeterFieldType) || !pSecurityManager.IsModuleLocked(SecurityModule.Calibration));
        }

        public object Convert(object pValue, Type pTargetType, object pParameter, CultureInfo pCulture)
        {
            return IsEnabled(m_meterFieldType, pValue as SecurityManager);
        }

        public object ConvertBack(object pValue, Type pTargetType, object pParameter, CultureInfo pCulture)
        {
            return Binding.DoNothing;
        }
    }
}
