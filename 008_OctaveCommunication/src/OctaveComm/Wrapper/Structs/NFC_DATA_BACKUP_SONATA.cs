/*
 * Groups one copy of each Sonata parameter structure carried in the NFC backup, one field per
 * structure from DEV_ID through EEPROM_CHECKSUM, laid out in declaration order.
 */
using System.Runtime.InteropServices;
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.OctaveComm.Wrapper.Structs {
    /// <summary>
    /// No StructLayout attribute is applied here, so the default sequential layout and packing
    /// govern the gaps between these blocks, unlike the Pack = 1 structures around it.
    /// </summary>
    public struct NFC_DATA_BACKUP_SONATA {
        public DEV_ID Param_DevId_NFC;
        public PULSE_PAR Param_Pulse_NFC;
        public COMM_MODE Param_CommMode_NFC;
        public ASIC_PARAM Param_ASIC_NFC;
        public CALIB_PARAM_MCU Param_Calib_NFC;
        public TABLE3_PARAM Param_Table3_NFC;

        /// <summary>
        /// Laid out inline as 23 consecutive TABLE3_POINT records directly after the TABLE3_PARAM
        /// block, not as a reference.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 23)]
        public TABLE3_POINT[] Param_Table3Points_NFC;

        public Q4_20_PARAM Param_4_20_NFC;
        public FLOW_LIMIT Param_FlowLimit_NFC;
        public FLOW_ALARM_DEF Param_FlowAlarm_NFC;
        public SYS_TICKS Param_SysTick_NFC;
        public DISPL_PROP Param_DysplayMode_NFC;
        public GEOMETRY Param_Geometry_NFC;
        public ENCODER_MODE Param_EncoderMode_NFC;
        public ENCODER_CONFIG Param_EncoderConfig_NFC;
        public ENCODER_PARAM Param_Encoder_NFC;
        public ENCODER_PULSES Param_EncoderPulses_NFC;
        public LAST_MES_RESULT Param_LastMesResult_NFC;
        public SECURITY_CONFIG Param_SecurityConfig_NFC;
        public E_HOLIDAY Param_EnableHolidays_NFC;
        public SECURITY_PASSWORDS Param_SecurityPasswords_NFC;
        public A3G_CONFIGURATION Param_A3G_Configuration_NFC;
        public LOG_PARAM_CNFG Param_LogEvent_NFC;
        public MODBUS_MBUS_MODE Param_ModbusMode_NFC;
        public GUI_MODBUS_MBUS_CONFIG Param_GUI_ModbusConfig_NFC;
        public MODBUS_MBUS_PARAM Param_Modbus_NFC;
        public MODBUS_MBUS_PULSES Param_ModbusPulses_NFC;
        public MODULE_ID Param_ModuleID_NFC;
        public ALARM_CNFG Param_AlarmCnfg_NFC;
        public ALARM_OVER_PULSE Param_AlarmOverPulses_NFC;
        public DISPL_FACTOR Param_Display_Factor_NFC;
        public ACAM_REGS Param_ACAM_Regs_NFC;
        public ALARM_ADV_CNFG Param_AlarmAdvCnfg_NFC;
        public A3G_ADV_CNFG Param_A3G_AdvCnfg_NFC;
        public EEPROM_CHECKSUM Param_EEPROM_CheckSum_NFC;
    }
}
