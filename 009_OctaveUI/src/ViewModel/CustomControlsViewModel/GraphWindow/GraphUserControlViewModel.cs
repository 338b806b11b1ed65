using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.UI.Messages.WaterMeterMessages;
using Octave.UI.Properties;
using Octave.UI.Validation;
using Octave.UI.Validation.ViewModelValidation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace Octave.UI.ViewModel.CustomControlsViewModel.GraphWindow
{
    /// <summary>
    /// Represents the GraphUserControlView's view model.
    /// </summary>
    public class GraphUserControlViewModel : ViewModelValidationBase
    {
        #region Fields

        private double m_velocityAverageValue;
        private double m_velocityLastValue;
        private double m_downStreamLastValue;
        private double m_upStreamLastValue;
        private double m_flowRateLastValue;
        private double m_flowRateMaxValue;
        private double m_velocityMaxValue;
        private double m_streamMaxValue;
        private int m_velocityAverageMeasurementPointsCount = DefaultVelocityAverageMeasurementPointsCount;
        private double m_velocityXMaximum = GraphBufferSize;
        private double m_velocityXMinium;
        private double m_flowXMaximum = GraphBufferSize;
        private double m_flowXMinium;
        private double m_streamXMaximum = GraphBufferSize;
        private double m_streamXMinimum;
        private double m_velocityYMinimum = DefaultGraphYStart;
        private double m_streamYMinimum = DefaultGraphYStart;
        private double m_flowYMinimum = DefaultGraphYStart;
        private EventObjectType m_lastEventType;
        
        private bool m_bShowUncalibratedVelocity = true;
        private bool m_bShowTime = true;
        private bool m_bShowFlowRate = true;
        
        #endregion

        #region Constants

        /// <summary>
        /// Default number of measurement points for what the average value is calculated.
        /// </summary>
        private const int DefaultVelocityAverageMeasurementPointsCount = 15;

        /// <summary>
        /// Default x-coordinate where the graphs starts.
        /// </summary>
        private const int DefaultGraphXStart = 0;

        /// <summary>
        /// Default y-coordinate where the graphs starts.
        /// </summary>
        private const double DefaultGraphYStart = 1.0;

        /// <summary>
        /// Number of data points that can be shown at the Graph.
        /// </summary>
        private const int GraphBufferSize = 60;

        #endregion

        #region Properties

        /// <summary>
        /// <see cref="RelayCommand"/> for notifying about unloading the user control.
        /// </summary>
        public RelayCommand UserControlUnloadedCommand { get; private set; }

        /// <summary>
        /// <see cref="RelayCommand"/> for notifying about loading the user control.
        /// </summary>
        public RelayCommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// <see cref="RelayCommand"/> for removing the Uncalibrated Velocity data.
        /// </summary>
        public RelayCommand ClearUncalibratedVelocityCommand { get; private set; }

        /// <summary>
        /// <see cref="RelayCommand"/> for removing the Volume Flow data.
        /// </summary>
        public RelayCommand ClearFlowRateCommand { get; private set; }

        /// <summary>
        /// <see cref="RelayCommand"/> for removing the Up and Down Stream data.
        /// </summary>
        public RelayCommand ClearTimeCommand { get; private set; }

        /// <summary>
        /// Notifies the visibility of the window.
        /// </summary>
        public RelayCommand<bool> VisibilityChangedCommand { get; private set; }

        /// <summary>
        /// Represents the Flow Rate values of the chart.
        /// </summary>
        public ObservableCollection<GraphDataUnit> FlowDataValues { get; set; }
        /// <summary>
        /// Represents the Up Stream values of the chart.
        /// </summary>
        public ObservableCollection<GraphDataUnit> UpStreamDataValues { get; set; }
        /// <summary>
        /// Represents the Down Stream values of the chart.
        /// </summary>
        public ObservableCollection<GraphDataUnit> DownStreamDataValues { get; set; }
        /// <summary>
        /// Represents the Uncalibrated Velocity values of the chart.
        /// </summary>
        public ObservableCollection<GraphDataUnit> UncalibratedVelocityDataValues { get; set; }

        /// <summary>
        /// Represents the Average Velocity values of the chart.
        /// </summary>
        public ObservableCollection<GraphDataUnit> AverageDataValues { get; set; }
        
        /// <summary>
        /// The last Flow rate value.
        /// Defines how the value is shown at the Flow chart.
        /// </summary>
        public double FlowRateLastValue
        {
            get { return m_flowRateLastValue; }
            private set
            {
                m_flowRateLastValue = value;
                RaisePropertyChanged(() => FlowRateLastValue);
            }
        }

        /// <summary>
        /// The maximum value of the Flow chart.
        /// </summary>
        public double FlowRateMaxValue
        {
            get { return m_flowRateMaxValue; }
            set
            {
                m_flowRateMaxValue = value;
                RaisePropertyChanged(() => FlowRateMaxValue);
            }
        }

        /// <summary>
        /// The minimum value of the Flow chart.
        /// </summary>
        public double FlowYMinimum
        {
            get { return m_flowYMinimum; }
            set
            {
                m_flowYMinimum = value;
                RaisePropertyChanged(() => FlowYMinimum);
            }
        }
        
        /// <summary>
        /// The last Up stream value.
        /// Defines how the value is shown at the Up Stream chart.
        /// </summary>
        public double UpStreamLastValue
        {
            get { return m_upStreamLastValue; }
            private set
            {
                m_upStreamLastValue = value;
                RaisePropertyChanged(() => UpStreamLastValue);
            }
        }
        /// <summary>
        /// The last Down stream value.
        /// Defines how the value is shown at the Down Stream chart.
        /// </summary>
        public double DownStreamLastValue
        {
            get { return m_downStreamLastValue; }
            private set
            {
                m_downStreamLastValue = value;
                RaisePropertyChanged(() => DownStreamLastValue);
            }
        }

        /// <summary>
        /// The maximum value of the Up and Downstream charts.
        /// </summary>
        public double StreamMaxValue
        {
            get { return m_streamMaxValue; }
            set 
            {
                m_streamMaxValue = value;
                RaisePropertyChanged(() => StreamMaxValue);
            }
        }

        /// <summary>
        /// The minimum value of the Up and Down stream charts.
        /// </summary>
        public double StreamYMinimum
        {
            get { return m_streamYMinimum; }
            set
            {
                m_streamYMinimum = value;
                RaisePropertyChanged(() => StreamYMinimum);
            }
        }

        /// <summary>
        /// The last velocity value shown by the Velocity chart.
        /// </summary>
        public double VelocityLastValue
        {
            get { return m_velocityLastValue; }
            private set
            {
                m_velocityLastValue = value;
                RaisePropertyChanged(() => VelocityLastValue);
            }
        }
        /// <summary>
        /// The calculated average of the last velocity. The calculated is based on the
        /// <see cref="VelocityAverageMeasurementPointsCount"/> value.
        /// </summary>
        public double VelocityAverageValue
        {
            get { return m_velocityAverageValue; }
            private set
            {
                m_velocityAverageValue = value;
                RaisePropertyChanged(() => VelocityAverageValue);
            }
        }

        /// <summary>
        /// The last maximum velocity value of the chart.
        /// </summary>
        public double VelocityMaxValue
        {
            get { return m_velocityMaxValue; }
            set
            {
                m_velocityMaxValue = value;
                RaisePropertyChanged(() => VelocityMaxValue);
            }
        }
        /// <summary>
        /// The last minimum velocity value of the chart.
        /// </summary>
        public double VelocityYMinimum
        {
            get { return m_velocityYMinimum; }
            set
            {
                m_velocityYMinimum = value;
                RaisePropertyChanged(() => VelocityYMinimum);
            }
        }

        /// <summary>
        /// Number of measurement points the average velocity is calculated.
        /// </summary>
        public int VelocityAverageMeasurementPointsCount
        {
            get { return m_velocityAverageMeasurementPointsCount; }
            set
            {
                m_velocityAverageMeasurementPointsCount = value;
                RaisePropertyChanged(() => VelocityAverageMeasurementPointsCount);
            }
        }
        /// <summary>
        /// Maximum x-coordinate of the Velocity chart.
        /// </summary>
        public double VelocityXMaximum
        {
            get { return m_velocityXMaximum; }
            set
            {
                m_velocityXMaximum = value;
                RaisePropertyChanged(() => VelocityXMaximum);
            }
        }
        /// <summary>
        /// Minimum x-coordinate of the Velocity chart.
        /// </summary>
        public double VelocityXMinium
        {
            get { return m_velocityXMinium; }
            set
            {
                m_velocityXMinium = value;
                RaisePropertyChanged(() => VelocityXMinium);
            }
        }

        /// <summary>
        /// Maximum x-coordinate of the Flow chart.
        /// </summary>
        public double FlowXMaximum
        {
            get { return m_flowXMaximum; }
            set
            {
                m_flowXMaximum = value;
                RaisePropertyChanged(() => FlowXMaximum);
            }
        }
        /// <summary>
        /// Minimum x-coordinate of the Flow chart.
        /// </summary>
        public double FlowXMinium
        {
            get { return m_flowXMinium; }
            set
            {
                m_flowXMinium = value;
                RaisePropertyChanged(() => FlowXMinium);
            }
        }

        /// <summary>
        /// Maximum x-coordinate of the Up and Down Stream charts.
        /// </summary>
        public double StreamXMaximum
        {
            get { return m_streamXMaximum; }
            set
            {
                m_streamXMaximum = value;
                RaisePropertyChanged(() => StreamXMaximum);
            }
        }

        /// <summary>
        /// Minimum x-coordinate of the Up and Down Stream charts.
        /// </summary>
        public double StreamXMinimum
        {
            get { return m_streamXMinimum; }
            set
            {
                m_streamXMinimum = value;
                RaisePropertyChanged(() => StreamXMinimum);
            }
        }

        /// <summary>
        /// Represents the External smart limit low color in <see cref="SolidColorBrush"/> format.
        /// </summary>
        public Brush ExternalLimitLowColor
        {
            // A new brush is created on every read from the stored color setting. These limit
            // values are read-only and come from the application settings.
            get { return new SolidColorBrush(Settings.Default.ExternalLimitLowColor); }
        }
        /// <summary>
        /// Represents the External smart limit low value.
        /// </summary>
        public double ExternalLimitLowValue
        {
            get { return Settings.Default.ExternalLimitLow; }
        }

        /// <summary>
        /// Represents the External smart limit high color in <see cref="SolidColorBrush"/> format.
        /// </summary>
        public Brush ExternalLimitHighColor
        {
            get { return new SolidColorBrush(Settings.Default.ExternalLimitHighColor); }
        }
        /// <summary>
        /// Represents the External smart limit high value.
        /// </summary>
        public double ExternalLimitHighValue
        {
            get { return Settings.Default.ExternalLimitHigh; }
        }

        /// <summary>
        /// Represents the Internal smart limit low color in <see cref="SolidColorBrush"/> format.
        /// </summary>
        public Brush InternalLimitLowColor
        {
            get { return new SolidColorBrush(Settings.Default.InternalLimitLowColor); }
        }
        /// <summary>
        /// Represents the Internal smart limit low value.
        /// </summary>
        public double InternalLimitLowValue
        {
            get { return Settings.Default.InternalLimitLow; }
        }

        /// <summary>
        /// Represents the Internal smart limit high color in <see cref="SolidColorBrush"/> format.
        /// </summary>
        public Brush InternalLimitHighColor
        {
            get { return new SolidColorBrush(Settings.Default.InternalLimitHighColor); }
        }
        /// <summary>
        /// Represents the Internal smart limit high value.
        /// </summary>
        public double InternalLimitHighValue
        {
            get { return Settings.Default.InternalLimitHigh; }
        }

        /// <summary>
        /// Indicates whether or not to show the Uncalibrated Velocity at the <see cref="UI.View.CustomControlsView.GraphWindow.GraphUserControlView"/>.
        /// </summary>
        public bool ShowUncalibratedVelocity
        {
            get { return m_bShowUncalibratedVelocity; }
            set
            {
                m_bShowUncalibratedVelocity = value;
                RaisePropertyChanged(() => ShowUncalibratedVelocity);
            }
        }

        /// <summary>
        /// Indicates whether or not to show time at the <see cref="UI.View.CustomControlsView.GraphWindow.GraphUserControlView"/>.
        /// </summary>
        public bool ShowTime
        {
            get { return m_bShowTime; }
            set
            {
                m_bShowTime = value;
                RaisePropertyChanged(() => ShowTime);
            }
        }

        /// <summary>
        /// Indicates whether or not to show volume flow at the <see cref="UI.View.CustomControlsView.GraphWindow.GraphUserControlView"/>.
        /// </summary>
        public bool ShowFlowRate
        {
            get { return m_bShowFlowRate; }
            set
            {
                m_bShowFlowRate = value;
                RaisePropertyChanged(() => ShowFlowRate);
            }
        }

        #endregion

        #region Construction/Destruction

        /// <summary>
        ///  Creates new instance of the <see cref="GraphUserControlViewModel"/>.
        /// </summary>
        public GraphUserControlViewModel()
        {
            // The collections are created before anything else, because message handlers and clear
            // commands use them.
            InitializeViewModel();
            InitializeCommands();
            
            RegisterForMessages();

            // Starts in Short mode, so the first short reading does not trigger a clear, while the
            // first full or calibration reading does.
            m_lastEventType = EventObjectType.ShortMSI;
            ShowUncalibratedVelocity = true;
            ShowTime = false;
            ShowFlowRate = false;
        }
        /// <summary>
        /// Initializes the view model.
        /// </summary>
        private void InitializeViewModel()
        {
            FlowDataValues = new ObservableCollection<GraphDataUnit>();
            UpStreamDataValues = new ObservableCollection<GraphDataUnit>();
            DownStreamDataValues = new ObservableCollection<GraphDataUnit>();
            UncalibratedVelocityDataValues = new ObservableCollection<GraphDataUnit>();
            AverageDataValues = new ObservableCollection<GraphDataUnit>();
            ShowUncalibratedVelocity = false;
            ShowTime = false;
            ShowFlowRate = false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handles a once-per-second full reading, which feeds all three charts. The work is
        /// marshalled to the UI thread because the bound collections and properties must only
        /// change there.
        /// </summary>
        private void HandleEvent(Full1HzMSIEvent pFull1HzMSIEvent)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // The event type is switched first, so a change of reading kind clears the old
                // points before the new point is added.
                UpdateEventType(EventObjectType.Full1HzMSI);
                UpdateUncalibratedVelocity(pFull1HzMSIEvent.UncalibVel, pFull1HzMSIEvent.Mask);
                UpdateTimeGraph(pFull1HzMSIEvent.UpStream, pFull1HzMSIEvent.DownStream);
                // The flow chart is fed from the volume flow of the full reading.
                UpdateFlowGraph(pFull1HzMSIEvent.VolFlow);
            });
        }

        /// <summary>
        /// Handles a short reading, which carries only the uncalibrated velocity, so only the
        /// velocity chart is updated.
        /// </summary>
        private void HandleEvent(ShortMSIEvent pShortMSIEvent)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                UpdateEventType(EventObjectType.ShortMSI);
                UpdateUncalibratedVelocity(pShortMSIEvent.UncalibVel, pShortMSIEvent.Mask);
            });
        }

        /// <summary>
        /// Handles a calibration result, which carries only upstream and downstream times, so only
        /// the time charts are updated.
        /// </summary>
        private void HandleEvent(CalibrationCalculationEvent pCalcEvent)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                UpdateEventType(EventObjectType.CalibrationCalculation);
                UpdateTimeGraph(pCalcEvent.CalibrationEvent.UpStream, pCalcEvent.CalibrationEvent.DownStream);
            });
        }

        /// <summary>
        /// Updates the Up and Down Stream data.
        /// </summary>
        private void UpdateTimeGraph(double pUpStream, double pDownStream)
        {
            // Each series continues from its own last x value, or starts at 1 when empty. Both
            // time series gain a point on every call, so their x values stay in step.
            GraphDataUnit lastUpStreamDataUnit = UpStreamDataValues.LastOrDefault();
            GraphDataUnit lastDownStreamDataUnit = DownStreamDataValues.LastOrDefault();

            int lastUpStreamXValue = 1;
            if (lastUpStreamDataUnit != null)
            {
                lastUpStreamXValue = lastUpStreamDataUnit.XValue;
                lastUpStreamXValue += 1;
            }

            int lastDownStreamXValue = 1;
            if (lastDownStreamDataUnit != null)
            {
                lastDownStreamXValue = lastDownStreamDataUnit.XValue;
                lastDownStreamXValue += 1;
            }

            GraphDataUnit upStreamDataUnit = new GraphDataUnit(lastUpStreamXValue, pUpStream);
            GraphDataUnit downStreamDataUnit = new GraphDataUnit(lastDownStreamXValue, pDownStream);
            
            UpStreamDataValues.Add(upStreamDataUnit);
            DownStreamDataValues.Add(downStreamDataUnit);
            
            UpStreamLastValue = upStreamDataUnit.YValue;
            DownStreamLastValue = downStreamDataUnit.YValue;

            // Trimming starts once 60 points are held, so after each update at most 59 remain.
            // Only the upstream count is checked, and the downstream series is trimmed with it
            // because both always hold the same number of points.
            if (UpStreamDataValues.Count >= GraphBufferSize)
            {
                UpStreamDataValues.RemoveAt(0);
                DownStreamDataValues.RemoveAt(0);
                
                // The x range follows the remaining points. For example, with points 2 to 60 the
                // axis spans 2 to 60.
                StreamXMinimum = UpStreamDataValues.First().XValue;
                StreamXMaximum = UpStreamDataValues.Last().XValue;
            }
            
            #region Y-coordinate
            
            double upStreamMaximumValue = UpStreamDataValues.Max(p => p.YValue);
            double downStreamMaximumValue = DownStreamDataValues.Max(p => p.YValue);
            // The axis maximum is the largest value times 1.5 here and then times 1.2 below, about
            // 1.8 in total. For example, a peak of 10 gives an axis maximum of 18.
            double upDownMaximumValue = FindRangeMaximumValue(upStreamMaximumValue);
            double downUpMaximumValue = FindRangeMaximumValue(downStreamMaximumValue);
            
            double upStreamMinimumValue = UpStreamDataValues.Min(p => p.YValue);
            double downStreamMinimumValue = DownStreamDataValues.Min(p => p.YValue);
            // Minimums are clamped to 0, so the lower bound is 0 whenever any value is 0 or
            // negative. A positive minimum of 5 gives a lower bound of 5.
            double upDownMinimumValue = FindRangeMinimumValue(upStreamMinimumValue);
            double downUpMinimumValue = FindRangeMinimumValue(downStreamMinimumValue);

            StreamMaxValue = Math.Max(upDownMaximumValue, downUpMaximumValue) * 1.2;
            StreamYMinimum = Math.Min(upDownMinimumValue, downUpMinimumValue);

            // When every value is 0, both bounds would be 0, so the axis falls back to a 0 to 5
            // range.
            if (StreamMaxValue.Equals(0.0))
            {
                if (StreamYMinimum.Equals(0.0))
                {
                    StreamYMinimum = 0.0;
                    StreamMaxValue = 5.0;
                }
            }

            #endregion

            // Raised explicitly so that chart bindings on the collection property re-read it, in
            // addition to the collection's own change notifications.
            RaisePropertyChanged(() => UpStreamDataValues);
            RaisePropertyChanged(() => DownStreamDataValues);
        }

        /// <summary>
        /// Updates the Flow Rate chart.
        /// </summary>
        /// <param name="pFVolFlow"></param>
        private void UpdateFlowGraph(float pFVolFlow)
        {
            // Same append, trim and scale scheme as the time charts. The axis maximum here is only
            // 1.5 times the peak, because there is no extra 1.2 factor.
            GraphDataUnit lastDataUnit = FlowDataValues.LastOrDefault();

            int lastXValue = 1;
            if (lastDataUnit != null)
            {
                lastXValue = lastDataUnit.XValue;
                lastXValue += 1;
            }

            GraphDataUnit dataUnit = new GraphDataUnit(lastXValue, pFVolFlow);
            FlowDataValues.Add(dataUnit);

            FlowRateLastValue = dataUnit.YValue;

            // At 60 points the oldest is dropped, so the chart shows at most 59 points.
            if (FlowDataValues.Count >= GraphBufferSize)
            {
                FlowDataValues.RemoveAt(0);

                FlowXMinium = FlowDataValues.First().XValue;
                FlowXMaximum = FlowDataValues.Last().XValue;
            }

            #region Y-coordinate

            double maximumValue = FlowDataValues.Max(p => p.YValue);
            double minimumValue = FlowDataValues.Min(p => p.YValue);
            
            FlowRateMaxValue = FindRangeMaximumValue(maximumValue);
            FlowYMinimum = FindRangeMinimumValue(minimumValue);
            
            // When all flow values are 0, the axis falls back to 0 to 5.
            if (FlowRateMaxValue.Equals(0.0))
            {
                if (FlowYMinimum.Equals(0.0))
                {
                    FlowYMinimum = 0.0;
                    FlowRateMaxValue = 5.0;
                }
            }

            #endregion

            RaisePropertyChanged(() => FlowDataValues);
        }

        /// <summary>
        /// Updates the Uncalibrated velocity chart and calculates the average from the last n-samples the user has requested
        /// from the designated text box.
        /// </summary>
        private void UpdateUncalibratedVelocity(double pUncalibVel, EventMask pEventMask)
        {
            // The new point's x value is reused for the matching average point, so the average
            // line stays aligned with the velocity line.
            GraphDataUnit lastDataUnit = UncalibratedVelocityDataValues.LastOrDefault();
            int lastXValue = 1;
            if (lastDataUnit != null)
            {
                lastXValue = lastDataUnit.XValue;
                lastXValue += 1;
            }

            GraphDataUnit dataUnit = new GraphDataUnit(lastXValue, pUncalibVel);
            UncalibratedVelocityDataValues.Add(dataUnit);

            VelocityLastValue = dataUnit.YValue;

            // Unlike the other charts, the x maximum is the minimum plus 60 rather than the last x
            // value. For example, points 2 to 60 give an axis from 2 to 62.
            if (UncalibratedVelocityDataValues.Count >= GraphBufferSize)
            {
                UncalibratedVelocityDataValues.RemoveAt(0);
                VelocityXMinium = UncalibratedVelocityDataValues.First().XValue;
                VelocityXMaximum = VelocityXMinium + GraphBufferSize;
            }
            
            // An average is added only once enough points exist. With the default of 15, the first
            // average appears on the 15th point. Because the velocity series is trimmed below 60,
            // a window of 60 or more never produces an average.
            if (UncalibratedVelocityDataValues.Count >= VelocityAverageMeasurementPointsCount)
            {
                // Takes the newest N points. For example, 20 points with N = 15 skips 5 and
                // averages points 6 to 20.
                IEnumerable<GraphDataUnit> averagePoints = UncalibratedVelocityDataValues.Skip(Math.Max(0, UncalibratedVelocityDataValues.Count() - VelocityAverageMeasurementPointsCount)).Take(VelocityAverageMeasurementPointsCount);
                VelocityAverageValue = averagePoints.Average(p => p.YValue);
                AverageDataValues.Add(new GraphDataUnit(lastXValue, VelocityAverageValue));
                while (AverageDataValues.Count > 0 && AverageDataValues[0].XValue < UncalibratedVelocityDataValues.First().XValue)
                {
                    AverageDataValues.RemoveAt(0);
                }
            }

            double maximumValue = UncalibratedVelocityDataValues.Max(p => p.YValue);
            double minimumValue = UncalibratedVelocityDataValues.Min(p => p.YValue);

            VelocityMaxValue = FindRangeMaximumValue(Math.Max(maximumValue, 0));
            VelocityYMinimum = maximumValue < 0 ? FindRangeMaximumValue(minimumValue) : FindRangeMinimumValue(minimumValue);

            // When every velocity is 0, the axis falls back to 0 to 5.
            if (VelocityMaxValue.Equals(0.0))
            {
                if (VelocityYMinimum.Equals(0.0))
                {
                    VelocityYMinimum = 0.0;
                    VelocityMaxValue = 5.0;
                }
            }
        }

        /// <summary>
        /// Updates the graphs data by event type.
        /// </summary>
        /// <param name="eventType">Event type of the received event.</param>
        private void UpdateEventType(EventObjectType eventType)
        {
            // Charts are cleared only when the kind of reading changes. Repeated readings of the
            // same kind keep accumulating points.
            if (eventType == m_lastEventType)
            {
                return;
            }

            // Every chart is cleared before the visibility flags switch, so no chart shows points
            // left over from a different reading kind.
            ClearTime();
            ClearUncalibratedVelocity();
            ClearFlowRate();

            m_lastEventType = eventType;

            // Short shows velocity only, Full shows all charts, and Calibration shows the time
            // charts only. Any other type clears the charts and leaves the visibility as it was.
            switch (eventType)
            {
                case EventObjectType.ShortMSI:
                    ShowUncalibratedVelocity = true;
                    ShowTime = false;
                    ShowFlowRate = false;
                    break;
                case EventObjectType.Full1HzMSI:
                    ShowUncalibratedVelocity = true;
                    ShowTime = true;
                    ShowFlowRate = true;
                    break;
                case EventObjectType.CalibrationCalculation:
                    ShowUncalibratedVelocity = false;
                    ShowTime = true;
                    ShowFlowRate = false;
                    break;
            }
        }

        /// <summary>
        /// Finds the rough range maximum value.
        /// </summary>
        /// <param name="pValue"></param>
        /// <returns></returns>
        private double FindRangeMaximumValue(double pValue)
        {
            // Leaves 50% headroom above the value. For example, 4 becomes 6. A negative value is
            // also multiplied, which gives a smaller negative number.
            double rangeMaximum = pValue * 1.5;
            return rangeMaximum;
        }

        /// <summary>
        /// Finds the rough range minimum value.
        /// </summary>
        /// <param name="pValue"></param>
        /// <returns></returns>
        private double FindRangeMinimumValue(double pValue)
        {
            // Negative or zero minimums become 0, so the axis always includes 0 in that case.
            if (pValue > 0)
            {
                return pValue;
            }

            return 0;
        }

        /// <summary>
        /// Registers for messages.
        /// </summary>
        private void RegisterForMessages()
        {
            // Registered with the default messenger on this instance.
            Messenger.Default.Register<WaterMeterEventReceivedMessage>(this, WaterMeterEventReceivedMessage);
        }

        private void WaterMeterEventReceivedMessage(WaterMeterEventReceivedMessage pMessage)
        {
            // The switch on the event type decides the concrete class it is cast to. A type
            // outside these three cases is ignored.
            switch (pMessage.Event.EventObjectType)
            {
                case EventObjectType.ShortMSI:
                    HandleEvent((ShortMSIEvent)pMessage.Event);
                    break;
                case EventObjectType.Full1HzMSI:
                    HandleEvent((Full1HzMSIEvent)pMessage.Event);
                    break;
                case EventObjectType.CalibrationCalculation:
                    HandleEvent((CalibrationCalculationEvent)pMessage.Event);
                    break;
            }
        }

        #endregion

        #region Command Methods

        private void InitializeCommands()
        {
            ClearFlowRateCommand = new RelayCommand(ClearFlowRate);
            ClearTimeCommand = new RelayCommand(ClearTime);
            ClearUncalibratedVelocityCommand = new RelayCommand(ClearUncalibratedVelocity);
            UserControlUnloadedCommand = new RelayCommand(UserControlUnloaded);
            UserControlLoadedCommand = new RelayCommand(UserControlLoaded);
            VisibilityChangedCommand = new RelayCommand<bool>(VisibilityChanged);
        }

        /// <summary>
        /// Removes the flow data and updates the Flow Rate chart to its default state.
        /// </summary>
        private void ClearFlowRate()
        {
            // Resets the chart to its start state: no points, an x range of 0 to 60, and a lower y
            // bound of 1.0.
            FlowDataValues.Clear();
            FlowRateLastValue = 0.0;

            FlowXMinium = DefaultGraphXStart;
            FlowXMaximum = GraphBufferSize;
            FlowYMinimum = DefaultGraphYStart;
             
            RaisePropertyChanged(() => FlowDataValues);
        }

        /// <summary>
        /// Removes the time data and updates the Up and Down Stream charts to their default state.
        /// </summary>
        private void ClearTime()
        {
            // Both time series are cleared together, because the update logic relies on their
            // counts matching.
            UpStreamDataValues.Clear();
            UpStreamLastValue = 0.0;

            DownStreamDataValues.Clear();
            DownStreamLastValue = 0.0;

            StreamXMinimum = DefaultGraphXStart;
            StreamXMaximum = GraphBufferSize;
            StreamYMinimum = DefaultGraphYStart;

            RaisePropertyChanged(() => UpStreamDataValues);
            RaisePropertyChanged(() => DownStreamDataValues);
        }

        /// <summary>
        /// Removes the Uncalibrated Velocity data and updates the Velocity chart to its default state.
        /// </summary>
        private void ClearUncalibratedVelocity()
        {
            // Also resets the averaging window to the default of 15 and drops the average line
            // along with the velocity points.
            UncalibratedVelocityDataValues.Clear();
            AverageDataValues.Clear();
            VelocityAverageValue = 0.0;
            VelocityLastValue = 0.0;
            VelocityAverageMeasurementPointsCount = DefaultVelocityAverageMeasurementPointsCount;

            VelocityXMinium = DefaultGraphXStart;
            VelocityXMaximum = GraphBufferSize;
            VelocityYMinimum = DefaultGraphYStart;

            RaisePropertyChanged(() => UncalibratedVelocityDataValues);
            RaisePropertyChanged(() => AverageDataValues);
        }

        /// <summary>
        /// Clears all charts and restores the default averaging window.
        /// </summary>
        private void ClearData()
        {
            ClearFlowRate();
            ClearTime();
            ClearUncalibratedVelocity();
            m_velocityAverageMeasurementPointsCount = DefaultVelocityAverageMeasurementPointsCount;
        }

        #endregion

        #region Validation 

        public override ValidationResult SelfValidate()
        {
            return ValidationHelper.Validate<GraphUserControlViewModelValidator, GraphUserControlViewModel>(this);
        }

        #endregion

        #region Eventhandler

        /// <summary>
        /// Handles the event when user unloads the user control.
        /// </summary>
        private void UserControlUnloaded()
        {

        }

        /// <summary>
        /// Handles the event when user loads the user control.
        /// </summary>
        private void UserControlLoaded()
        {

        }

        private void VisibilityChanged(bool visible)
        {
            // Charts are cleared only when the control becomes visible, so each showing starts
            // with empty charts. Becoming hidden keeps the data.
            if (visible)
            {
                ClearData();
            }
        }

        #endregion
    }
}
