namespace Octave.Communication.OctaveComm.Adapter
{
    /// <summary>
    /// OctaveClientAdapter enum
    /// </summary>
    public enum OCTAVE_COMMANDS
    {
        /// <summary>
        /// Values are implicit, so each command's number is its position in the list: MSI_STRT is 0
        /// and each entry is one more than the one before. Inserting, removing or reordering an
        /// entry renumbers every entry after it.
        /// </summary>
        MSI_STRT, // MSI_STRT      command start
        MSI_STP, // MSI_STP       command stop
        MSI_GETMSUVER, // MSI_GETMSUVER	command start
        MSI_GETASICVER, // MSI_GETASICVER  command start
        MSI_GETIDINFO, // MSI_GETIDINFO
        MSI_SETIDINFO, // MSI_SETIDINFO
        MSI_GETFLOWLIM, // MSI_GETFLOWLIM
        MSI_SETFLOWLIM, // MSI_SETFLOWLIM
        MSI_GETFLOWALR, // MSI_GETFLOWALR
        MSI_SETFLOWALR, // MSI_SETFLOWALR
        MSI_GETSYSTICK, // MSI_GETSYSTICK
        MSI_SETSYSTICK, // MSI_SETSYSTICK
        MSI_GETDISPLAYPROP,  // MSI_GETDISPLAYPROP
        MSI_SETDISPLAYPROP, // MSI_SETDISPLAYPROP
        MSI_GETCOMMTO, // MSI_GETCOMMTO
        MSI_SETCOMMTO, // MSI_SETCOMMTO
        MSI_EVENT_ON_OFF, // MSI_EVENT_ON_OFF
        MSI_RESET_ALL, // MSI_RESET_ALL
        MSI_REST_FACTORY, // MSI_REST_FACTORY,
        MSI_SAVE_FACTORY, // MSI_SAVE_FACTORY
        MSI_GET_GEOMETRY,      // MSI_GET_GEOMETRY
        MSI_SET_GEOMETRY,      // MSI_SET_GEOMETRY
        MSI_RESET_VOLUME,      // MSI_RESET_VOLUME
        MSI_GET_ASIC_LITE,     // MSI_GET_ASIC_LITE
        MSI_SET_ASIC_LITE,     // MSI_SET_ASIC_LITE
        MSI_GETSONARPAR,       // MSI_GETSONARPAR
        MSI_SETSONARPAR,       // MSI_SETSONARPAR
        MSI_GETREYSIZE,        // MSI_GETREYSIZE
        MSI_SETREYSIZE,        // MSI_SETREYSIZE
        MSI_GETREYITEM,        // MSI_GETREYITEM
        MSI_SETREYITEM,        // MSI_SETREYITEM
        MSI_GETCOMMMODE,       // MSI_GETCOMMMODE
        MSI_SETCOMMMODE,       // MSI_SETCOMMMODE
        MSI_GETPULSEPAR,       // MSI_GETPULSEPAR
        MSI_SETPULSEPAR,       // MSI_SETPULSEPAR
        MSI_GET_4_20_PAR,      // MSI_GET_4_20_PAR
        MSI_SET_4_20_PAR,      // MSI_SET_4_20_PAR
        MSI_GETSENSUSPAR,	    // MSI_GETSENSUSPAR
        MSI_SETSENSUSPAR,	    // MSI_SETSENSUSPAR
        MSI_GETSIMVAL, // MSI_GETSIMVAL command start
        MSI_SETSIMVAL, // MSI_SETSIMVAL command start
        MSI_SET_LCD_WORK_MODE,  // MSI_SET_LCD_WORK_MODE
        MSI_GET_ASIC_REG,	//	MSI_GET_ASIC_REG
        MSI_SET_ASIC_REG,	//	MSI_SET_ASIC_REG
        MSI_GET_ASIC_MEM,	//	MSI_GET_ASIC_MEM
        MSI_SET_ASIC_MEM,	//	MSI_SET_ASIC_MEM
        MSI_GET_EVENT_TYPE,	//  MSI_GET_EVENT_TYPE
        MSI_SET_EVENT_TYPE,	//  MSI_SET_EVENT_TYPE
        MSI_GETSENSUSCFG,   //  MSI_GETSENSUSCFG
        MSI_SETSENSUSCFG,   //  MSI_SETSENSUSCFG
        MSI_GETDATETIME,    //  MSI_GETDATETIME
        MSI_SETDATETIME,    //  MSI_SETDATETIME
        MSI_GETSENSUSPULSE, //  MSI_GETSENSUSPULSE
        MSI_SETSENSUSPULSE, //  MSI_SETSENSUSPULSE
        MSI_GETSENSUSMODE,  //  MSI_GETSENSUSMODE
        MSI_SETSENSUSMODE,  //  MSI_SETSENSUSMODE
        MSI_GETSENSUS,      //  MSI_GETSENSUS
        MSI_SETSENSUS,      //  MSI_SETSENSUS
        MSI_GETSHABAT,      //  MSI_GETSHABAT
        MSI_SETSHABAT,      //  MSI_SETSHABAT
        MSI_CHECKPASSWORD,  //  MSI_CHECKPASSWORD
        MSI_GETSECURITYCFG, //  MSI_GETSECURITYCFG
        MSI_SETSECURITYCFG, //  MSI_SETSECURITYCFG
        MSI_GETVOLUME,   //  MSI_GETVOLUME
        MSI_GETBATTERY_ADC, // MSI_GET_BATTERY
        MSI_SAVEDISTRIBUTOR, // MSI_SAVE_DISTRIBUTOR
        MSI_RESTOREDISTRIBUTOR,	// MSI_RESTORE_DISTRIBUTOR
        MSI_GETSECURITYLEVEL, // MSI_GETSECURITYLEVEL
        MSI_GETSECURITYPASSWORDS, // MSI_GETSECURITYPASSWORDS
        MSI_SETSECURITYPASSWORDS, // MSI_SETSECURITYPASSWORDS
        MSI_GET_LAST_ACCUM_RST_VAL, // MSI_GET_LAST_ACCUM_RST_VAL command start
        MSI_DOACCMCALIBRATION,	// MSI_DOACCMCALIBRATION command start
        MSI_GETACCMPARAMETERS,	// MSI_GETACCMPARAMETERS command start
        MSI_GET_LOGGER_DATA, // MSI_GET_LOGGER_DATA command start
        MSI_GET_LOGGER_COUNT, // MSI_GET_LOGGER_COUNT command start
        MSI_SET_LOG_PARAM, // MSI_SET_LOG_PARAM,
        MSI_GET_LOG_PARAM, // MSI_GET_LOG_PARAM,
        MSI_SET_3G_CONF_PARAM, // MSI_SET_3G_CONF_PARAM
        MSI_GET_3G_CONF_PARAM, // MSI_GET_3G_CONF_PARAM
        MSI_START_NFC_PRINT_MODE,  // MSI_START_NFC_PRINT_MODE
        MSI_ASIC_FW_LOAD, // MSI_ASIC_FW_LOAD


