/*
 * Turns the current water meter's configuration into what an LCD view binds to: per-digit
 * visibility flags, per-digit strings, and LCDField entries reached through the Fields list by
 * index. The constructor sizes every array, creates one LCDField per OctaveLCDFieldType name, then
 * calls UpdateData. UpdateData runs the update methods in a fixed order, and the last of them, the
 * accumulated-volume bar line, reads field visibility set by the earlier ones. Volume, flow and
 * temperature digits are filled with fixed patterns of 8s rather than meter readings. In Alternate
 * display mode each OnBlink call steps the Forward/Back indicator toggle and recomputes the bar
 * line from the meter fetched again from the IOC container.
 */
#region Using Directives

using System;
using System.Globalization;
using Octave.UI.CustomControls.UserControls.LCDUserControls;
using Octave.UI.Enums;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.OctaveService;
using Octave.WaterMeter.MeterLogic;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.WaterMeter.MeterLogic.DataObjects;

#endregion

namespace Octave.UI.ViewModel.CustomControlsViewModel.LCDDisplayControl
{
    /// <summary>
    ///     LCD control view model.
    /// </summary>
    public sealed class OctaveLCDDisplayControlViewModel : LCDDisplayControlViewModelBase
    {
        #region Const members

        /// <summary>
        /// Must match the "D9" format in SetAccumulationWholePart, which splits the padded string
        /// into exactly this many characters; changing one without the other misaligns or overruns
        /// the digit arrays.
        /// </summary>
        private const int AccWholePartLength = 9;
        /// <summary>
        /// Must match the "D3" format in SetAccumulationFraction for the same reason as the
        /// whole-part length.
        /// </summary>
        private const int AccFractionLength = 3;

        /// <summary>
        /// Equals the whole-part length plus the fraction length (9 + 3), so the bar line has one
        /// position per accumulated-volume digit; UpdateAccVolumeBarLine computes its starting
        /// position from this value.
        /// </summary>
        private const int AccBarLineLength = 12;
        /// <summary>
        /// SetPulse1Resolution and SetPulse2Resolution loop to a literal 5 rather than this
        /// constant, so the two have to stay equal.
        /// </summary>
        private const int PulseNumberLength = 5;
        private const int FlowNumberLength = 5;
        /// <summary>
        /// TemperatureVisible loops to a literal 3, and SetTemperatureValue treats index 0 as the
        /// hundreds position and indices 1 and 2 as the remaining digits.
        /// </summary>
        private const int TemperatureLength = 3;

        #endregion

        #region Private members

        /// <summary>
        /// Reload value for the Alternate-mode countdown, set in UpdateData to AlternateModeTimer
        /// minus one.
        /// </summary>
        private int m_dispalyAlternate;
        /// <summary>
        /// Blinks left before Forward switches to Back. AlternateDisplayMode decrements it, and it
        /// is reset from m_dispalyAlternate on each switch to Back.
        /// </summary>
        private int m_dispalyAlternateTick;

        private bool[] m_accBarLineVisible;

        private bool[] m_accWholePartNumberVisible;
        private bool[] m_accWholePartPointVisible;
        private bool[] m_accWholePartCommaVisible;
        private string[] m_accWholePartNumber;

        private bool[] m_accFractionNumberVisible;
        private string[] m_accFractionNumber;

        private bool[] m_pulse1NumberVisible;
        private bool m_pulse1DotVisible;
        private string[] m_pulse1Number;

        private bool[] m_pulse2NumberVisible;
        private bool m_pulse2DotVisible;
        private string[] m_pulse2Number;

        private bool[] m_flowNumberVisible;
        private bool[] m_flowDotVisible;
        private string[] m_flowNumber;

        private bool[] m_temperatureValueVisible;
        private string[] m_temperature;
        private bool m_temperatureError;

        #endregion

        #region Public properties

        /// <summary>
        /// Each array property raises a change only when the whole array is replaced. The private
        /// helpers below write elements in place and then call RaisePropertyChanged themselves, so
        /// any new element write needs its own explicit raise or the view will not refresh.
        /// </summary>
        public bool[] AccBarLineVisible
        {
            get => m_accBarLineVisible;
            set
            {
                m_accBarLineVisible = value;
                RaisePropertyChanged(() => AccBarLineVisible);
            }
        }

        public bool[] AccWholePartNumberVisible
        {
            get => m_accWholePartNumberVisible;
            set
            {
                m_accWholePartNumberVisible = value;
                RaisePropertyChanged(() => AccWholePartNumberVisible);
            }
        }

        public bool[] AccWholePartPointVisible
        {
            get => m_accWholePartPointVisible;
            set
            {
                m_accWholePartPointVisible = value;
                RaisePropertyChanged(() => AccWholePartPointVisible);
            }
        }

        public bool[] AccWholePartCommaVisible
        {
            get => m_accWholePartCommaVisible;
            set
            {
                m_accWholePartCommaVisible = value;
                RaisePropertyChanged(() => AccWholePartCommaVisible);
            }
        }

