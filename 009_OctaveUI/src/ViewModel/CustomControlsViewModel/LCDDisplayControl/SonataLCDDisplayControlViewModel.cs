/*
 * Holds the digit text and per-digit visibility flags that a bound LCD view reads for a nine-digit
 * whole plus three-digit fraction volume readout and a four-digit flow readout, along with
 * indicator entries kept in the inherited Fields list. The constructor allocates the arrays, adds
 * one field per SonataLCDFieldType name, then passes the current meter from the service manager to
 * UpdateData. UpdateData sets the unit indicators from the meter's display unit and the holiday
 * indicator from its holiday mode, and turns the direction and NFC indicators on. It then places
 * the flow and volume decimal points from the unit and the precision, and fills every digit with
 * 8. The arrays are changed in place, so each routine raises change notification for them itself.
 */
using GalaSoft.MvvmLight.Command;
using Octave.UI.CustomControls.UserControls.LCDUserControls;
using Octave.UI.IOC;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.WaterMeter.MeterLogic.Converters;
using Octave.WaterMeter.MeterLogic.DataObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace Octave.UI.ViewModel.CustomControlsViewModel.LCDDisplayControl
{
    /// <summary>
    /// Sonata LCD Display View Model Class
    /// Handles the Meter Acc Volume/Flow Digits and Update it,
    /// Also Handles the Unit, Holiday, Flow Direction and NFC Indicators
    /// </summary>
    public sealed class SonataLCDDisplayControlViewModel : LCDDisplayControlViewModelBase
    {
        #region Consts
        /// <summary>
        /// These lengths drive the loops, while InitializeViewModel allocates with the literals 9,
        /// 3 and 4, so both must change together or the loops run past the arrays.
        /// </summary>
        const int AccWholePartLength = 9;
        const int AccFractionLength = 3;
        const int FlowNumberLength = 4;

        #endregion 
        #region Private Fields

        /// <summary>
        /// Each whole-part array holds one slot per digit, with index 0 the leftmost, most
        /// significant digit, matching the order of the padded string in SetAccumulationWholePart.
        /// </summary>
        private bool[] m_accWholePartLineVisible;
        private bool[] m_accFractionLineVisible;
        private bool[] m_accWholePartNumberVisible;
        private string[] m_accWholePartNumber;
        private bool[] m_accWholePartPointVisible;
        private bool[] m_accWholePartCommaVisible;
        /// <summary>
        /// Fraction arrays hold three slots, with index 0 the digit right after the decimal point.
        /// </summary>
        private bool[] m_accFractionNumberVisible;
        private string[] m_accFractionNumber;

        /// <summary>
        /// Flow arrays hold four slots, and FlowDotVisible marks which digit carries the decimal
        /// point.
        /// </summary>
        private bool[] m_flowNumberVisible;
        private string[] m_flowNumber;
        private bool[] m_flowDotVisible;


        #endregion

        #region Publics

        public bool[] AccWholePartLineVisible
        {
            get { return m_accWholePartLineVisible; }
            set
            {
                // The setter only fires when a whole new array is assigned; element writes
                // elsewhere go through explicit RaisePropertyChanged calls instead.
                m_accWholePartLineVisible = value;
                RaisePropertyChanged(() => AccWholePartLineVisible);
            }
        }
        public bool[] AccWholePartNumberVisible
        {
            get { return m_accWholePartNumberVisible; }
            set
            {
                m_accWholePartNumberVisible = value;
                RaisePropertyChanged(() => AccWholePartNumberVisible);
            }
        }

        public bool[] AccWholePartPointVisible
        {
            get { return m_accWholePartPointVisible; }
            set
            {
                m_accWholePartPointVisible = value;
                RaisePropertyChanged(() => AccWholePartPointVisible);
            }
        }

        public bool[] AccWholePartCommaVisible
        {
            get { return m_accWholePartCommaVisible; }
            set
            {
                m_accWholePartCommaVisible = value;
                RaisePropertyChanged(() => AccWholePartCommaVisible);
            }
        }

        /// <summary>
        /// Whole Part Number
        /// </summary>
        public string[] AccWholePartNumber
        {
            get { return m_accWholePartNumber; }
            set
            {
                m_accWholePartNumber = value;
                RaisePropertyChanged(() => AccWholePartNumber);
            }
        }

        /// <summary>
        /// Fraction Part Line Visible
        /// </summary>
        public bool[] AccFractionLineVisible
        {
            get { return m_accFractionLineVisible; }
            set
            {
                m_accFractionLineVisible = value;
                RaisePropertyChanged(() => AccFractionLineVisible);
            }
        }
        public bool[] AccFractionNumberVisible
        {
            get { return m_accFractionNumberVisible; }
            set
            {
                m_accFractionNumberVisible = value;
                RaisePropertyChanged(() => AccFractionNumberVisible);
            }
        }
        /// <summary>
        /// Fraction Part Number
        /// </summary>
        public string[] AccFractionNumber
        {
            get { return m_accFractionNumber; }
            set
            {
                m_accFractionNumber = value;
                RaisePropertyChanged(() => AccFractionNumber);
            }
        }
        /// <summary>
        /// Flow Number Part Visible
        /// </summary>
        public bool[] FlowNumberVisible
        {
            get { return m_flowNumberVisible; }
            set
            {
                m_flowNumberVisible = value;
                RaisePropertyChanged(() => FlowNumberVisible);
            }
        }
        /// <summary>
        /// The Dot Icon Visibility in Flow
        /// </summary>
        public bool[] FlowDotVisible
        {
            get { return m_flowDotVisible; }
            set
            {
                m_flowDotVisible = value;
                RaisePropertyChanged(() => FlowDotVisible);
            }
        }
        /// <summary>
        /// FlowRate Number List
        /// </summary>
        public string[] FlowNumber
        {
            get { return m_flowNumber; }
            set
            {
                m_flowNumber = value;
                RaisePropertyChanged(() => FlowNumber);
            }
        }

        #endregion

        #region C'Tor
        /// <summary>
        /// C'Tor , Initialize All Needed Data
        /// </summary>
        public SonataLCDDisplayControlViewModel()
        {
            // The arrays must exist before UpdateData runs, or the first element write throws a
            // NullReferenceException.
            InitializeViewModel();
            //Set All Fields in Sonata Display Length
            for (int i = 0; i < Enum.GetNames(typeof(SonataLCDFieldType)).Length; i++)
                Fields.Add(new LCDField());


             // Fields is indexed by casting SonataLCDFieldType values to int, so every value of
             // that enum must be lower than the number of names added by the loop above.
             UpdateData(IOCContainer.Get<OctaveService.MeterServiceManager>().GetCurrentWaterMeter());
        }

        #endregion


        #region Overrides


        /// <summary>
        /// Water Meter LCD Update Msg
        /// </summary>
        /// <param name="pMessage"></param>
        public override void WaterMeterLCDUpdateMessage(WaterMeterLCDUpdateMessage pMessage)
        {
            bool activeState = pMessage.Active;
        }
        #endregion
        #region Privates

        /// <summary>
        /// Init View Model
        /// </summary>
        private void InitializeViewModel()
        {
            // These sizes must equal AccWholePartLength, AccFractionLength and FlowNumberLength,
            // which the update loops use as bounds.
            AccWholePartLineVisible = new bool[9];
            AccWholePartNumberVisible = new bool[9];
            AccWholePartPointVisible = new bool[9];
            AccWholePartCommaVisible = new bool[9];

            AccWholePartNumber = new string[9];
            AccFractionLineVisible = new bool[3];
            AccFractionNumberVisible = new bool[3];
            AccFractionNumber = new string[3];

            FlowNumberVisible = new bool[4];
            FlowDotVisible = new bool[4];
            FlowNumber = new string[4];

        }

        protected override void UpdateData(Octave.WaterMeter.MeterLogic.IWaterMeter pMeter)
        {

            // Each step writes its own fields or arrays, and none reads what another wrote.
            // UpdateVolume hides and rebuilds all volume flags itself, so calling UpdateData again
            // recomputes the readout from scratch.
            UpdateDisplayUnits(pMeter.DisplayProperties.Units);
            UpdateShabbat(pMeter.Holiday);
            UpdateFlowDirection();
            UpdateNFC();
            UpdateFlow(pMeter.DisplayProperties.Units);
            UpdateVolume(pMeter.DisplayProperties.Precision);
        }


        //Update DisplayUnits
        private void UpdateDisplayUnits(DisplayUnit unit)
        {
            //Set All Relevant Fields To Invisible
            Fields[(int)SonataLCDFieldType.VolLiterUnit].Visible = false;
            // Clearing all eight unit fields first leaves only the pair chosen below lit. A unit
            // that no case matches leaves all eight hidden.
            Fields[(int)SonataLCDFieldType.VolGalUnit].Visible = false;
            Fields[(int)SonataLCDFieldType.VolFeetCubeUnit].Visible = false;
            Fields[(int)SonataLCDFieldType.VolMeterCubeUnit].Visible = false;
            Fields[(int)SonataLCDFieldType.FlowLiterHourUnit].Visible = false;
            Fields[(int)SonataLCDFieldType.FlowMeter3HourUnit].Visible = false;
            Fields[(int)SonataLCDFieldType.FlowGpmUnit].Visible = false;
            Fields[(int)SonataLCDFieldType.FLOW_CFT].Visible = false;

            // Each case lights exactly one volume field and one flow field. For example,
            // FlowRateM3HVolumem3 lights VolMeterCubeUnit and FlowMeter3HourUnit.
            switch (unit)
            {
                case DisplayUnit.FlowRateLtHVolumeL:
                    Fields[(int)SonataLCDFieldType.VolLiterUnit].Visible = true;
                    Fields[(int)SonataLCDFieldType.FlowLiterHourUnit].Visible = true;
                    break;
                case DisplayUnit.FlowRateLtSVolumeL:
                    Fields[(int)SonataLCDFieldType.VolLiterUnit].Visible = true;
                    Fields[(int)SonataLCDFieldType.FlowMeter3HourUnit].Visible = true;
                    break;
                case DisplayUnit.FlowRateGPMVolumeFT3:
                    Fields[(int)SonataLCDFieldType.VolFeetCubeUnit].Visible = true;
                    Fields[(int)SonataLCDFieldType.FLOW_CFT].Visible = true;
                    break;
                case DisplayUnit.FlowRateGPMVolumeGal:
                    Fields[(int)SonataLCDFieldType.VolGalUnit].Visible = true;
                    Fields[(int)SonataLCDFieldType.FLOW_CFT].Visible = true;
                    break;
                case DisplayUnit.FlowRateLtHVolumem3:
                    Fields[(int)SonataLCDFieldType.VolLiterUnit].Visible = true;
                    Fields[(int)SonataLCDFieldType.FlowGpmUnit].Visible = true;
                    break;
                case DisplayUnit.FlowRateLtMVolumem3:
                    Fields[(int)SonataLCDFieldType.VolMeterCubeUnit].Visible = true;
                    Fields[(int)SonataLCDFieldType.FlowGpmUnit].Visible = true;
                    break;
                case DisplayUnit.FlowRateM3HVolumem3:
                    Fields[(int)SonataLCDFieldType.VolMeterCubeUnit].Visible = true;
                    Fields[(int)SonataLCDFieldType.FlowMeter3HourUnit].Visible = true;
                    break;
            }
        }

        //Update Shabbat
        private void UpdateShabbat(Holiday hol)
        {
            // Any holiday mode other than Off shows the indicator.
            Fields[(int)SonataLCDFieldType.Shabbat].Visible = (hol.Mode != HolidayMode.Off);
        }

        //Update Flow Direction
        private void UpdateFlowDirection()
        {
            // All three direction fields are set visible whatever the meter state, and no other
            // code here changes them.
            Fields[(int)SonataLCDFieldType.DirectionUpArrow].Visible = true;
            Fields[(int)SonataLCDFieldType.DirectionDownArrow].Visible = true;
            Fields[(int)SonataLCDFieldType.DirectionArrow].Visible = true;
        }

        //Update NFC
        private void UpdateNFC()
        {
            // Set visible unconditionally, independent of the meter passed to UpdateData.
            Fields[(int)SonataLCDFieldType.NFC].Visible = true;
        }

        //Update Flow
        private void UpdateFlow(DisplayUnit unit)
        {
            //Make Default Digit
            for (int i = 0; i < FlowNumberLength; i++)
            {
                // Every flow digit is reset to a visible 8 with no dot, so only the single dot set
                // below remains lit after each call.
                FlowNumberVisible[i] = true;
                FlowDotVisible[i] = false;
                FlowNumber[i] = "8";
            }

            // The display unit is first reduced to a flow unit, which alone selects the dot
            // position.
            FlowUnit UnitF = UnitsConverter.FlowRateUnitsFromDisplayUnits(unit);
            int dotIndex = 0;
            // For example, GalMin gives dotIndex 1, so the four digits show as 8.888. LiterHour,
            // M3H and any unlisted unit give dotIndex 2, shown as 88.88.
            switch (UnitF)
            {
                case FlowUnit.LiterHour:
                case FlowUnit.LiterMin:
                    dotIndex = 2;
                    break;

                case FlowUnit.GalMin:
                case FlowUnit.BarrelMin:
                    dotIndex = 1;
                    break;

                case FlowUnit.M3H:
                default:
                    dotIndex = 2;
                    break;

            }
            FlowDotVisible[dotIndex] = true;

            // The array references are unchanged, so these explicit notifications are what tell
            // bindings the elements were rewritten.
            RaisePropertyChanged(() => FlowNumberVisible);
            RaisePropertyChanged(() => FlowDotVisible);
            RaisePropertyChanged(() => FlowNumber);
        }

        //Update Volume
        private void UpdateVolume(byte precision)
        {
            // Hiding every whole-part and fraction flag first clears the previous point and
            // fraction state. This ensures only flags set below are visible.
            AccumulationWholePartVisible(false);
            AccumulationFractionVisible(false);

            // All nine whole digits are shown whatever the precision. Comma and line flags stay
            // hidden from the reset above.
            for (int i = 0; i < AccWholePartLength; i++)
            {
                AccWholePartNumberVisible[i] = true;
            }


            // Precision 0 leaves no point and no fraction digits. Any nonzero value shows at least
            // the first fraction digit, with the point on the last whole digit unless a case moves
            // it.
            if (precision > 0)
            {
                int dotIndex = 8;
                AccFractionNumberVisible[0] = true;
                // Precision 1 to 3 shows that many fraction digits. Precision 4 and 5 show all
                // three and move the point one or two digits left, to index 7 or 6. For example,
                // precision 5 shows all three fraction digits with the point after whole index 6.
                // Values above 5 match no case, keeping index 8 and one fraction digit.
                switch (precision)
                {
                    case 1:
                        break;
                    case 2:
                        AccFractionNumberVisible[1] = true;
                        break;
                    case 3:
                        AccFractionNumberVisible[1] = true;
                        AccFractionNumberVisible[2] = true;
                        break;
                    case 4:
                        dotIndex = 7;
                        AccFractionNumberVisible[1] = true;
                        AccFractionNumberVisible[2] = true;
                        break;
                    case 5:
                        dotIndex = 6;
                        AccFractionNumberVisible[1] = true;
                        AccFractionNumberVisible[2] = true;
                        break;
                }

                // Only one point flag is set per call; the others stay false from the reset.
                AccWholePartPointVisible[dotIndex] = true;

            }

            // Every whole and fraction digit is filled with 8 regardless of the meter's reading.
            SetAccumulationWholePart(888888888);
            SetAccumulationFraction(888);
        }

        //Parse AccuMulation
        private void ParseAccumulation(double pAccumulation)
        {
            // The cast truncates toward zero. For example, 1234.5678 gives WholePart 1234, and
            // (0.5678 × 1000) truncates to 567. Positive input keeps FractionPart between 0 and
            // 999, which fits the three fraction digits.
            int WholePart = (int)pAccumulation;
            int FractionPart = (int)((pAccumulation - WholePart) * 1000);

            SetAccumulationWholePart(WholePart);
            SetAccumulationFraction(FractionPart);
        }

        //Set AccuMulation Whole Part Visible
        private void AccumulationWholePartVisible(bool visible)
        {
            for (int i = 0; i < AccWholePartLength; i++)
            {
                AccWholePartNumberVisible[i] = visible;
                AccWholePartPointVisible[i] = visible;
                AccWholePartCommaVisible[i] = visible;
                AccWholePartLineVisible[i] = visible;
            }
            // These notifications are needed because the loop wrote into the existing arrays
            // without going through the setters.
            RaisePropertyChanged(() => AccWholePartPointVisible);
            RaisePropertyChanged(() => AccWholePartLineVisible);
            RaisePropertyChanged(() => AccWholePartCommaVisible);
            RaisePropertyChanged(() => AccWholePartCommaVisible);   
            RaisePropertyChanged(() => AccWholePartNumberVisible);
        }

        //Set AccuMulation Whole Part Text
        private void SetAccumulationWholePart(int value)
        {
            // The D9 format left-pads with zeros to nine characters. For example, 1234 becomes
            // "000001234", putting 1 at index 5 and 4 at index 8. Only the first nine characters
            // are copied, so a longer string loses its trailing characters.
            char[] digits  = value.ToString("D9").ToCharArray();
            for (int i = 0; i < 9; i++)
            {
                // The invariant culture keeps each digit's text independent of the current UI
                // culture.
                AccWholePartNumber[i] = digits[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            RaisePropertyChanged(() => AccWholePartNumber);
        }

        //Set AccuMulation Fraction Part Visible
        private void AccumulationFractionVisible(bool visible)
        {
            for (int i = 0; i < AccFractionLength; i++)
            {
                // Both the digit and line flags of each fraction position are set to the same
                // value.
                AccFractionNumberVisible[i] = visible;
                AccFractionLineVisible[i] = visible;
            }

            RaisePropertyChanged(() => AccFractionNumberVisible);
            RaisePropertyChanged(() => AccFractionLineVisible);
        }

        //Set AccuMulation Fraction Part Text
        private void SetAccumulationFraction(int value)
        {
            // D3 pads to three characters. For example, 7 becomes "007", so the first two fraction
            // digits read 0 and the last reads 7.
            char[] digits = value.ToString("D3").ToCharArray();
            for (int i = 0; i < 3; i++)
            {
                AccFractionNumber[i] = digits[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            RaisePropertyChanged(() => AccFractionNumber);
        }

        #endregion


    }
}