        /// <summary>
        /// These entries follow the same positional numbering as the block above. New commands
        /// belong just before MSI_MAX_CMD so that existing numbers stay the same.
        /// </summary>
        MSI_SETMODBUSCFG,           // MSI_SETMODBUSCFG
        MSI_GETMODBUSCFG,           // MSI_GETMODBUSCFG

        MSI_SETPSTRENGHTCALIB,      // MSI_SETPSTRENGHTCALIB
        MSI_SETPSTRENGHTVAL,        // MSI_SETPSTRENGHTVAL

        MSI_SETCZBASECFG,           // MSI_SETCZBASECFG
        MSI_GETCZBASECFG,           // MSI_GETCZBASECFG

        MSI_SETCZCFG,               // MSI_SETCZCFG
        MSI_GETCZCFG,               // MSI_GETCZCFG

        MSI_CZCOMMUNICATION,        // MSI_CZCOMMUNICATION

        MSI_GET_ALARM_OVER_PULSE,	// GET_ALARM_OVER_PULSE
        MSI_SET_ALARM_OVER_PULSE,	// SET_ALARM_OVER_PULSE

        MSI_GET_ALARMS_PARAM,       // MSI_GET_ALARMS_PARAM
        MSI_SET_ALARMS_PARAM,       // MSI_SET_ALARMS_PARAM

        MSI_GET_DISPL_FACTOR,       // MSI_GET_DISPL_FACTOR
        MSI_SET_DISPL_FACTOR,       // MSI_SET_DISPL_FACTOR

        MSI_SET_TEMP_MODE,   // MSI_SET_TEMP_MODE
        MSI_GET_TEMP_MODE,		// MSI_GET_TEMP_MODE

