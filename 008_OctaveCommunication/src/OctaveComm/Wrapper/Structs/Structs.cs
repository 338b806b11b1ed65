/*
 * Defines fixed binary layouts for device parameter, event, image and configuration records that
 * are marshalled to and from unmanaged memory. Most structs are sequential with Pack = 1, so each
 * field follows the previous one with no padding. A struct's size and offsets are therefore plain
 * sums of its field sizes. Small structs such as DEV_VER, LOG_PARAM_s or MODBUS_MBUS_PULSES are
 * embedded in larger ones such as FW_VERSION_PARAM, LOG_PARAM_CNFG or NFC_DATA_BACKUP_OCTAVE. A
 * change to an inner struct shifts every later offset in each struct that embeds it. Renaming a
 * field is harmless, but reordering it, retyping it or changing an array's SizeConst changes the
 * binary layout.
 */
using ZendeBex.Log;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Octave.Communication.OctaveComm.Wrapper.Structs
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MFP_ALARM_ADV_PARAMS
    {
        public uint eventThresholdON; // Value of flow to open the alarm
        public uint eventThresholdOFF; // Value of flow to close the alarm
    }

    /// <summary>
    /// Two bytes in all; one byte is enough for the whole 1 to 240 hour period range.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_DISP_FILTER
    {
        public byte state;		// FLOW_FILTER_STATE_OFF / FLOW_FILTER_STATE_ON
        public byte period;		// Period in hours, 1 - 240

    }

    /// <summary>
    /// This struct has no StructLayout attribute, so C# gives it sequential layout with default
    /// packing, not Pack = 1, and padding depends on each nested type's alignment.
    /// MODBUS_MBUS_MODE, GUI_MODBUS_MBUS_CONFIG, MODBUS_MBUS_PARAM and MODBUS_MBUS_PULSES each
    /// appear twice, so the two groups are told apart only by position. Swapping them would still
    /// compile but would exchange their data.
    /// </summary>
    public struct NFC_DATA_BACKUP_OCTAVE
    {
        public DEV_ID Param_DevId_NFC;
        public PULSE_PAR Param_Pulse_NFC;
        public COMM_MODE Param_CommMode_NFC;
        public ASIC_PARAM Param_ASIC_NFC;
        public CALIB_PARAM_MCU Param_Calib_NFC;
        public TABLE3_PARAM Param_Table3_NFC;
        /// <summary>
        /// Exactly 23 TABLE3_POINT elements are marshalled inline. The managed array must hold that
        /// many elements when the struct is marshalled to unmanaged memory, because a shorter array
        /// fails to marshal.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray,SizeConst =23)]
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
        public LOG_PARAM_CNFG Param_LogEvent_NFC;
        public MODBUS_MBUS_MODE Param_ModbusMode_NFC;
        public GUI_MODBUS_MBUS_CONFIG Param_GUI_ModbusConfig_NFC;
        public MODBUS_MBUS_PARAM Param_Modbus_NFC;
        public MODBUS_MBUS_PULSES Param_ModbusPulses_NFC;
        public MODULE_ID Param_ModuleID_NFC;
        public ALARM_CNFG Param_AlarmCnfg_NFC;
        public ALARM_OVER_PULSE Param_AlarmOverPulses_NFC;
        public DISPL_FACTOR Param_Display_Factor_NFC;
        public MODBUS_MBUS_MODE Param_MBusMode_NFC;
        public GUI_MODBUS_MBUS_CONFIG Param_GUI_MBusConfig_NFC;
        public MODBUS_MBUS_PARAM Param_MBus_NFC;
        public MODBUS_MBUS_PULSES Param_MBusPulses_NFC;
        public ALARM_PULSE_CNFG Param_AlarmPulse_NFC;
        public SLEEP_MODE_CFG Param_SleepMode_NFC;
        public ALARM_ADV_CNFG Param_AlarmAdvCnfg_NFC;
        public DFLOW_HIGH_LOW_SETUP Param_AsicHighLowSetup_NFC;
        public MBUS_ADVANCE_CNFG Param_MBusAdvConfig_NFC;
        public EEPROM_CHECKSUM Param_EEPROM_CheckSum_NFC;
    }

    /// <summary>
    /// The packed size is 112 bytes: eleven doubles (88), six ushort AGC values (12), the 4-byte
    /// pstrength array and two floats (8).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FULL_1HZ_EXTENDED_MSI_EVENT
    {
        public double dbUp;
        public double dbDownStream;
        public double dbUncalibVel;
        public double dbSpeedOfSound;
        public double dbViscosity;
        public double dbReynoldsNum;
        public double dbCalibFactor;
        public double dbVolFlow;
        public double dbNettoVolume;
        public double dbPositiveVolume;
        public double dbNegativeVolume;
        public ushort AGC1;
        public ushort AGC2;
        public ushort AGC3;
        public ushort AGC4;
        public ushort AGC5;
        public ushort AGC6;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] pstrength;
        public float fPressureSensorBarPt;
        public float fPressureSensorBarPtb;
    }

    /// <summary>
    /// With no StructLayout attribute, default packing aligns each field to its size. dwMask sits
    /// at offset 0, four padding bytes follow, the doubles start at 8, and the five ushorts end at
    /// 74. Trailing padding then brings the total to 80 bytes, where Pack = 1 would give 70.
    /// </summary>
    public struct FULL_1HZ_MSI_EVENT
    {
        public UInt32 dwMask;
        public double dbUpStream;
        public double dbDownStream;
        public double dbUncalibVel;
        public Int64 lSpeedOfSound;
        public float fViscosity;
        public float fReynoldsNum;
        public float fCalibFactor;
        public float fVolFlow;
        public double dbAccumulation;
        public UInt16 nAGC1;
        public UInt16 nAGC2;
        public UInt16 nAGC3;
        public UInt16 nAGC4;
        public UInt16 nAGCSelect;
    };

    /// <summary>
    /// The packed size is 30 bytes: uint 4, long 8, two floats 8 and five ushorts 10. Compared with
    /// FULL_1HZ_MSI_EVENT it keeps the mask, speed of sound, calibration factor, volume flow and
    /// AGC fields, and drops the stream, velocity, viscosity, Reynolds and accumulation values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FULL_2HZ_MSI_EVENT
    {
        public UInt32 dwMask;
        public Int64 lSpeedOfSound;   // The actual speed of sound value, multiplied by COEF_TO_INT
        public float fCalibFactor;
        public float fVolFlow;
        public UInt16 nAGC1;
        public UInt16 nAGC2;
        public UInt16 nAGC3;
        public UInt16 nAGC4;
        public UInt16 nAGCSelect;
    };

    /// <summary>
    /// Marshals as 40 bytes: 16 and 19 inline bytes, then type as a single byte because the default
    /// Ansi character set marshals char as one byte, then the 4-byte calib_date at offset 36.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DEV_ID
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]        
        public byte[] FirstMeterID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 19)]
        public byte[] pcb_id;
        public char type;
        public uint calib_date;
    }
    /// <summary>
    /// Six bytes of three ushorts; FW_VERSION_PARAM embeds this struct at its start.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DEV_VER
    {
        public ushort major;	// Major part
        public ushort minor;	// Minor part
        public ushort build;	// Last functionality added (different number)
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct COMM_MODE
    {
        public uint mode;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DFLOW_ASIC_REG
    {
        /// <summary>
        /// A register is addressed by a 16-bit offset and written or read as a 16-bit value, giving
        /// a 4-byte pair.
        /// </summary>
        public ushort offset;
        public ushort value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DFLOW_ASIC_MEM
    {
        /// <summary>
        /// The same offset and value pair as DFLOW_ASIC_REG, with a leading Base word: 6 bytes.
        /// </summary>
        public ushort Base;
        public ushort offset;
        public ushort value;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LOG_ITEM
    {
        /// <summary>
        /// 16 bytes: two doubles.
        /// </summary>
        public double dbPositive;
        public double dbNegative;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct COMM_TIMEOUT
    {
        public byte time_interval;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FW_VERSION_PARAM
    {
        /// <summary>
        /// 28 bytes in all: DEV_VER 6, CheckSum 4, CompDate 16, LastFunc 2.
        /// </summary>
        public DEV_VER FW_Version;
        public uint CheckSum;
        /// <summary>
        /// ByValTStr reserves 16 bytes including the terminating null, so at most 15 characters of
        /// CompDate reach unmanaged memory and longer strings are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x10)]
        public string CompDate;
        public ushort LastFunc;     // Last Patch Number;
    }

    /// <summary>
    /// Five bytes, each date or time part in its own byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EVENT_TIME_STAMP
    {
        public byte bRTCYear;
        public byte bRTCMonth;
        public byte bRTCDate;
        public byte bRTCHours;
        public byte bRTCMinutes;
    }

    /// <summary>
    /// Seven bytes: the five timestamp bytes, then one type byte and one description byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EVENT_STR
    {
        public EVENT_TIME_STAMP EventTimeStamp;
        public byte bEvenType;
        public byte bDescription;
    }

    /// <summary>
    /// 16 bytes: two doubles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CALIB_PARAM_MCU
    {
        public double DSOS;
        public double DZC;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IMAGE_VER
    {
        public byte major;
        public byte minor;
        public byte revision;
        public byte dummy;
    };

    /// <summary>
    /// 16 bytes: crc 2, two ID bytes, length 4, IMAGE_VER 4 and reserved 4. The image ID is held as
    /// separate high and low bytes, so field order, not the host's byte order, fixes where each
    /// half lies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IMAGE_HEADER_STORE
    {
        public UInt16 img_hdr_crc;
        public Byte imgID_H;
        public Byte imgID_L;
        public UInt32 img_len;
        public IMAGE_VER imgVer;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Byte[] reserved;
    };

    /// <summary>
    /// Each package is 138 bytes: LastPackage 4, offset 4, length 2 and a fixed 128-byte data
    /// block. All 128 bytes are marshalled whatever value length holds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct IMAGE_PCK_DATA_NFC
    {
        public int LastPackage;
        public UInt32 offset;
        public UInt16 length;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] data;
    };

    /// <summary>
    /// 12 bytes: six ushorts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ASIC_CONFIG_SET
    {
        public ushort loopc;		// Number of samples - up to 1536
        public ushort Smark;		// Beginning of upstream
        public ushort Sspace;		// Beginning of downstream
        public ushort Anasample;		// Number of samples per counter read
        public ushort PtrigLevel;	// Upstream trigger adjustment. (range: <-50,50>)
        public ushort PulseWidth;	// N ultrasonic drive pulses
    }
    /// <summary>
    /// 20 bytes: six ushorts, then a double at offset 12 that Pack = 1 leaves unaligned. ASIC_PARAM
    /// embeds this struct twice, low setting first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ConfigUfoFlowCfg
    {
        /*Total window length in samples
         * This is used to driver the total number of sample taken*/
        public ushort loopc;
        /*Number of receive samples. This defines index in which the directions
         * switches from U->D*/
        public ushort stage2;				// Number of receive samples
        /*Defines when the switches will take place in terms of cycles.
		 *  in our case we wish it to take place on half of the window.*/
        public ushort ptriglev;

        /*The number of drive cycles*/
        public ushort exc_length;
        /*The value to set MSEQ_POL (Tx driver position)*/
        public ushort mseq_pol_enable;
        /*Tx new polarity method ON/OFF*/
        public ushort mseq_pol_select;
        /*STOP TRESHOLD*/
        public double threshold_timediff;
    }

    /// <summary>
    /// Two bytes: mode, then interval.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ConfigUfoAGCmode
    {
        public byte mode;       // 0-off, 1-at start of acquisition, 2-interval
        public byte interval;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ASIC_TYPE
    {
        public byte type;      // 0-pic10f322, 1-pic16f1789
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ASIC_PARAM
    {
        /// <summary>
        /// flashInfo is an inline array of a single UInt16, so it takes two bytes like a plain
        /// ushort. The UFO2 types that follow set the offsets of the two flow configurations and
        /// the AGC mode.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public UInt16[] flashInfo;       // 0-ufoUL_gain, 
        public UFO2_ULT ufoUL;
        public UFO2_AG ufoAG;
        public UFO2_TX ufoTX;
        public ConfigUfoFlowCfg ufoFlowCfg_low;
        public ConfigUfoFlowCfg ufoFlowCfg_high;
        public ConfigUfoAGCmode ufoAGCmode;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MODULE_ID
    {
        public byte ubID;
    }

    /// <summary>
    /// Three bytes packed: the Enable byte, then the ushort Duration at offset 1, so Duration can
    /// reach 65535 minutes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LOG_PARAM_s
    {
        public byte Enable;
        public ushort Duration;   // [minutes]
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_LOG_ALARM_u
    {
        public ushort usMask;
    }

    /// <summary>
    /// Two 3-byte log settings and a 2-byte flow alarm mask come before SYS_LOG_ALARM_u, so that
    /// mask starts at offset 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LOG_PARAM_CNFG
    {
        public LOG_PARAM_s sFirstLog;
        public LOG_PARAM_s sSecondLog;
        public FLOW_LOG_ALARM_u uFlowLogAlarms;
        public SYS_LOG_ALARM_u uSysLogAlarms;

    }

    /// <summary>
    /// 18 bytes: the 3-byte pressure log setting plus 15 reserved bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LOG_PARAM_CNFG2
    {
        public LOG_PARAM_s sPressureLog;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public byte[] reserved;        // Not used
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MBUS_TELEGRAM
    {
        public uint value;
    }

    /// <summary>
    /// MBUS_TELEGRAM wraps a single uint, so the struct is four 4-byte values, 16 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    //No need to marshal, this inner struct has word alignments so no need for MarshalAs
    public struct MBUS_ADVANCE_CNFG
    {
        public MBUS_TELEGRAM mbusTelegram;
        public uint deviceID;
        public uint spare1; // Not used
        public uint spare2; // Not used
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EEPROM_CHECKSUM
    {
        public byte ucCheckSum;		// one byte checksum for the entire EEPROM	
    }

    /// <summary>
    /// Eight bytes: two 32-bit setup values, high first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DFLOW_HIGH_LOW_SETUP
    {
        public UInt32 highSetupUCV;
        public UInt32 lowSetupUCV;
    }

    /// <summary>
    /// 16 bytes: length then diameter, both doubles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GEOMETRY
    {
        public double length;
        public double diameter;
    }

    /// <summary>
    /// Four single-byte display settings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DISPL_PROP
    {
        public byte units;
        public byte displ_mode;
        public byte precision;	// 0x30 for integer and 0x31 for one digit
        public byte alt_mode_timer;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ENCODER_MODE
    {
        public byte uchEncoderOutPulses;
    }

    /// <summary>
    /// Eight inline bytes; the managed array needs 8 elements for marshalling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LORA_DEVEUI
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] devEui;
    }

    /// <summary>
    /// 35 bytes packed. fVsenseThreshold sits unaligned at offset 3, ushBatteryAccessThreshold at 8
    /// and uiSendFlags at 15, and AMR_SerialNumb fills offsets 19 to 34.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ENCODER_CONFIG
    {
        public byte uchExtPowerAndEncFormat;
        public byte uchTPOR;
        public byte uch2W_ClockFreq;
        public float fVsenseThreshold;
        public byte uch2W_PulseWidth;
        public ushort ushBatteryAccessThreshold;
        public byte uchPointPosition;
        public byte uchNumOfDigits;
        public byte uchManufacturerId;
        public byte uchVolumeUnit;
        public byte uchFlowUnit;
        public ushort uiSendFlags;
        public byte uchFlowType;
        public byte uchVolumeType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] AMR_SerialNumb; // string 16 bytes
    }

    /// <summary>
    /// Two RTC_TIME values sit between the two leading bytes and the three trailing bytes, so the
    /// struct's size depends on RTC_TIME.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ENCODER_PARAM
    {
        public byte ushTimeUpdateMode;
        public byte EachAlarm_Minutes;
        public RTC_TIME FirstAlarm;
        public RTC_TIME SecondAlarm;
        public byte uchCounterType;
        public byte uchAlarmsDisEn;
        public byte uchResolution;
    }

    /// <summary>
    /// Six bytes: byte, ushort, byte, ushort. MODBUS_MBUS_PULSES has the identical layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ENCODER_PULSES
    {
        public byte uchPulseMode;
        public ushort ushPulseWidth;
        public byte uchUnit;
        public ushort Resolution;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ENCODER_CONFIG_PARAM
    {
        public ENCODER_CONFIG strtENCODER_CONFIG;
        public ENCODER_PARAM strtENCODER_PARAM;
    }

    /// <summary>
    /// Order here is mode, then configuration with parameters, then pulses.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ENCODER_INTERFACE
    {
        public ENCODER_MODE strtENCODER_MODE;
        public ENCODER_CONFIG_PARAM strtENCODER_CONFIG_PARAM;
        public ENCODER_PULSES strtENCODER_PULSES;
    }

    /// <summary>
    /// 32 bytes. Compared with ENCODER_CONFIG it drops the clock frequency, voltage threshold,
    /// battery threshold, point position and flow type fields. It adds pressure and temperature
    /// units and 4 spare bytes, and MeterIDMain fills offsets 10 to 25.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NEW_ENCODER_CONFIG
    {
        public byte ExtPowerAndEncFormat;
        public byte TPOR;
        public byte PulseWidth2W;
        public byte NumOfDigits;
        public byte ManufacturerID;
        public byte VolumeUnit;
        public byte FlowUnit;
        public ushort SendParamsFlagByte;
        public byte VolumeType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] MeterIDMain; // string 16 bytes
        public byte PressureUnit;
        public byte TemperatureUnits;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] spare;
    }

    /// <summary>
    /// Pulses come before parameters here, whereas ENCODER_INTERFACE places parameters inside its
    /// config part ahead of pulses. Code that fills both interfaces has to follow each order
    /// separately.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NEW_ENCODER_INTERFACE
    {
        public ENCODER_MODE sNewEncoderMode;
        public NEW_ENCODER_CONFIG sNewEncoderConfig;
        public ENCODER_PULSES sNewEncoderPulses;
        public ENCODER_PARAM sNewEncoderParam;
    }

    /// <summary>
    /// 24 bytes: three doubles.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LAST_MES_RESULT
    {
        public double PositiveVolume;
        public double NegativeVolume;
        public double NetVolume;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct E_HOLIDAY
    {
        public byte mode;
        public byte ucEnDis_Com;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MODBUS_MBUS_MODE
    {
        public byte uchOutPulses;
    }

    /// <summary>
    /// 29 bytes packed. ulBaudRate sits at offset 1, six single-byte settings at 5 to 10, the
    /// 16-byte serial number at 11 to 26 and the alarm status at 27.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GUI_MODBUS_MBUS_CONFIG
    {
        public byte ubSlaveAddress;
        public uint ulBaudRate;
        public byte eMode;
        public byte ubParity;
        public byte ubFlowUnit;
        public byte ubVolumeUnit;
        public byte ubFlowResolutionIndex;
        public byte ubVolumeResolutionIndex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ubAMRSerialNumber;
        public UInt16 usOctaveAlarmStatus;
    }

    /// <summary>
    /// Starts with the ushort alarm enable. The time-update and alarm fields that follow match
    /// ENCODER_PARAM, without its three trailing bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MODBUS_MBUS_PARAM
    {
        public UInt16 uAlarmEnable;
        public byte ushTimeUpdateMode;
        public byte EachAlarm_Minutes;
        public RTC_TIME FirstAlarm;
        public RTC_TIME SecondAlarm;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MODBUS_MBUS_PULSES
    {
        public byte uchPulseMode;
        public ushort ushPulseWidth;
        public byte uchUnit;
        public ushort Resolution;
    }

    /// <summary>
    /// Holds the four Modbus/MBus parts in the same order as each group in NFC_DATA_BACKUP_OCTAVE.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MODBUS_MBUS_INTERFACE
    {
        public MODBUS_MBUS_MODE Module_Mode;
        public GUI_MODBUS_MBUS_CONFIG GUI_Module_Config;
        public MODBUS_MBUS_PARAM Module_Param;
        public MODBUS_MBUS_PULSES Module_Pulses;
    }

    /// <summary>
    /// 24 bytes: three double limits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_LIMIT
    {
        public double frl_up;
        public double frl_low;
        public double frl_reverse;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_ALARM
    {
        public double fra_up;
        public double fra_low;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_ALARM_DURATION
    {
        public ushort eventStartDuration;
        public ushort eventStopDuration;
    }

    /// <summary>
    /// 20 bytes: the two double thresholds, then the two ushort durations.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_ALARM_DEF
    {
        public FLOW_ALARM FlowAlarmThrshld;

        public FLOW_ALARM_DURATION FlowAlarmDuration;
    }

    /// <summary>
    /// Six bytes: three ushorts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_ALARM_s
    {
        public ushort eventActThreshold;
        public ushort eventStartDuration;
        public ushort eventStopDuration;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DISP_FLOW_MODE
    {
        public byte flowMode;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DISPL_FACTOR
    {
        public UInt16 multiplayer;
    }

    /// <summary>
    /// This struct has no StructLayout attribute, but its only field is a 60-byte inline array, so
    /// there is nothing to pad and it marshals as 60 bytes.
    /// </summary>
    public struct MODULE_TUNNEL_t
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
        public Byte[] data;
    };

    /// <summary>
    /// 32 bytes in all: three single-byte values, then the spare block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FLOW_DISPLAY_TIMING
    {
        public byte WaterFlow;
        public byte Delay;    // Delay Time in seconds
        public byte FWVersion;
        /// <summary>
        /// Original size: 29
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 29)]
        public Byte[] Spare;
    }

    /// <summary>
    /// Five bytes: the ushort enable mask, then three single-byte settings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALARM_PULSE_CNFG
    {
        public UInt16 uAlarmEnable;				// Alarm Enable/Disable
        public byte alarm_duration;				// [s]
        public byte alarm_pooling;				// [h]
        public byte alarm_mode;			// 0x0- Pulse Mode, 0x1 - Constant Mode
    }

    /// <summary>
    /// The three parts follow in order: allegro_config (18 bytes), sonata_config (16) and
    /// common_config (14), 48 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALLEGRO_CONFIG // Per ALLEGRO I/O SIDE&EEPROM MAP Document RevE
    {
        public ALLEGRO_Config_Type allegro_config;
        public ALLEGRO_MB_Part_Conf_Type sonata_config; // allegro_MB config over-ridden by sonata config 
        public ALLEGRO_Common_Conf_Type common_config;
    }

    /// <summary>
    /// 18 bytes: three floats, then the ushort version at offset 12 and the serial number at 14.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALLEGRO_Config_Type // Allegro only
    {
        public float txFreq;
        public float rxFreq;
        public float spare1;
        public UInt16 allegro_ver;
        public uint allegro_sn;
    }

    /// <summary>
    /// The fields sum to 2 + 2 + 4 + 4 + 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALLEGRO_MB_Part_Conf_Type // 16 bytes
    {
        public UInt16 txIntervalInSeconds;
        public UInt16 uAlarmEnable;
        public uint spare1;
        public uint spare2;
        public uint spare3;
    }

    /// <summary>
    /// Six single-byte settings, then two uints: 14 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ALLEGRO_Common_Conf_Type // Sonata and Allegro
    {
        /*0 - AUTO
         *1 - STATIC
         */
        public byte DisplayResolution;
        /*0 - M3
         *1 - USGAL
         */
        public byte DisplayUnits;
        /*0 - NONE
         *1 - (102.5kHz/4) /172.37h/1203.12m/5776.59ms
         *2 - (102.5kHz/8) /86.18h/601.56m/2888.30ms
         *3 - (102.5kHz/16) /43.09h/300.78m/1444.15ms
         */
        public byte spare3;
        /*0 - 0
         *1 - (max value that is supported by Allegro if value exceeds the max it will be auto limited) (20)
         */
        public byte amr_factor;
        /*0 - OFF
         *1 - ON
         */
        public byte SelfActivationOnOff;
        public byte operationMode;
        public uint spare1;
        public uint spare2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BATTERY_ADC
    {
        public UInt16 usBattery;	// battery level in mV
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LCD_TYPE
    {
        public byte Type;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LCD_WORK_MODE
    {
        public UInt16 Mode;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EVT_ONOFF
    {
        public byte on_off;
    }

    /// <summary>
    /// 153 bytes packed. Each inline array must have its declared length: 3, 3, 3, 2 and 2 bytes,
    /// 11 floats (44) and 7 CZ_TmDistStr entries of 6 bytes (42).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CZ_CONFIG
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] HVconfiguration1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] HVconfiguration2;
        public byte VRconfiguration;
        public double Alarm_VolExc;			// Threshold in volts
        public double IndAlarmEXC;			// [EXC - Mask ]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Alarm_EXC_Cfg;		// Threshold in duration|pool
        public double Alarm_VolDef;
        public double IndAlarmD;			// [DEF - Mask ]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Alarm_DEF_Cfg;
        public double Alarm_VolNoc;
        public double IndAlarmN;			// [NOC - Mask ]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Alarm_noct_Cfg;		// Threshold in duration|pool
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public float[] HistoThresholdQ;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public CZ_TmDistStr[] TimeDistrib;
        public byte LightDaySavCfg;
        public ushort VFrameCfg;
        public ushort CfgStatus;
    }

    /// <summary>
    /// Six bytes: four single-byte fields and a ushort month mask.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CZ_TmDistStr
    {
        public byte iniHour;
        public byte endHour;
        public byte iniWeekMask;
        public byte endWeekMask;
        public ushort iniMonthMask;
    }

    /// <summary>
    /// Eight bytes: four configuration bytes, then two ushorts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NFC_Setting
    {
        // TMP152_Init set bit7 and bit6, contain the corresponding value for these bits.
        public byte SensorResolution;       //!< Sensor resolution       
        public byte Range_Mode;                 //!< Min Range
        public byte SensorType;                  //!< Sensor Type: 0x00 - Medium, 0x01 - Gas
        public byte SensorFunctionality;  //!< Sensor Functionality: 0x00 - Differential, 0x01 - Single End

        public UInt16 Instance;                         //!< Sensor Instance: 0x00 - Pressure, 0x01 - Temperature
        public UInt16 SensorID;                     //!< Sensor Resolution ID
    }

    /// <summary>
    /// 32 bytes: the 2- and 14-byte identifiers, n_start at 16, Leak_time at 17, five bytes at 21
    /// to 25, BaseCfgStatus at 26 and the float threshold at 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CZ_BASE_CONFIG
    {
        /// <summary>
        /// Original size: 2
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] Manufactor_SN;		// must be 2 bytes
        /// <summary>
        /// Original size: 14
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public Byte[] SerialNumber;		// must be 14 bytes
        public byte n_start;
        public uint Leak_time;
        public byte QmaxAvg;
        public byte QminAvg;
        public byte CZFCommTO;
        public byte CZUnidad;
        public byte CZUnidMult;
        public ushort BaseCfgStatus;
        public float Qleakage_threshold;
    }

    /// <summary>
    /// 37 bytes: one FailReason byte, then nine uints at offsets 1 to 36.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DEBUG_PARAMS
    {
        public byte FailReason;
        public uint r0;
        public uint r1;
        public uint r2;
        public uint r3;
        public uint r12;
        public uint lr;
        public uint pc;
        public uint psr;
        public uint StatusReg;
    };

    /// <summary>
    /// DEBUG_PARAMS takes the first 37 bytes, so MeasureStatus starts at offset 37.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DEBUG_EXT_PARAMS
    {
        public DEBUG_PARAMS DebugParams;
        public NFC_MEAS_DATA_N_STATUS MeasureStatus;
    };

    /// <summary>
    /// No StructLayout attribute, but two floats need no padding: 8 bytes.
    /// </summary>
    public struct CalibParam
    {
        public float fSpeed;
        public float fZeroFlow;
    }

    /// <summary>
    /// Two doubles, 16 bytes with no padding.
    /// </summary>
    public struct CALIBRATION_EVENT
    {
        public double dbUpStream;
        public double dbDownStream;
    }

    /// <summary>
    /// Default packing places calEvent at 0 to 15, calCalcParam at 16 to 23 and the three ints at
    /// 24, 28 and 32. The struct is then padded from 36 to 40 bytes to keep the 8-byte alignment of
    /// its doubles.
    /// </summary>
    public struct CalibrationCalcEvent
    {
        public CALIBRATION_EVENT calEvent;
        public CalibParam calCalcParam;
        public int iCurrentStep;
        public int iError;
        public int bLast;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CHECK_EXTENDED_PASSWORD
    {
        /// <summary>
        /// ByValTStr with SizeConst 26 holds at most 25 characters plus the terminating null when
        /// marshalled; longer strings are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 26)]
        public string CheckPassword;
    }

    /// <summary>
    /// The explicit values 0 to 3 keep each member's number fixed if members are reordered or
    /// added.
    /// </summary>
    public enum DISP_FlowMode_e
    {
        eDISP_FLOW_MODE_FLOW = 0,
        eDISP_FLOW_MODE_LITER = 1,
        eDISP_FLOW_MODE_0_1_LITER = 2,
        eDISP_FLOW_MODE_0_01_LITER = 3
    }
}
