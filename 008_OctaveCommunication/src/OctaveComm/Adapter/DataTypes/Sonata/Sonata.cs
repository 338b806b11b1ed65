/*
 * Maps Sonata host configuration between wrapper structs and DTOs. MainHostConfigDTO converts the
 * outer configuration and hands the nested extra configuration to MainExtraHostConfigurationDTO in
 * both directions, so one call covers both levels. AlarmsEnable moves between a ushort in the
 * struct and AlarmDef in the DTO. The spare bytes are not copied in either direction.
 */
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata
{
    public class MainExtraHostConfigurationDTO
    {
        public float self_activation_on_off_vol;
        public float reverse_flow_threshhold;
        public float leakage_time_span;
        public byte amr_factor ;
        public byte tx_blocking_enabled ;
        public byte self_activation_on_off ;
        public byte MSI_commID;
        public byte MSI_version ;
        /// <summary>
        /// The marshalling attribute sizes spare at five bytes, but From never assigns it, so a DTO
        /// built from a struct holds null here.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] spare;

        internal static MainExtraHostConfigurationDTO From(Wrapper.Structs.Sonata.MAIN_EXTRA_HOST_CONFIGURATION pDataStructure)
        {
            return new MainExtraHostConfigurationDTO
            {
                amr_factor = pDataStructure.amr_factor,
                leakage_time_span = pDataStructure.leakage_time_span,
                MSI_commID = pDataStructure.MSI_commID,
                MSI_version = pDataStructure.MSI_version,
                reverse_flow_threshhold = pDataStructure.reverse_flow_thresh_hold,
                self_activation_on_off = pDataStructure.self_activation_on_off,
                self_activation_on_off_vol = pDataStructure.self_activation_on_off_vol,
                tx_blocking_enabled = pDataStructure.tx_blocking_enabled
            };
        }

        internal Wrapper.Structs.Sonata.MAIN_EXTRA_HOST_CONFIGURATION ToStruct()
        {
            return new Wrapper.Structs.Sonata.MAIN_EXTRA_HOST_CONFIGURATION
            {
                amr_factor = amr_factor,
                leakage_time_span = leakage_time_span,
                MSI_commID = MSI_commID,
                MSI_version = MSI_version,
                reverse_flow_thresh_hold = reverse_flow_threshhold,
                self_activation_on_off = self_activation_on_off,
                self_activation_on_off_vol = self_activation_on_off_vol,
                tx_blocking_enabled = tx_blocking_enabled
            };
        }
    }

    public class MainHostConfigDTO
    {
        public ushort DataMessageTransmitInterval;
        public AlarmDef AlarmsEnable;
        public byte MesUnits;
        public  MainExtraHostConfigurationDTO mainExtraHostConfigurationDTO { get; set; }

        internal static MainHostConfigDTO From(Wrapper.Structs.Sonata.MAIN_HOST_CONFIGURATION pDataStructure)
        {
            return new MainHostConfigDTO
            {
                DataMessageTransmitInterval = pDataStructure.DataMessageTransmitInterval,
                AlarmsEnable = (AlarmDef)pDataStructure.AlarmsEnable,
                MesUnits = pDataStructure.MesUnits,
                mainExtraHostConfigurationDTO = MainExtraHostConfigurationDTO.From(pDataStructure.MainExtraHostConfig),
            };
        }

        /// <summary>
        /// mainExtraHostConfigurationDTO must be set before calling, because it is used without a
        /// null check. From always sets it.
        /// </summary>
        internal Wrapper.Structs.Sonata.MAIN_HOST_CONFIGURATION ToStruct()
        {
            return new Wrapper.Structs.Sonata.MAIN_HOST_CONFIGURATION
            {
                DataMessageTransmitInterval = DataMessageTransmitInterval,
                AlarmsEnable = (ushort)AlarmsEnable,
                MesUnits = MesUnits,
                MainExtraHostConfig = mainExtraHostConfigurationDTO.ToStruct()
            };

        }
    }
}