        public string[] AccWholePartNumber
        {
            get => m_accWholePartNumber;
            set
            {
                m_accWholePartNumber = value;
                RaisePropertyChanged(() => AccWholePartNumber);
            }
        }

        public bool[] AccFractionNumberVisible
        {
            get => m_accFractionNumberVisible;
            set
            {
                m_accFractionNumberVisible = value;
                RaisePropertyChanged(() => AccFractionNumberVisible);
            }
        }

        public string[] AccFractionNumber
        {
            get => m_accFractionNumber;
            set
            {
                m_accFractionNumber = value;
                RaisePropertyChanged(() => AccFractionNumber);
            }
        }

        public bool[] Pulse1NumberVisible
        {
            get => m_pulse1NumberVisible;
            set
            {
                m_pulse1NumberVisible = value;
                RaisePropertyChanged(() => Pulse1NumberVisible);
            }
        }

        /// <summary>
        /// Unlike the digit arrays, the dot flags are plain bools, so assigning them through the
        /// property raises the change by itself.
        /// </summary>
        public bool Pulse1DotVisible
        {
            get => m_pulse1DotVisible;
            set
            {
                m_pulse1DotVisible = value;
                RaisePropertyChanged(() => Pulse1DotVisible);
            }
        }

        public string[] Pulse1Number
        {
            get => m_pulse1Number;
            set
            {
                m_pulse1Number = value;
                RaisePropertyChanged(() => Pulse1Number);
            }
        }

        public bool[] Pulse2NumberVisible
        {
            get => m_pulse2NumberVisible;
            set
            {
                m_pulse2NumberVisible = value;
                RaisePropertyChanged(() => Pulse2NumberVisible);
            }
        }

        public bool Pulse2DotVisible
        {
            get => m_pulse2DotVisible;
            set
            {
                m_pulse2DotVisible = value;
                RaisePropertyChanged(() => Pulse2DotVisible);
            }
        }

        public string[] Pulse2Number
        {
            get => m_pulse2Number;
            set
            {
                m_pulse2Number = value;
                RaisePropertyChanged(() => Pulse2Number);
            }
        }

        public bool[] FlowNumberVisible
        {
            get => m_flowNumberVisible;
            set
            {
                m_flowNumberVisible = value;
                RaisePropertyChanged(() => FlowNumberVisible);
            }
        }

        public bool[] FlowDotVisible
        {
            get => m_flowDotVisible;
            set
            {
                m_flowDotVisible = value;
                RaisePropertyChanged(() => FlowDotVisible);
            }
        }

        public string[] FlowNumber
        {
            get => m_flowNumber;
            set
            {
                m_flowNumber = value;
                RaisePropertyChanged(() => FlowNumber);
            }
        }

        public bool[] TemperatureValueVisible
        {
            get => m_temperatureValueVisible;
            set
            {
                m_temperatureValueVisible = value;
                RaisePropertyChanged(() => TemperatureValueVisible);
            }
        }

        public string[] Temperature
        {
            get => m_temperature;
            set
            {
                m_temperature = value;
                RaisePropertyChanged(() => Temperature);
            }
        }

        public bool TemperatureError
        {
            get => m_temperatureError;
            set
            {
                m_temperatureError = value;
                RaisePropertyChanged(() => TemperatureError);
            }
        }

        #endregion

        /// <summary>
        /// Sizes all digit arrays before anything else, because UpdateData and its helpers index
        /// into them without checking for null.
        /// </summary>
        public OctaveLCDDisplayControlViewModel()
        {
            InitializeViewModel();

            // Fields gets one entry per enum name, and later code indexes it with (int) casts of
            // OctaveLCDFieldType members, so those members must keep values from zero up to the
            // count minus one.
            for (int i = 0; i < Enum.GetNames(typeof(OctaveLCDFieldType)).Length; i++)
            {
                Fields.Add(new LCDField());
            }
            // Only Connection is made visible up front. All other fields start hidden until UpdateData
            // sets them.
            Fields[(int) OctaveLCDFieldType.Connection].Visible = true;
            // Populates the display at construction from whatever meter the MeterServiceManager
            // currently reports.
            UpdateData(IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter());
        }

        /// <summary>
        /// Reads pMessage.Active and discards it, so this message changes no display state.
        /// </summary>
        public override void WaterMeterLCDUpdateMessage(WaterMeterLCDUpdateMessage pMessage)
        {
            _ = pMessage.Active;
        }

        #region Private methods

        /// <summary>
        /// Creates fresh, all-false or all-null arrays, with each assignment going through its
        /// setter and so raising a change per property.
        /// </summary>
        private void InitializeViewModel()
        {
            AccBarLineVisible = new bool[AccBarLineLength];

            AccWholePartNumberVisible = new bool[AccWholePartLength];
            AccWholePartPointVisible = new bool[AccWholePartLength];
            AccWholePartCommaVisible = new bool[AccWholePartLength];
            AccWholePartNumber = new string[AccWholePartLength];
            AccFractionNumberVisible = new bool[AccFractionLength];
            AccFractionNumber = new string[AccFractionLength];

            Pulse1NumberVisible = new bool[PulseNumberLength];
            Pulse1Number = new string[PulseNumberLength];
            Pulse2NumberVisible = new bool[PulseNumberLength];
            Pulse2Number = new string[PulseNumberLength];

            FlowNumberVisible = new bool[FlowNumberLength];
            FlowDotVisible = new bool[FlowNumberLength];
            FlowNumber = new string[FlowNumberLength];

            TemperatureValueVisible = new bool[TemperatureLength];
            Temperature = new string[TemperatureLength];
        }

