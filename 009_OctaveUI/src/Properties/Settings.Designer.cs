namespace Octave.UI.Properties {
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Windows.Media;
    using Octave.WaterMeter.Recording;

    /// <summary>
    ///   The user settings of the program, kept per Windows user; Save writes them to user.config.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));
        
        public static Settings Default => defaultInstance;

        [UserScopedSetting, DefaultSettingValue("1")]
        public int ComPort { get => (int)this["ComPort"]; set => this["ComPort"] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool NFC { get => (bool)this["NFC"]; set => this["NFC"] = value; }

        [UserScopedSetting, DefaultSettingValue("")]
        public string NFCSerialNumber { get => (string)this["NFCSerialNumber"]; set => this["NFCSerialNumber"] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SimulationMode { get => (bool)this["SimulationMode"]; set => this["SimulationMode"] = value; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool TermsAccepted { get => (bool)this["TermsAccepted"]; set => this["TermsAccepted"] = value; }

        [UserScopedSetting, DefaultSettingValue("9600")]
        public string SelectedBaudRate { get => (string)this["SelectedBaudRate"]; set => this["SelectedBaudRate"] = value; }

        [UserScopedSetting, DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>9600</string>\r\n  <string>19200</string>\r\n  <string>38400</string>\r\n  <string>57600</string>\r\n  <string>115200</string>\r\n</ArrayOfString>")]
        public StringCollection BaudRates { get => (StringCollection)this["BaudRates"]; set => this["BaudRates"] = value; }

        [UserScopedSetting, DefaultSettingValue("Manual")]
        public RecordingMode RecordingMode { get => (RecordingMode)this["RecordingMode"]; set => this["RecordingMode"] = value; }

        [UserScopedSetting, DefaultSettingValue("OutputStream")]
        public RecordingType RecordingType { get => (RecordingType)this["RecordingType"]; set => this["RecordingType"] = value; }

        [UserScopedSetting, DefaultSettingValue("1")]
        public int RecordingStopsAfter { get => (int)this["RecordingStopsAfter"]; set => this["RecordingStopsAfter"] = value; }

        [UserScopedSetting, DefaultSettingValue("Recordings")]
        public string RecordingOutputFolderPath { get => (string)this["RecordingOutputFolderPath"]; set => this["RecordingOutputFolderPath"] = value; }

        [UserScopedSetting, DefaultSettingValue("Recording")]
        public string RecordingFileBaseName { get => (string)this["RecordingFileBaseName"]; set => this["RecordingFileBaseName"] = value; }

        [UserScopedSetting, DefaultSettingValue("1")]
        public int RecordingOutputStreamEvery { get => (int)this["RecordingOutputStreamEvery"]; set => this["RecordingOutputStreamEvery"] = value; }

        [UserScopedSetting, DefaultSettingValue("1000")]
        public int RecordingFolderMaxSize { get => (int)this["RecordingFolderMaxSize"]; set => this["RecordingFolderMaxSize"] = value; }

        [UserScopedSetting, DefaultSettingValue("10")]
        public int RecordingFileMaxSize { get => (int)this["RecordingFileMaxSize"]; set => this["RecordingFileMaxSize"] = value; }

        [UserScopedSetting, DefaultSettingValue("Configuration")]
        public string ConfigurationFileBaseName { get => (string)this["ConfigurationFileBaseName"]; set => this["ConfigurationFileBaseName"] = value; }

        [UserScopedSetting, DefaultSettingValue("Configurations")]
        public string ConfigurationFileFolder { get => (string)this["ConfigurationFileFolder"]; set => this["ConfigurationFileFolder"] = value; }

        [UserScopedSetting, DefaultSettingValue("MeterLogs")]
        public string MeterLogsPath { get => (string)this["MeterLogsPath"]; set => this["MeterLogsPath"] = value; }

        [UserScopedSetting, DefaultSettingValue("0")]
        public double ExternalLimitLow { get => (double)this["ExternalLimitLow"]; set => this["ExternalLimitLow"] = value; }

        [UserScopedSetting, DefaultSettingValue("#FFFF0000")]
        public Color ExternalLimitLowColor { get => (Color)this["ExternalLimitLowColor"]; set => this["ExternalLimitLowColor"] = value; }

        [UserScopedSetting, DefaultSettingValue("100")]
        public double ExternalLimitHigh { get => (double)this["ExternalLimitHigh"]; set => this["ExternalLimitHigh"] = value; }

        [UserScopedSetting, DefaultSettingValue("#FFFF0000")]
        public Color ExternalLimitHighColor { get => (Color)this["ExternalLimitHighColor"]; set => this["ExternalLimitHighColor"] = value; }

        [UserScopedSetting, DefaultSettingValue("10")]
        public double InternalLimitLow { get => (double)this["InternalLimitLow"]; set => this["InternalLimitLow"] = value; }

        [UserScopedSetting, DefaultSettingValue("#FFFFA500")]
        public Color InternalLimitLowColor { get => (Color)this["InternalLimitLowColor"]; set => this["InternalLimitLowColor"] = value; }

        [UserScopedSetting, DefaultSettingValue("90")]
        public double InternalLimitHigh { get => (double)this["InternalLimitHigh"]; set => this["InternalLimitHigh"] = value; }

        [UserScopedSetting, DefaultSettingValue("#FFFFA500")]
        public Color InternalLimitHighColor { get => (Color)this["InternalLimitHighColor"]; set => this["InternalLimitHighColor"] = value; }
    }
}
