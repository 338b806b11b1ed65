/*
 * Builds an ACAM calibration event from the native ACAM_CALIB_EVENT and reports it as
 * EventObjectType.AcamCalibration. From converts the completion flag, turns each amplitude item
 * into an AcamAmpItemDTO, copies the measurement index and maps the native error code to a
 * ResponseStatus.
 */
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper.Structs;
using System;
using System.Collections.Generic;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class AcamCalibrationEvent : EventBase
    {
        public override EventObjectType EventObjectType
        {
            get
            {
                return EventObjectType.AcamCalibration;
            }
        }

        public ResponseStatus Error { get; set; }

        public int Index { get; set; }

        public List<AcamAmpItemDTO> AcamAmpItems { get; set; }

        public bool Complete { get; set; }

        internal static AcamCalibrationEvent From(ACAM_CALIB_EVENT pAcamCalibrationEvent)
        {
            AcamCalibrationEvent _result = new AcamCalibrationEvent
            {                
                Complete = Convert.ToBoolean(pAcamCalibrationEvent.bComplete)
            };

            _result.AcamAmpItems = new List<AcamAmpItemDTO>();
            // Items are added in array order, so list position i matches native slot i. An empty
            // native array gives an empty list.
            for (int i = 0; i < pAcamCalibrationEvent.acamMeas.acamAmpItems.Length; i++)
            {
                _result.AcamAmpItems.Add(AcamAmpItemDTO.From(pAcamCalibrationEvent.acamMeas.acamAmpItems[i]));
            }
            _result.Index = pAcamCalibrationEvent.acamMeas.bIndex;

            // Any exception from ConvertResponseStatus is caught and recorded as Failure, so a
            // calibration event is still returned with its items and index filled.
            try
            {
                _result.Error = MeterCommAdapter.ConvertResponseStatus(pAcamCalibrationEvent.iError);
            }
            catch (Exception)
            {                
                _result.Error = ResponseStatus.Failure;
            }

            return _result;
        }
    }
}