        /// <summary>
        /// Sets the two pulse-resolution readouts. A null pPulseParameters leaves both readouts as
        /// they were. Any output type other than Pulse hides both. In Pulse mode, each readout
        /// whose mode is None is hidden and each other readout is filled.
        /// </summary>
        private void ParsePulseParameters(PulseParameters pPulseParameters, DisplayUnit dispUnits,
            OutputType commMode)
        {
            if (pPulseParameters != null)
            {
                if (commMode == OutputType.Pulse)
                {
                    // Computed once and shared by both readouts. When false, both show the fixed
                    // "6" instead of their translated resolution.
                    bool validPulsValue = CheckPulseValidValue(dispUnits, pPulseParameters.Units);

                    if (pPulseParameters.FirstPulseMode != PulseOneMode.None)
                    {
                        SetPulse1Resolution(pPulseParameters.FirstPulseResolution, validPulsValue);
                    }
                    else
                    {
                        PulseResolution1Visible(false);
                    }
                    if (pPulseParameters.SecondPulseMode != PulseTwoMode.None)
                    {
                        SetPulse2Resolution(pPulseParameters.SecondPulseResolution, validPulsValue);
                    }
                    else
                    {
                        PulseResolution2Visible(false);
                    }
                }
                else
                {
                    // Both pulse readouts are hidden for every non-pulse output type, even when
                    // pulse modes are configured.
                    PulseResolution1Visible(false);
                    PulseResolution2Visible(false);
                }
            }
        }

        /// <summary>
        /// Sets every digit, point and comma flag of the nine whole-part positions together.
        /// UpdateVolume uses it to clear all decimal points before lighting the single one it
        /// wants.
        /// </summary>
        private void AccumulationWholePartVisible(bool visible)
        {
            for (int i = 0; i < AccWholePartLength; i++)
            {
                AccWholePartNumberVisible[i] = visible;
                AccWholePartPointVisible[i] = visible;
                AccWholePartCommaVisible[i] = visible;
            }
            RaisePropertyChanged(() => AccWholePartPointVisible);
            RaisePropertyChanged(() => AccWholePartCommaVisible);
            RaisePropertyChanged(() => AccWholePartCommaVisible);
            RaisePropertyChanged(() => AccWholePartNumberVisible);
        }

        /// <summary>
        /// Left-pads value with zeros to nine characters and stores one character per position,
        /// e.g. 42 becomes "000000042", with AccWholePartNumber[8] = "2". A value of more than nine
        /// digits keeps only its first nine characters.
        /// </summary>
        private void SetAccumulationWholePart(int value)
        {
            char[] valueArr = value.ToString("D9").ToCharArray();
            for (int i = 0; i < AccWholePartLength; i++)
            {
                AccWholePartNumber[i] = valueArr[i].ToString(CultureInfo.InvariantCulture);
            }
            RaisePropertyChanged(() => AccWholePartNumber);
        }

        private void AccumulationFractionVisible(bool visible)
        {
            for (int i = 0; i < AccFractionLength; i++)
            {
                AccFractionNumberVisible[i] = visible;
            }
            RaisePropertyChanged(() => AccFractionNumberVisible);
        }

        /// <summary>
        /// Same padding scheme with three characters, e.g. 5 becomes "005", so AccFractionNumber[2]
        /// = "5".
        /// </summary>
        private void SetAccumulationFraction(int value)
        {
            char[] valueArr = value.ToString("D3").ToCharArray();
            for (int i = 0; i < AccFractionLength; i++)
            {
                AccFractionNumber[i] = valueArr[i].ToString(CultureInfo.InvariantCulture);
            }
            RaisePropertyChanged(() => AccFractionNumber);
        }

        /// <summary>
        /// Hides or shows all five pulse-1 digits and the dot together. The dot goes through its
        /// property and raises its own change, while the digit array is raised explicitly.
        /// </summary>
        private void PulseResolution1Visible(bool visible)
        {
            for (int i = 0; i < PulseNumberLength; i++)
            {
                Pulse1NumberVisible[i] = visible;
            }
            Pulse1DotVisible = visible;
            RaisePropertyChanged(() => Pulse1NumberVisible);
        }

        private void PulseResolution2Visible(bool visible)
        {
            for (int i = 0; i < PulseNumberLength; i++)
            {
                Pulse2NumberVisible[i] = visible;
            }
            Pulse2DotVisible = visible;
            RaisePropertyChanged(() => Pulse2NumberVisible);
        }

