/*
 * Turns one native calibration-calculation event into an EventBase object that carries the step,
 * the event values, the parameters, the last flag and a status. From hands the nested structs to
 * CalibrationEventDTO.From and CalibrationParametersDTO.From, then maps the native error code
 * through MeterCommAdapter.ConvertResponseStatus.
 */
using System;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    /// <summary>
    /// This class is a placeholder for the SeriesEvent
    /// It has a series calibration data structures(event, results and parameters). 
    /// The last flag stands for last event of this type 
    /// </summary>
    public class CalibrationCalculationEvent : EventBase
    {
        /// <summary>
        /// Fixed to CalibrationCalculation so consumers can tell this event apart from other
        /// EventBase types.
        /// </summary>
        public override EventObjectType EventObjectType
        {
            get { return EventObjectType.CalibrationCalculation; }
        }

        internal static CalibrationCalculationEvent From(CalibrationCalcEvent pCalibrationCalcEvent)
        {
            var calibrationCalculationEventDTO = new CalibrationCalculationEvent()
            {
                Last = Convert.ToBoolean(pCalibrationCalcEvent.bLast),
                CalculationParameters = CalibrationParametersDTO.From(pCalibrationCalcEvent.calCalcParam),
                CalibrationEvent = CalibrationEventDTO.From(pCalibrationCalcEvent.calEvent),
                CurrentStep = pCalibrationCalcEvent.iCurrentStep
            };

            // Any exception while converting the error code is caught and reported as Failure, not
            // just a bad value. This way a malformed code never stops the event from being built.
            try
            {
                calibrationCalculationEventDTO.Error = (ResponseStatus)MeterCommAdapter.ConvertResponseStatus(pCalibrationCalcEvent.iError);
            }
            catch (Exception)
            {
                calibrationCalculationEventDTO.Error = ResponseStatus.Failure;
            }

            return calibrationCalculationEventDTO;
        }

        public ResponseStatus Error { get; set; }

        public int CurrentStep { get; set; }

        public CalibrationEventDTO CalibrationEvent { get; set; }

        public CalibrationParametersDTO CalculationParameters { get; set; }

        public bool Last { get; set; }
    }
}