        MSI_RESET_LOG_EVENTS_CNTRS,		// MSI_RESET_LOG_EVENTS_CNTRS
        MSI_SET_FLOW_ALARM_DURATION,	// MSI_SET_FLOW_ALARM_DURATION
        MSI_GET_FLOW_ALARM_DURATION,	// MSI_GET_FLOW_ALARM_DURATION
        MSI_SET_DS_CONFIG, // MSI_SET_DS_CONFIG
        MSI_GET_DS_CONFIG, // MSI_GET_DS_CONFIG

        MSI_SET_LCD_TYPE,		// MODULE_SET_LCD_TYPE
        MSI_GET_LCD_TYPE,       // MODULE_GET_LCD_TYPE

        MSI_SET_STAGE2,         // MSI_SET_STAGE2
        MSI_GET_HIST,           // MSI_GET_HIST
        MSI_RESET_HIST,         // MSI_RESET_HIST
        MSI_UPLD_IMAGE,         // MSI_UPLD_IMAGE
        MSI_REST_PARAMS,        // MSI_REST_PARAMS

        MSI_SET_ASIC_TYPE,      // MSI_SET_ASIC_TYPE
        MSI_GET_ASIC_TYPE,      // MSI_GET_ASIC_TYPE

        MSI_SET_ACAM_REGISTERS,      // MSI_SET_ACAM_REGISTERS
        MSI_GET_ACAM_REGISTERS,      // MSI_GET_ACAM_REGISTERS

        MSI_SETMBUSCFG,         // MSI_SETMBUSCFG
        MSI_GETMBUSCFG,         // MSI_GETMBUSCFG

        MSI_GET_MBUS_ALARMS_PARAM, // MSI_GET_MBUS_ALARMS_PARAM
        MSI_SET_MBUS_ALARMS_PARAM, // MSI_SET_MBUS_ALARMS_PARAM

        MSI_SET_SLEEP_MODE_CFG,		// MSI_SET_SLEEP_MODE_CFG
        MSI_GET_SLEEP_MODE_CFG,		// MSI_GET_SLEEP_MODE_CFG
        MSI_SET_ACAM_AMP_MODE,		// MSI_SET_ACAM_AMP_MODE
        MSI_SEND_MODBUS_MBUS_CONFIG_TO_MODULE,		// MSI_SEND_MODBUS_MBUS_CONFIG_TO_MODULE
        MSI_SEND_MODBUS_MBUS_DATA_TO_MODULE,		// MSI_SEND_MODBUS_MBUS_DATA_TO_MODULE
            
        MSI_SET_VOL_RES_MODULE,         // MSI_SET_VOL_RES_MODULE
        MSI_SET_FLOW_RES_MODULE,        // MSI_SET_FLOW_RES_MODULE
        MSI_SET_SLAVE_ADDR_FROM_MODULE, // MSI_SET_SLAVE_ADDR_FROM_MODULE

        MSI_SET_ACAM_ADV_CNG,			// MSI_SET_ACAM_ADV_CNG
        MSI_GET_ACAM_ADV_CNG,			// MSI_GET_ACAM_ADV_CNG
        MSI_SET_ALARMS_ADV_PARAM,       // MSI_SET_ALARMS_ADV_PARAM
        MSI_GET_ALARMS_ADV_PARAM,       // MSI_GET_ALARMS_ADV_PARAM
        MSI_RESET_ALARMS,				// MSI_RESET_ALARMS
        MSI_SET_3G_ADV_PARAM,			// MSI_SET_3G_ADV_PARAM
        MSI_GET_3G_ADV_PARAM,			// MSI_GET_3G_ADV_PARAM
        MSI_SET_ACC_ADV_VAL,			// MSI_SET_ACC_ADV_VAL

        MSI_SET_DISPLAY_FLOW_TIMING_PARAM, //SET_DISPLAY_FLOW_TIMING_PARAM
        MSI_GET_DISPLAY_FLOW_TIMING_PARAM, //GET_DISPLAY_FLOW_TIMING_PARAM
                          
        MSI_SIGFOX_COMMUNICATION_TEST,	// MODULE_SIGFOX_COMMUNICATION_TEST
        MSI_SIGFOX_MODULE_SEND_DATA,	// MODULE_SIGFOX_SEND_DATA
        MSI_RESET_ACCUMULATOR_COUNTER,	// MSI_RESET_ACCUMULATOR_COUNTER
        MSI_SEND_SONATA_VERSION,		// MSI_SEND_SONATA_VERSION