        /// <summary>
        /// Lays the translated resolution string out left to right with the decimal point removed.
        /// For a string such as "0.01", the point is at index 1, the dot is shown, temp becomes
        /// "001", digits 0 to 2 show "0", "0", "1", and digits 3 and 4 are hidden. Characters
        /// beyond the fifth are dropped.
        /// </summary>
        private void SetPulse1Resolution(Resolution resol, bool valid)
        {
            string temp = EnumTranslator.TranslateEnum(resol);
            int point;
            // An invalid unit pairing from CheckPulseValidValue replaces the translated text, so
            // no dot is shown and only the first digit is lit.
            if (!valid)
            {
                temp = "6";
            }

            // Only the first '.' is found and removed, and the dot's position within the digits is
            // not recorded, only whether one exists.
            point = temp.IndexOf('.');
            Pulse1DotVisible = !(point == -1);

            if (Pulse1DotVisible)
            {
                temp = temp.Remove(point, 1);
            }

            // Positions past the end of the string are hidden but keep their old text, so
            // visibility, not the text, decides what the view shows.
            for (int i = 0; i < 5; i++)
            {
                if (i < temp.Length)
                {
                    Pulse1NumberVisible[i] = true;
                    Pulse1Number[i] = temp[i].ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    Pulse1NumberVisible[i] = false;
                }
            }
            RaisePropertyChanged(() => Pulse1NumberVisible);
            RaisePropertyChanged(() => Pulse1Number);
        }

        /// <summary>
        /// Mirrors SetPulse1Resolution for the second pulse output, writing the Pulse2 arrays and
        /// dot.
        /// </summary>
        private void SetPulse2Resolution(Resolution resol, bool valid)
        {
            string temp = EnumTranslator.TranslateEnum(resol);

            if (!valid)
            {
                temp = "6";
            }

            int point = temp.IndexOf('.');
            Pulse2DotVisible = !(point == -1);

            if (Pulse2DotVisible)
            {
                temp = temp.Remove(point, 1);
            }

            for (int i = 0; i < 5; i++)
            {
                if (i < temp.Length)
                {
                    Pulse2NumberVisible[i] = true;
                    Pulse2Number[i] = temp[i].ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    Pulse2NumberVisible[i] = false;
                }
            }
            RaisePropertyChanged(() => Pulse2NumberVisible);
            RaisePropertyChanged(() => Pulse2Number);
        }

