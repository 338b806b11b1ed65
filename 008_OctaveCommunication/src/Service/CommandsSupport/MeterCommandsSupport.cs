/*
 * Decides whether a meter command can be used on a device by comparing the device's firmware
 * version with a minimum version for that command. The static constructor builds three tables
 * once, one per device family. IsSupported picks a table from the major version or the isSonata
 * flag, looks up the command, and compares versions. A command that is missing from the chosen
 * table counts as supported.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using System;
using System.Collections.Generic;

namespace Octave.Communication.Service.CommandsSupport
{
    public static class MeterCommandsSupport
    {
        /// <summary>
        /// Shared minimum version given to commands a family should not offer, so the version check
        /// fails for them.
        /// </summary>
        private readonly static DeviceVersionDTO m_notSupportedCommand;
        private readonly static Dictionary<MeterCommandType, DeviceVersionDTO> m_octaveCommandSupport;
        private readonly static Dictionary<MeterCommandType, DeviceVersionDTO> m_sonataCommandSupport;
        private readonly static Dictionary<MeterCommandType, DeviceVersionDTO> m_allegroCommandSupport;

        static MeterCommandsSupport()
        {
            m_notSupportedCommand = new DeviceVersionDTO() { Major = 99999, Minor = 99999, Build = 99999 };
            m_octaveCommandSupport = new Dictionary<MeterCommandType, DeviceVersionDTO>();
            m_sonataCommandSupport = new Dictionary<MeterCommandType, DeviceVersionDTO>();
            m_allegroCommandSupport = new Dictionary<MeterCommandType, DeviceVersionDTO>();

            m_octaveCommandSupport.Add(MeterCommandType.PressureSensorCfg, new DeviceVersionDTO() { Major = 4, Minor = 3, Build = 0 });
            m_octaveCommandSupport.Add(MeterCommandType.PulseAndQ420M, new DeviceVersionDTO() { Major = 4, Minor = 2, Build = 10 });
            m_octaveCommandSupport.Add(MeterCommandType.EncoderExtConfig, new DeviceVersionDTO() { Major = 4, Minor = 2, Build = 11 });
            m_octaveCommandSupport.Add(MeterCommandType.PulseParametersAdv, new DeviceVersionDTO() { Major = 4, Minor = 2, Build = 11 });
            m_octaveCommandSupport.Add(MeterCommandType.PipeStandardType, new DeviceVersionDTO() { Major = 4, Minor = 2, Build = 12 });

            m_sonataCommandSupport.Add(MeterCommandType.PressureSensorCfg, m_notSupportedCommand);
            m_sonataCommandSupport.Add(MeterCommandType.PulseAndQ420M, m_notSupportedCommand);
            m_sonataCommandSupport.Add(MeterCommandType.EncoderExtConfig, m_notSupportedCommand);
            m_sonataCommandSupport.Add(MeterCommandType.PipeStandardType, m_notSupportedCommand);

            m_allegroCommandSupport.Add(MeterCommandType.PipeStandardType, m_notSupportedCommand);
        }

        public static bool IsSupported(
            DeviceVersionDTO currentVersion,
            bool isSonata,
            MeterCommandType pMeterCommandType)
        {
            try
            {
                DeviceVersionDTO version;

                // Major version 6 is checked before the isSonata flag, so a major-6 device uses
                // this table even if the flag is set. If the command is not listed here, control
                // falls to the next branches: a non-Sonata major-6 device asking for
                // PressureSensorCfg gets the Octave minimum of 4.3.0.
                if (currentVersion.Major == 6 &&
                    m_allegroCommandSupport.TryGetValue(pMeterCommandType, out version))
                {
                    // CompareVersion returning zero or more means the current version meets the
                    // listed minimum.
                    return (currentVersion.CompareVersion(version) >= 0);
                }
                else if (isSonata)
                {
                    if (m_sonataCommandSupport.TryGetValue(pMeterCommandType, out version))
                    {
                        return (currentVersion.CompareVersion(version) >= 0);
                    }
                }
                else
                {
                    if (m_octaveCommandSupport.TryGetValue(pMeterCommandType, out version))
                    {
                        return (currentVersion.CompareVersion(version) >= 0);
                    }
                }

                // Reached when the chosen table has no entry for the command, so unlisted commands
                // are treated as supported.
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a null currentVersion throwing on the Major access, reports
                // the command as unsupported.
                return false;
            }
        }
    }
}
