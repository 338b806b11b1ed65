/*
 * Copies the downstream and upstream values of a native calibration event into double properties;
 * conversion runs only from struct to DTO.
 */
using Octave.Communication.OctaveComm.Wrapper.Structs;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
    public class CalibrationEventDTO
    {
        //The downstream covered flow integration
        public double DownStream { get; set; }

        //The upstream covered flow integration
        public double UpStream { get; set; }

        /// <summary>
        /// Called from CalibrationCalculationEvent.From for the nested calEvent member.
        /// </summary>
        internal static CalibrationEventDTO From(CALIBRATION_EVENT pCalibrationEvent)
        {
            return new CalibrationEventDTO()
            {
                DownStream = pCalibrationEvent.dbDownStream,
                UpStream = pCalibrationEvent.dbUpStream
            };
        }
    }
}
