/*
 * Writes meter identification, geometry and pipe standard type to the meter, each only when its
 * DTO is non-null, in that order and stopping at the first flagged response. Afterwards the
 * results come either from a read-back or from echoing the inputs. The constructor's isOctave flag
 * affects only the read-back: it decides whether the pipe standard type is read from the meter,
 * not whether it is written.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetMeterInfoOperation : OperationBase
    {
        #region Members
        private readonly DeviceIDDTO m_deviceIdDTO;
        private readonly GeometryDTO m_geometryDTO;
        private readonly PipeStandardTypeDTO m_pipeStandardTypeDTO;
        /// <summary>
        /// Set from the constructor's isOctave argument and read only in the read-back branch of
        /// DoOperation.
        /// </summary>
        private readonly bool m_IsOctave;
        private bool IsOctave { get;  set; }
        #endregion
        public DeviceIDDTO DeviceIdDTOResult { get; private set; }
        public GeometryDTO GeometryDTOResult { get; private set; }

        public PipeStandardTypeDTO PipeStandardTypeDTOResult { get; private set; }
        /// <summary>
        /// Null DTOs are allowed and skip the matching write.
        /// </summary>
        public SetMeterInfoOperation(DeviceIDDTO pDeviceIdDTO, GeometryDTO pGeometryDTO, PipeStandardTypeDTO pPipeStandardTypeDTO, bool isOctave)
        {
            m_deviceIdDTO = pDeviceIdDTO;
            m_geometryDTO = pGeometryDTO;
            m_pipeStandardTypeDTO = pPipeStandardTypeDTO;
            m_IsOctave = isOctave;
        }

        #region Overrides of OperationBase

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            if (m_deviceIdDTO != null)
            {
                var generalResponse = pOctaveCommAdapter.SetMeterIdInfo(m_deviceIdDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_geometryDTO != null)
            {
                var generalResponse = pOctaveCommAdapter.SetGeometryMeasurement(m_geometryDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            if (m_pipeStandardTypeDTO != null)
            {
                var generalResponse = pOctaveCommAdapter.SetPipeStandardType(m_pipeStandardTypeDTO);
                if (CheckForErrorAndUpdateStatus(generalResponse))
                    return;
            }
            // Device ID and geometry are always read back, and both must succeed before either
            // result is stored.
            if (m_readAfterSet)
            {
                var GetMeterIDInfoResponse = pOctaveCommAdapter.GetMeterIDInfo();
                if (CheckForErrorAndUpdateStatus(GetMeterIDInfoResponse))
                    return;
                var geometryMeasurementResponse = pOctaveCommAdapter.GetGeometryMeasurement();
                if (CheckForErrorAndUpdateStatus(geometryMeasurementResponse))
                    return;

                // Pipe standard type is read only when m_IsOctave is true. Otherwise
                // PipeStandardTypeDTOResult is not assigned in this branch and keeps its earlier
                // value, which is null on a fresh instance. If this read fails, the device ID and
                // geometry results are not stored either, because the return comes before their
                // assignment.
                if (m_IsOctave)
                {
                    var pipeStandardTypeResponse = pOctaveCommAdapter.GetPipeStandardType();
                    if (CheckForErrorAndUpdateStatus(pipeStandardTypeResponse))
                        return;
                    PipeStandardTypeDTOResult = pipeStandardTypeResponse.PipeStandardTypeDTO;
                }
                
                DeviceIdDTOResult = GetMeterIDInfoResponse.DeviceIDDTO;
                GeometryDTOResult = geometryMeasurementResponse.GeometryDTO;

            }
            else
            {
                // The echo path returns the inputs unchanged, including the pipe standard type
                // regardless of m_IsOctave.
                DeviceIdDTOResult = m_deviceIdDTO;
                GeometryDTOResult = m_geometryDTO;
                PipeStandardTypeDTOResult = m_pipeStandardTypeDTO;
            }
        }

        #endregion
    }
}