        MSI_GET_MODULE_TYPE_AND_FW_VER,// MSI_GET_MODULE_TYPE_AND_FW_VER

        MSI_GET_MODULE_STATUS,	     // MSI_GET_MODULE_STATUS

        MSI_MODBUS_MBUS_UPDATE_CONFIG,      // MSI_MODBUS_MBUS_UPDATE_CONFIG

        MSI_ASIC_SET_HIGH_LOW_SETUP,		// MSI_ASIC_SET_HIGH_LOW_SETUP
        MSI_ASIC_GET_HIGH_LOW_SETUP,		// MSI_ASIC_GET_HIGH_LOW_SETUP

        MSI_SET_SIGFOX_MODULE_CONFIG,		// MSI_SET_SIGFOX_MODULE_CONFIG
        MSI_GET_SIGFOX_MODULE_CONFIG,		// MSI_GET_SIGFOX_MODULE_CONFIG


        MSI_WMBUS_SET_CONFIG,				// MSI_WMBUS_SET_CONFIG
        MSI_WMBUS_GET_CONFIG,				// MSI_WMBUS_GET_CONFIG
        MSI_WMBUS_GET_INFO,					// MSI_WMBUS_GET_INFO

        MSI_SET_DISPLAY_FLOW_MODE,			// MSI_SET_DISPLAY_FLOW_MODE
        MSI_GET_DISPLAY_FLOW_MODE,			// MSI_GET_DISPLAY_FLOW_MODE

        MSI_GET_LORA_DEVEUI,                // MSI_GET_LORA_DEVEUI
                                            
        MSI_SEND_PULSES_CONFIG,             // MSI_SEND_PULSES_CONFIG
        MSI_SEND_PULSES_DATA,               // MSI_SEND_PULSES_DATA

        MSI_WMBUS_TEST,                     // MSI_WMBUS_TEST

        MSI_WMBUS_GET_STATUS,				// MSI_WMBUS_GET_STATUS

        MSI_WMBUS_MODULE_SET_CONFIG,        // MSI_WMBUS_MODULE_SET_CONFIG
        MSI_WMBUS_MODULE_GET_CONFIG,        // MSI_WMBUS_MODULE_GET_CONFIG
        MSI_WMBUS_MODULE_GET_STATUS,		// MSI_WMBUS_MODULE_GET_STATUS
        MSI_WMBUS_MODULE_SEND_DATA,			// MSI_WMBUS_MODULE_SEND_DATA
                MSI_WMBUS_MODULE_GET_INFO,			// MSI_WMBUS_MODULE_GET_INFO

        MSI_GET_PRESSURE,					// MSI_GET_PRESSURE
        MSI_GET_FLOW_DISP_FILTER,			// MSI_GET_FLOW_DISP_FILTER
        MSI_SET_FLOW_DISP_FILTER,			// MSI_SET_FLOW_DISP_FILTER

        MSI_GET_TEST_MODE,					// MSI_GET_TEST_MODE
        MSI_SET_TEST_MODE,					// MSI_SET_TEST_MODE

        MSI_GET_MBUS_ADV_CNFG,				// MSI_GET_MBUS_ADV_CNFG
        MSI_SET_MBUS_ADV_CNFG,				// MSI_SET_MBUS_ADV_CNFG

        MSI_SEND_ADV_CONFIG,				// SEND_ADV_CONFIG

        MSI_SET_PRESSURE_CONFIG,			// MSI_SET_PRESSURE_CONFIG
        MSI_GET_PRESSURE_CONFIG,			// MSI_GET_PRESSURE_CONFIG

        MSI_SET_3G_ADV2_PARAM,				// MSI_SET_3G_ADV2_PARAM
        MSI_GET_3G_ADV2_PARAM,				// MSI_GET_3G_ADV2_PARAM

        MSI_RECEIVE_MBUS_SEC_ADDR,			// RECEIVE_MBUS_SEC_ADDR

        MSI_SET_LOG_PARAM2,                 // MSI_SET_LOG_PARAM
        MSI_GET_LOG_PARAM2,                 // MSI_GET_LOG_PARAM

