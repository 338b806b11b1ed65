/*
 * Reads the meter ID and the geometry measurement and, for Octave meters only, the pipe standard
 * type, stopping at the first failed error check.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetMeterInfoOperation : OperationBase
    {
        /// <summary>
        /// Set once by the constructor; when it is false, GetPipeStandardType is never requested
        /// and this operation does not assign PipeStandardTypeDTO.
        /// </summary>
        private bool _isOctave;

        public GetMeterInfoOperation(bool isOctave)
        {
            this._isOctave = isOctave;
        }
        public DeviceIDDTO DeviceIdDTO { get; private set; }

        public GeometryDTO GeometryDTO { get; private set; }
        public PipeStandardTypeDTO PipeStandardTypeDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var response = pOctaveCommAdapter.GetMeterIDInfo();
            if (CheckForErrorAndUpdateStatus(response))
            {
                return;
            }

            var geoMeasResponse = pOctaveCommAdapter.GetGeometryMeasurement();
            if(CheckForErrorAndUpdateStatus(geoMeasResponse))
            {
                return;
            }

            if(_isOctave)
            {
                var standardTypeRes = pOctaveCommAdapter.GetPipeStandardType();
                if (CheckForErrorAndUpdateStatus(standardTypeRes))
                {
                    return;
                }
                // Assigned before DeviceIdDTO and GeometryDTO, but only after every request has
                // passed, so a failure still leaves all three untouched.
                PipeStandardTypeDTO = standardTypeRes.PipeStandardTypeDTO;
            }


            this.DeviceIdDTO = response.DeviceIDDTO;       

            this.GeometryDTO = geoMeasResponse.GeometryDTO;
        }
    }
}