        /// <summary>
        /// Returns true only for the seven listed pairs where the volume unit derived from the
        /// display units matches the pulse unit, e.g. display units that map to M3 with pulse unit
        /// M3. Any other combination returns false.
        /// </summary>
        private bool CheckPulseValidValue(DisplayUnit dispUnits, PulseUnit pulseUnits)
        {
            ModulVolumeUnit volumeUnits = UnitsConverter.VolumeUnitsFromDisplayUnits(dispUnits);

            if ((volumeUnits == ModulVolumeUnit.M3 && pulseUnits == PulseUnit.M3) ||
                (volumeUnits == ModulVolumeUnit.AcreFeet && pulseUnits == PulseUnit.AF) ||
                (volumeUnits == ModulVolumeUnit.Liters && pulseUnits == PulseUnit.L) ||
                (volumeUnits == ModulVolumeUnit.ImpGallon && pulseUnits == PulseUnit.ImpGal) ||
                (volumeUnits == ModulVolumeUnit.USGallon && pulseUnits == PulseUnit.Gal) ||
                (volumeUnits == ModulVolumeUnit.Ft3 && pulseUnits == PulseUnit.FT3) ||
                (volumeUnits == ModulVolumeUnit.AcreInch && pulseUnits == PulseUnit.AI))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hides or shows all three temperature positions, including the hundreds flag at index 0.
        /// </summary>
        private void TemperatureVisible(bool visible)
        {
            for (int i = 0; i < 3; i++)
            {
                TemperatureValueVisible[i] = visible;
            }
            RaisePropertyChanged(() => TemperatureValueVisible);
        }

        /// <summary>
        /// An invalid reading sets TemperatureError and hides the digits before the mode is even
        /// looked at. Off hides them, and Celcius and Fahrenheit both render the same number. Any
        /// other mode value throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetTemperature(TemperatureMode mode, bool valid, int temper)
        {
            TemperatureError = !valid;
            if (!valid)
            {
                TemperatureVisible(false);
            }
            else
            {
                switch (mode)
                {
                    case TemperatureMode.Off:
                        TemperatureVisible(false);
                        break;

                    case TemperatureMode.Celcius:
                        SetTemperatureValue(temper);
                        break;

                    case TemperatureMode.Fahrenheit:
                        SetTemperatureValue(temper);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("mode");
                }
            }
        }

        /// <summary>
        /// Values outside 0 to 199 return without touching any flag or text. Index 0 only marks the
        /// hundreds position through its visibility and is never given text. For 188: index 0 is
        /// visible, "188" becomes "88", and indices 1 and 2 get "8" and "8". For 7: index 0 is
        /// hidden, index 1 gets "7", and index 2 is hidden.
        /// </summary>
        private void SetTemperatureValue(int temper)
        {
            if (temper >= 0 && temper <= 199)
            {
                TemperatureValueVisible[0] = temper >= 100;

                string temp = temper.ToString(CultureInfo.InvariantCulture);

                if (TemperatureValueVisible[0])
                {
                    // Drops the leading '1' so the remaining two characters fill indices 1 and 2,
                    // since the hundreds position is already represented by the flag at index 0.
                    temp = temp.Remove(0, 1);
                }

                for (int i = 0; i < 2; i++)
                {
                    if (i < temp.Length)
                    {
                        Temperature[i + 1] = temp[i].ToString(CultureInfo.InvariantCulture);
                        TemperatureValueVisible[i + 1] = true;
                    }
                    else
                    {
                        TemperatureValueVisible[i + 1] = false;
                    }
                }
                RaisePropertyChanged(() => TemperatureValueVisible);
                RaisePropertyChanged(() => Temperature);
            }
        }

        #endregion

        /// <summary>
        /// Each call advances the Forward/Back alternation by one step. It has no effect unless one
        /// of those two indicators is blinking.
        /// </summary>
        protected override void OnBlink()
        {
            AlternateDisplayMode();
        }

        /// <summary>
        /// Resets the countdown, then runs the updates in order. UpdateDisplayMode must run before
        /// UpdateAccVolumeBarLine, which in Alternate mode reads field visibility to decide whether
        /// to draw the bar line.
        /// </summary>
        protected override void UpdateData(IWaterMeter pMeter)
        {
            // With AlternateModeTimer = 3 the countdown starts at 2, so Forward stays for three
            // blinks before Back appears. With a timer of 0 or 1 it switches on the first blink.
            m_dispalyAlternate = pMeter.DisplayProperties.AlternateModeTimer - 1;
            m_dispalyAlternateTick = m_dispalyAlternate;
            UpdateDisplayUnits(pMeter.DisplayProperties.Units);
            UpdateDisplayMode(pMeter.DisplayProperties.DisplayMode);
            UpdateCommMode(pMeter);
            UpdateTemperatureMode(pMeter.TemperatureConfig.Mode);
            UpdateShabbat(pMeter.Holiday);
            // Runs after UpdateCommMode, which already set the pulse labels, and fills the
            // matching pulse digit readouts.
            ParsePulseParameters(pMeter.PulseParameters, pMeter.DisplayProperties.Units,
                pMeter.CommunicationMode.Mode);
            UpdateAlarms();
            UpdateFlowDirection();
            UpdateFlow(pMeter.DisplayProperties.Units);
            UpdateVolume(pMeter.DisplayProperties.Precision);
            // Uses the encoder configuration only when the output type is Encoder. For other
            // output types this call just clears the bar line.
            UpdateAccVolumeBarLine(pMeter.CommunicationMode.Mode, pMeter.DisplayProperties,
                pMeter.DisplayFactor.Multiplyer, pMeter.EncoderInterface);
        }

        /// <summary>
        /// First hides indices 20 to 27 by number, then lights the unit fields for the chosen
        /// DisplayUnit through enum casts. A unit not listed in the switch leaves every unit field
        /// hidden.
        /// </summary>
        private void UpdateDisplayUnits(DisplayUnit unit)
        {
            Fields[20].Visible = false;
            Fields[21].Visible = false;
            Fields[22].Visible = false;
            Fields[23].Visible = false;
            Fields[24].Visible = false;
            Fields[25].Visible = false;
            Fields[26].Visible = false;
            Fields[27].Visible = false;

            // Several cases reuse the same mix or gallon field and differ only in the text written
            // to it, e.g. GAL/GPM versus IGAL/IGPM. Some cases, such as FlowRateGPMVolumeFT3 and
            // FlowRateLtHVolumem3, light only a volume unit and no flow unit.
            switch (unit)
            {
                case DisplayUnit.FlowRateM3HVolumem3:
                    Fields[(int) OctaveLCDFieldType.VolMeterCubeUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowMeter3HourUnit].Visible = true;
                    break;

                case DisplayUnit.FlowRateltSVolumem3:
                    Fields[(int) OctaveLCDFieldType.VolMeterCubeUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowLiterSecUnit].Visible = true;
                    break;

                case DisplayUnit.FlowRateGPMVolumeGal:
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Text = "GAL";
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Text = "GPM";
                    break;

                case DisplayUnit.FlowRateBPMVolumeBarrel:
                    Fields[(int) OctaveLCDFieldType.VolBarrelUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Text = "GPM";
                    break;

                case DisplayUnit.FlowRateGPMVolumeAF:
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Text = "AF";
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Text = "GPM";
                    break;

                case DisplayUnit.FlowRateIGPMVolumeImpGal:
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Text = "IGAL";
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Text = "IGPM";
                    break;

                case DisplayUnit.FlowRateGPMVolumeAI:
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Text = "AI";
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowGalUnit].Text = "GPM";
                    break;

                case DisplayUnit.FlowRateGPMVolumeFT3:
                    Fields[(int) OctaveLCDFieldType.VolFeetCubeUnit].Visible = true;
                    break;

                case DisplayUnit.FlowRateLtMVolumem3:
                    Fields[(int) OctaveLCDFieldType.VolMeterCubeUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.FlowLiterMinUnit].Visible = true;
                    break;

                case DisplayUnit.FlowRateLtHVolumem3:
                    Fields[(int) OctaveLCDFieldType.VolMeterCubeUnit].Visible = true;
                    break;

                case DisplayUnit.FlowRateLtHVolumeL:
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Text = "L";
                    break;

                case DisplayUnit.FlowRateLtSVolumeL:
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Visible = true;
                    Fields[(int) OctaveLCDFieldType.VolMixUnit].Text = "L";
                    Fields[(int) OctaveLCDFieldType.FlowLiterSecUnit].Visible = true;
                    break;
            }
        }

        /// <summary>
        /// Hides indices 11 to 15 by number, then shows the fields for the current output type.
        /// Encoder, Contazara, Modbus and Mbus share fields 11 and 12 and differ only in the single
        /// character written into field 12.
        /// </summary>
        private void UpdateCommMode(IWaterMeter pMeter)
        {
            Fields[11].Visible = false;
            Fields[12].Visible = false;
            Fields[13].Visible = false;
            Fields[14].Visible = false;
            Fields[15].Visible = false;

            switch (pMeter.CommunicationMode.Mode)
            {
                case OutputType.Pulse:
                    // Each pulse label is shown only when its pulse mode is not None, matching the
                    // digit readouts ParsePulseParameters fills later in UpdateData.
                    Fields[(int) OctaveLCDFieldType.PulseOneLabel].Visible =
                        pMeter.PulseParameters.FirstPulseMode != PulseOneMode.None;
                    Fields[(int) OctaveLCDFieldType.PulseTwoLabel].Visible =
                        pMeter.PulseParameters.SecondPulseMode != PulseTwoMode.None;
                    break;

                // 4–20 mA output lights only field 15.
                case OutputType.MA420:
                    Fields[15].Visible = true;

                    break;

                case OutputType.Encoder:
                    Fields[11].Visible = true;
                    Fields[12].Visible = true;
                    Fields[12].Text = "0";

                    break;

                case OutputType.Contazara:
                    Fields[11].Visible = true;
                    Fields[12].Visible = true;
                    Fields[12].Text = "3";

                    break;

                case OutputType.Modbus:
                    Fields[11].Visible = true;
                    Fields[12].Visible = true;
                    Fields[12].Text = "2";

                    break;

                case OutputType.Mbus:
                    Fields[11].Visible = true;
                    Fields[12].Visible = true;
                    Fields[12].Text = "1";

                    break;
            }
        }

        /// <summary>
        /// Shows the unit symbol for Celcius or Fahrenheit, and neither for Off or any other mode.
        /// </summary>
        private void UpdateTemperatureMode(TemperatureMode mode)
        {
            // Indices 28 and 29 are cleared by number and then set through Celcius and Farhenheit, so
            // those enum members must keep these indices.
            Fields[28].Visible = false;
            Fields[29].Visible = false;

            switch (mode)
            {
                case TemperatureMode.Celcius:
                    Fields[(int) OctaveLCDFieldType.Celcius].Visible = true;
                    break;

                case TemperatureMode.Fahrenheit:
                    Fields[(int) OctaveLCDFieldType.Farhenheit].Visible = true;
                    break;
            }

            // Fills the temperature digits with the fixed 188 pattern in every mode, including
            // Off, and leaves TemperatureError untouched.
            SetTemperatureValue(188);
        }

        /// <summary>
        /// Hides all three direction indicators first, so each mode starts from a clean state.
        /// </summary>
        private void UpdateDisplayMode(DisplayMode mode)
        {
            // Net, Forward and Back are reached through enum casts here, while other methods refer
            // to fields by number.
            Fields[(int) OctaveLCDFieldType.DisplayModeNet].Visible = false;
            Fields[(int) OctaveLCDFieldType.DisplayModeForward].Visible = false;
            Fields[(int) OctaveLCDFieldType.DisplayModeBack].Visible = false;

            switch (mode)
            {
                // Forward and both Net modes clear blinking on Forward and Back, which stops
                // AlternateDisplayMode from toggling on later blinks.
                case DisplayMode.Forward:
                    Fields[(int) OctaveLCDFieldType.DisplayModeForward].Visible = true;
                    Fields[(int) OctaveLCDFieldType.DisplayModeForward].Blinking = false;
                    Fields[(int) OctaveLCDFieldType.DisplayModeBack].Blinking = false;
                    break;

                case DisplayMode.NetUnsigned:
                case DisplayMode.NetSigned:
                    Fields[(int) OctaveLCDFieldType.DisplayModeNet].Visible = true;
                    Fields[(int) OctaveLCDFieldType.DisplayModeForward].Blinking = false;
                    Fields[(int) OctaveLCDFieldType.DisplayModeBack].Blinking = false;
                    break;

                // Alternate mode sets Forward blinking, which AlternateDisplayMode uses as the
                // signal to start counting blinks.
                case DisplayMode.Alternate:
                    Fields[(int) OctaveLCDFieldType.DisplayModeForward].Blinking = true;
                    Fields[(int) OctaveLCDFieldType.DisplayModeForward].Visible = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Turns on fields 0 and 4 to 9 unconditionally, regardless of any meter state.
        /// </summary>
        private void UpdateAlarms()
        {
            Fields[4].Visible = true;
            Fields[5].Visible = true;
            Fields[6].Visible = true;
            Fields[7].Visible = true;
            Fields[8].Visible = true;
            Fields[9].Visible = true;
            Fields[0].Visible = true;
        }

        /// <summary>
        /// The Shabbat field is shown for every holiday mode except Off.
        /// </summary>
        private void UpdateShabbat(Holiday hol)
        {
            Fields[(int) OctaveLCDFieldType.Shabbat].Visible = hol.Mode != HolidayMode.Off;
        }

        /// <summary>
        /// All three direction arrows are shown at once, with no dependence on meter state.
        /// </summary>
        private void UpdateFlowDirection()
        {
            Fields[(int) OctaveLCDFieldType.DirectionUpArrow].Visible = true;
            Fields[(int) OctaveLCDFieldType.DirectionDownArrow].Visible = true;
            Fields[(int) OctaveLCDFieldType.DirectionArrow].Visible = true;
        }

        /// <summary>
        /// A two-state toggle driven by the Blinking flags. While Forward blinks, the countdown
        /// runs down and then hands over to Back. While Back blinks, the very next call hands back
        /// to Forward. With a countdown start of 2, Forward therefore lasts three calls and Back
        /// lasts one.
        /// </summary>
        private void AlternateDisplayMode()
        {
            if (Fields[(int) OctaveLCDFieldType.DisplayModeForward].Blinking)
            {
                if (m_dispalyAlternateTick > 0)
                {
                    m_dispalyAlternateTick--;
                }
                else
                {
                    Fields[(int) OctaveLCDFieldType.DisplayModeForward].Visible = false;
                    Fields[(int) OctaveLCDFieldType.DisplayModeForward].Blinking = false;
                    Fields[(int) OctaveLCDFieldType.DisplayModeBack].Visible = true;
                    Fields[(int) OctaveLCDFieldType.DisplayModeBack].Blinking = true;
                    // The countdown is reloaded here rather than when Forward resumes, so Forward
                    // starts with the full count each time.
                    m_dispalyAlternateTick = m_dispalyAlternate;
                    // Field objects are mutated in place, so the whole Fields property is raised
                    // to refresh the view.
                    RaisePropertyChanged(() => Fields);

                    // Recomputed on each switch because in Alternate mode the bar line depends on
                    // the indicator visibility just changed.
                    UpdateAccVolumeBarLine();
                }
            }
            else if (Fields[(int) OctaveLCDFieldType.DisplayModeBack].Blinking)
            {
                // Back is left after a single blink; there is no countdown on this side.
                Fields[(int) OctaveLCDFieldType.DisplayModeBack].Blinking = false;
                Fields[(int) OctaveLCDFieldType.DisplayModeBack].Visible = false;
                Fields[(int) OctaveLCDFieldType.DisplayModeForward].Blinking = true;
                Fields[(int) OctaveLCDFieldType.DisplayModeForward].Visible = true;
                RaisePropertyChanged(() => Fields);

                UpdateAccVolumeBarLine();
            }
        }

        /// <summary>
        /// Digit 0 is always hidden and digits 1 to 4 show "8", with all dots cleared before one is
        /// lit.
        /// </summary>
        private void UpdateFlow(DisplayUnit unit)
        {
            for (int i = 0; i < FlowNumberLength; i++)
            {
                FlowNumberVisible[i] = i > 0;
                FlowDotVisible[i] = false;
                FlowNumber[i] = "8";
            }

            // M3H, ImpGalMin, GalMin and unlisted units put the dot after digit index 2. LtrsSec
            // and BarrelMin put it at index 1, e.g. litres per second lights FlowDotVisible[1].
            FlowUnit flowUnit = UnitsConverter.FlowRateUnitsFromDisplayUnits(unit);

            int point;
            switch (flowUnit)
            {
                case FlowUnit.M3H:
                case FlowUnit.ImpGalMin:
                case FlowUnit.GalMin:
                    point = 2;
                    break;

                case FlowUnit.LtrsSec:
                case FlowUnit.BarrelMin:
                    point = 1;
                    break;

                default:
                    point = 2;
                    break;
            }

            FlowDotVisible[point] = true;

            RaisePropertyChanged(() => FlowNumberVisible);
            RaisePropertyChanged(() => FlowDotVisible);
            RaisePropertyChanged(() => FlowNumber);
        }

        /// <summary>
        /// Clears all whole-part and fraction flags, shows all nine whole digits, and then picks
        /// fraction digits and one decimal point from precision. Precision 0 shows no point and no
        /// fraction. Precision 1 lights point 8 and one fraction digit. Precision 2 and 3 light
        /// point 8 with two or three fraction digits. Precision 4 and 5 light three fraction digits
        /// with the point at 7 or 6. Values above 5 fall through the switch and act like 1.
        /// </summary>
        private void UpdateVolume(byte precision)
        {
            // Clearing here also removes points and commas left from an earlier call, so only the
            // one point set below remains lit.
            AccumulationWholePartVisible(false);
            AccumulationFractionVisible(false);

            for (int i = 0; i < AccWholePartLength; i++)
            {
                AccWholePartNumberVisible[i] = true;
            }

            if (precision > 0) //0-No Fraction; 1.0 - 0X, 2.0-00; 3.0-000; 4.X-0X; 5.XX-0X
            {
                int point = 8;
                AccFractionNumberVisible[0] = true;
                switch (precision)
                {
                    case 2:
                        AccFractionNumberVisible[1] = true;
                        break;

                    case 3:
                        AccFractionNumberVisible[1] = true;
                        AccFractionNumberVisible[2] = true;
                        break;

                    case 4:
                        point = 7;
                        AccFractionNumberVisible[1] = true;
                        AccFractionNumberVisible[2] = true;
                        break;

                    case 5:
                        point = 6;
                        AccFractionNumberVisible[1] = true;
                        AccFractionNumberVisible[2] = true;
                        break;
                }
                // Only the point flag is set here; comma flags stay cleared from the
                // AccumulationWholePartVisible call above.
                AccWholePartPointVisible[point] = true;
            }

            // Fills every position with 8 regardless of the meter's actual volume.
            SetAccumulationWholePart(888888888);
            SetAccumulationFraction(888);
        }

        /// <summary>
        /// Clears the 12-position bar line, then redraws it only for an encoder whose units match
        /// the display units and whose counter type matches the display mode. In Alternate mode the
        /// match uses whichever of fields 18 and 19 is currently visible.
        /// </summary>
        private void UpdateAccVolumeBarLine(OutputType output, DisplayProperties display,
            DisplayFactorMode dispMode,
            EncoderInterface encoder)
        {
            for (int i = 0; i < AccBarLineLength; i++)
            {
                AccBarLineVisible[i] = false;
            }
            // The clear is raised on its own so the view empties the bar line even when no new one
            // is drawn below.
            RaisePropertyChanged(() => AccBarLineVisible);

            if (output == OutputType.Encoder)
            {
                if (display.Units == encoder.EncoderConfigParams.EncoderConfiguration.Units &&
                    ((display.DisplayMode == DisplayMode.Forward &&
                      encoder.EncoderConfigParams.EncoderParameters.CounterType == CounterType.Forward) ||
                     (display.DisplayMode == DisplayMode.NetUnsigned &&
                      encoder.EncoderConfigParams.EncoderParameters.CounterType == CounterType.NetUnsigned) ||
                     (display.DisplayMode == DisplayMode.NetSigned &&
                      encoder.EncoderConfigParams.EncoderParameters.CounterType == CounterType.NetSigned) ||
                     (display.DisplayMode == DisplayMode.Alternate && Fields[19].Visible &&
                      encoder.EncoderConfigParams.EncoderParameters.CounterType == CounterType.Backward) ||
                     (display.DisplayMode == DisplayMode.Alternate && Fields[18].Visible &&
                      encoder.EncoderConfigParams.EncoderParameters.CounterType == CounterType.Forward)))
                {
                    // Counts from the right-hand end: if Resolution casts to 3, barPos starts at
                    // 9.
                    int barPos = AccBarLineLength -
                                 (int) encoder.EncoderConfigParams.EncoderParameters.Resolution;

                    // An enabled display factor moves the start three positions right, e.g. 9
                    // becomes 12.
                    if (dispMode == DisplayFactorMode.Enable)
                    {
                        barPos += 3;
                    }

                    // Precision above 3 moves it left by the excess, e.g. precision 5 turns 12
                    // into 10.
                    if (display.Precision > 3)
                    {
                        barPos -= display.Precision - 3;
                    }

                    // Lights NumOfDigits positions leftwards from barPos and stops at index 0.
                    // With barPos 10 and 4 digits, indices 10, 9, 8 and 7 are lit.
                    for (int i = 0;
                        i < encoder.EncoderConfigParams.EncoderConfiguration.NumOfDigits && barPos - i >= 0;
                        i++)
                    {
                        // Positions past the right end are skipped but still count toward
                        // NumOfDigits. With barPos 13 and 4 digits, only 11 and 10 are lit.
                        if (barPos - i < AccBarLineLength)
                        {
                            AccBarLineVisible[barPos - i] = true;
                        }
                    }
                    RaisePropertyChanged(() => AccBarLineVisible);
                }
            }
        }

        /// <summary>
        /// Used from AlternateDisplayMode, which has no meter at hand, so it fetches the current
        /// meter from the IOC container again on each toggle.
        /// </summary>
        private void UpdateAccVolumeBarLine()
        {
            IWaterMeter pMeter = IOCContainer.Get<MeterServiceManager>().GetCurrentWaterMeter();

            UpdateAccVolumeBarLine(pMeter.CommunicationMode.Mode, pMeter.DisplayProperties, pMeter.DisplayFactor.Multiplyer,
                pMeter.EncoderInterface);
        }
    }
}