        MSI_RESET_PS_LOG_EVENTS_CNTRS,      // MSI_RESET_PS_LOG_EVENTS_CNTRS

        MSI_GLOBAL_REQUEST,                 // MSI_GLOBAL_REQUEST

        MSI_GETPULSEPAR_ADV,                // MSI_GETPULSEPAR_ADV
        MSI_SETPULSEPAR_ADV,                // MSI_SETPULSEPAR_ADV

        MSI_RESET_SPEC_ALARM,               // MSI_RESET_SPEC_ALARM

        /// <summary>
        /// This entry and the two after it have no trailing comment, but they still take a number
        /// in the sequence like the commented entries.
        /// </summary>
        MSI_WMBUS_PTEST_ACTIVATE,

        MSI_WMBUS_PTEST_DEACTIVATE,

        MSI_WMBUS_PTEST_SET_PARAM,

        MSI_ACAM_WRITE_SPECIFIC_REGISTER,   // MSI_ACAM_WRITE_SPECIFIC_REGISTER
        MSI_ACAM_READ_SPECIFIC_REGISTER,    // MSI_ACAM_READ_SPECIFIC_REGISTER

        MSI_PULSE_AND_4_20mA_SEND_CONFIG,   // MSI_PULSE_AND_4_20mA_SEND_CONFIG
        MSI_PULSE_AND_4_20mA_SEND_DATA,     // MSI_PULSE_AND_4_20mA_SEND_DATA
        MSI_PULSE_AND_4_20mA_SET_DATA,      // MSI_PULSE_AND_4_20mA_SET_DATA
        MSI_PULSE_AND_4_20mA_GET_DATA,      // MSI_PULSE_AND_4_20mA_GET_DATA

        /// <summary>
        /// The uncommented entries in this block still count toward the numbering of every command
        /// that follows.
        /// </summary>
        MSI_GET_NEW_ENCODER_INTERFACE,
        MSI_GET_NEW_ENCODER_DATA,
        MSI_GET_GUI_NEW_ENCODER_INTERFACE,  // MSI_GET_GUI_NEW_ENCODER_INTERFACE
        MSI_SET_GUI_NEW_ENCODER_INTERFACE,  // MSI_SET_GUI_NEW_ENCODER_INTERFACE
        MSI_GET_GUI_PIPE_STD_TYPE,          // MSI_GET_GUI_PIPE_STD_TYPE
        MSI_SET_GUI_PIPE_STD_TYPE,          // MSI_SET_GUI_PIPE_STD_TYPE

        MSI_ALLEGRO_SEND_CONFIG,            // MSI_ALLEGRO_SEND_CONFIG
        MSI_ALLEGRO_SEND_DATA,              // MSI_ALLEGRO_SEND_DATA

        MSI_ALLEGRO_SET_DATA,
        MSI_ALLEGRO_GET_DATA,

        MSI_GLOBAL_FOTA_READY,              // MSI_GLOBAL_FOTA_READY

        MSI_ALLEGRO_SET_FOTA_BLOCK,         // MSI_ALLEGRO_SET_FOTA_BLOCK
        MSI_ALLEGRO_SET_FOTA_SIZE,          // MSI_ALLEGRO_SET_FOTA_SIZE

        MSI_ALLEGRO_SEND_SonataVER,         // MSI_ALLEGRO_SEND_SonataVER

        MSI_ALLEGRO_RECEIVE_CONFIG,         // MSI_ALLEGRO_RECEIVE_CONFIG

        MSI_ALLEGRO_SEND_ALARMS,            // MSI_ALLEGRO_SEND_ALARMS

        MSI_GLOBAL_RECEIVE_FOTA_PCK,        // MSI_GLOBAL_RECEIVE_FOTA_PCK
        MSI_GLOBAL_SEND_FOTA_STATUS,        // MSI_GLOBAL_SEND_FOTA_STATUS

        MSI_RECEIVE_ALLEGRO_STATUS,         // MSI_RECEIVE_ALLEGRO_STATUS
        
        MSI_RECEIVE_RTC,                    // MSI_RECEIVE_RTC
        MSI_SEND_RTC,                       // MSI_SEND_RTC

        MSI_SEND_MAIN_HOST_CONFIG,          // MSI_SEND_MAIN_HOST_CONFIG
        MSI_RECEIVE_MAIN_HOST_CONFIG,       // MSI_RECEIVE_MAIN_HOST_CONFIG
        MSI_SEND_MAIN_HOST_DATA,            // MSI_SEND_MAIN_HOST_DATA
        MSI_SEND_ALARMS,                    // MSI_SEND_ALARMS

