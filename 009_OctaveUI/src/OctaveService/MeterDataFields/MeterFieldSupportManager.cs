/*
 * Decides whether a meter field counts as supported by the water meter that is current now, using
 * static tables filled once by the static constructor. A field mapped to a command must first pass
 * the command support check for the firmware. If it passes, a field that has a minimum device
 * version for the meter's type must also reach that version. Fields found in none of the tables
 * count as supported, and an exception anywhere in the check also yields true.
 */
using System;
using System.Collections.Generic;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.Service.CommandsSupport;
using Octave.UI.IOC;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.DataObjects;
using log4net;

namespace Octave.UI.OctaveService.MeterDataFields
{    

    public static class MeterFieldSupportManager
    {       
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Maps a field to the meter command whose support decides it; fields missing from this map
        /// skip the command check.
        /// </summary>
        private static readonly Dictionary<MeterFieldType, MeterCommandType> m_meterFieldSupport = new Dictionary<MeterFieldType, MeterCommandType>();

        /// <summary>
        /// Minimum device versions per meter type; the static constructor adds no entries to this
        /// Octave table, so meters that are neither Sonata nor Allegro get only the command check.
        /// </summary>
        private static readonly Dictionary<MeterFieldType, DeviceVersion> m_meterOctaveFieldInCommandSupport = new Dictionary<MeterFieldType, DeviceVersion>();
        private static readonly Dictionary<MeterFieldType, DeviceVersion> m_meterSonataFieldInCommandSupport = new Dictionary<MeterFieldType, DeviceVersion>();
        private static readonly Dictionary<MeterFieldType, DeviceVersion> m_meterAllegroFieldInCommandSupport = new Dictionary<MeterFieldType, DeviceVersion>();

        static MeterFieldSupportManager()
        {
            m_meterFieldSupport.Add(MeterFieldType.PulseAndQ420Type, MeterCommandType.PulseAndQ420M);
            m_meterFieldSupport.Add(MeterFieldType.ExtEncManufacturer, MeterCommandType.EncoderExtConfig);     
            m_meterFieldSupport.Add(MeterFieldType.PulseMaxFlow, MeterCommandType.PulseParametersAdv);
            m_meterFieldSupport.Add(MeterFieldType.PipeStandardType, MeterCommandType.PipeStandardType);

            // PressureCfg requires HighestDeviceVersion for both Sonata and Allegro, and passes
            // only when CompareVersion against it returns zero or more.
            m_meterSonataFieldInCommandSupport.Add(MeterFieldType.PressureCfg, DeviceVersion.HighestDeviceVersion);
            m_meterSonataFieldInCommandSupport.Add(MeterFieldType.AlarmLeakageFilter, DeviceVersion.SonataAlarmFilter);
            m_meterSonataFieldInCommandSupport.Add(MeterFieldType.AlarmPipeFilter, DeviceVersion.SonataAlarmFilter);
            m_meterSonataFieldInCommandSupport.Add(MeterFieldType.AlarmReverseFilter, DeviceVersion.SonataAlarmFilter);

            m_meterAllegroFieldInCommandSupport.Add(MeterFieldType.PressureCfg, DeviceVersion.HighestDeviceVersion);
        }        

        public static bool IsFieldSupport(MeterFieldType pMeterFieldType)
        {
            try
            {
                MeterCommandType meterCommandType;

                bool result = true;
                // The meter is looked up on every call, so the answer follows whichever meter
                // MeterServiceManager returns at that moment.
                var waterMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();
                if (m_meterFieldSupport.TryGetValue(pMeterFieldType, out meterCommandType))
                {
                    // The firmware device version is converted to its DTO form and passed together
                    // with a flag telling whether the meter is a Sonata; for example, PulseMaxFlow
                    // depends on PulseParametersAdv being supported.
                    result = MeterCommandsSupport.IsSupported(waterMeter.FWSoftwareVersion.Device.ToDTO(), waterMeter.MeterType == Octave.WaterMeter.MeterLogic.DataObjects.MeterType.Sonata, meterCommandType);
                }

                // The version tables are checked only after the command check passes, so a field
                // listed in both must satisfy both.
                if (result)
                {
                    DeviceVersion deviceVersion;

                    // Sonata and Allegro each use their own table, and any other meter type falls
                    // through to the Octave table.
                    if (waterMeter.MeterType == Octave.WaterMeter.MeterLogic.DataObjects.MeterType.Sonata)
                    {
                        if (m_meterSonataFieldInCommandSupport.TryGetValue(pMeterFieldType, out deviceVersion))
                        {
                            // The field is supported when the firmware version compares equal to
                            // or above the required one; for example, AlarmLeakageFilter on a
                            // Sonata needs at least SonataAlarmFilter.
                            result = waterMeter.FWSoftwareVersion.Device.CompareVersion(deviceVersion) >= 0;
                        }
                    }
                    else if (waterMeter.MeterType == Octave.WaterMeter.MeterLogic.DataObjects.MeterType.Allegro)
                    {
                        if (m_meterAllegroFieldInCommandSupport.TryGetValue(pMeterFieldType, out deviceVersion))
                        {
                            result = waterMeter.FWSoftwareVersion.Device.CompareVersion(deviceVersion) >= 0;
                        }
                    }
                    else if (m_meterOctaveFieldInCommandSupport.TryGetValue(pMeterFieldType, out deviceVersion))
                    {
                        result = waterMeter.FWSoftwareVersion.Device.CompareVersion(deviceVersion) >= 0;
                    }
                }                

                return result;
            }
            catch (Exception ex)
            {
                Log.Debug(ex.Message, ex);
                // Any exception is logged at debug level and the field is reported as supported,
                // so the visibility extension shows the control.
                return true;
            }
        }        
    }
}