        MSI_SEND_TUNNEL_TO_MODULE,          // MSI_SEND_TUNNEL_TO_MODULE
        MSI_RECEIVE_TUNNEL_FROM_MODULE,     // MSI_RECEIVE_TUNNEL_FROM_MODULE
        MSI_SET_TUNNEL_TO_MODULE,           // MSI_SET_TUNNEL_TO_MODULE
        MSI_GET_TUNNEL_FROM_MODULE,         // MSI_GET_TUNNEL_FROM_MODULE

        MSI_SET_MAIN_HOST_CONFIG,
        MSI_GET_MAIN_HOST_CONFIG,
        MSI_RECEIVE_RF_MODULE_STATUS,

        MSI_GET_TABLE3_EXTENDED_ITEM,       // MSI_GET_TABLE3_EXTENDED_ITEM
        MSI_SET_TABLE3_EXTENDED_ITEM,       // MSI_SET_TABLE3_EXTENDED_ITEM
        MSI_GET_EXT_FLASH_STATUS,           // MSI_GET_EXT_FLASH_STATUS

        MSI_SET_LORA_ON_OFF,                // MSI_SET_LORA_ON_OFF

        MSI_SEND_EXT_TUNNEL_TO_MODULE,      // MSI_SEND_EXT_TUNNEL_TO_MODULE
        MSI_RECEIVE_EXT_TUNNEL_FROM_MODULE, // MSI_RECEIVE_EXT_TUNNEL_FROM_MODULE
        MSI_SET_EXT_TUNNEL_TO_MODULE,       // MSI_SET_EXT_TUNNEL_TO_MODULE
        MSI_GET_EXT_TUNNEL_FROM_MODULE,     // MSI_GET_EXT_TUNNEL_FROM_MODULE

        MSI_SET_PWR_MIN_MAX,                // MSI_SET_PWR_MIN_MAX
        MSI_GET_PWR_MIN_MAX,                // MSI_GET_PWR_MIN_MAX

        MSI_PRESSURE_SENSOR_SEND_DATA,      // MSI_PRESSURE_SENSOR_SEND_DATA

        MSI_SET_FHL_CALIB,                  // MSI_SET_FHL_CALIB
        MSI_GET_FHL_CALIB,                  // MSI_GET_FHL_CALIB

        /// <summary>
        /// Placing a command after MSI_MAX_CMD would put it among the adapter-only entries rather
        /// than the MSI range.
        /// </summary>
        MSI_HWTP_COMMANDS,

        MSI_GET_CUSTOM_VERSION,             // MODULE_GET_CUSTOM_VERSION

        MSI_GET_CUSTOM_MAINBOARD_INFO,      // MODULE_GET_CUSTOM_MAINBOARD_INFO

        /// <summary>
        /// This entry marks the end of the MSI command range and is not itself a command. Every
        /// value below it is an MSI command, and every value above it is adapter-local.
        /// </summary>
        MSI_MAX_CMD,                        // Should be last enum of Msi Commands!!

        // CommClientAdapter commands
        DefineConnection,   // DEF_CONNECTION
        // CommClientAdapter NFC command
        DefineNFCConnection,   // DEF_NFC_CONNECTION
        /// <summary>
        /// Adapter-local entries continue counting from MSI_MAX_CMD, so DefineConnection is
        /// MSI_MAX_CMD + 1. Adding MSI commands therefore shifts these values too.
        /// </summary>
        Disconnect,         // DISCONNECT
        // The following is private in the Octave environment - not a MSI command.  
        // Only in Conversion environment.
        GetLoraOMSId,
        /// <summary>
        /// These remaining entries are positional as well, so their numbers depend on everything
        /// declared above them.
        /// </summary>
        GetLoraInfo,
        GetLoraRTC,
        StartCalibrationDelayMode,
        GetMaxLogsInOne,
        GetDataLogCount,
        GetPressureDataLog,
        ReadExtDebugParameters,
        ReadBackupParameters,
        StartAutoCalibrationDelayMode,
        StartRecording,
        StopRecording,
        SetRecordingStoreSizes,
        SetRecordingFolder,
        SetRecordingBaseName,
        SetSimulationParameters
    }
}
