/*
 * Writes three settings through the adapter, each only when its DTO was supplied: the real-time
 * clock date and time, the holiday settings and the communication timeout. The steps run in that
 * order. The first response flagged by CheckForErrorAndUpdateStatus ends the operation, leaving
 * the later writes unsent and the result properties unassigned. When the inherited m_readAfterSet
 * flag is set, all three settings are read back and published; otherwise the supplied DTOs are
 * echoed as results.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    /// <summary>
    /// Set Clock Settings
    /// </summary>
    public class SetClockSettingsOperation : OperationBase
    {
        #region Class Variables

        /// <summary>
        /// These inputs are nullable, and a null entry skips that write. A caller can, for example,
        /// change only the timeout by passing null for the other two.
        /// </summary>
        private readonly RTCDateTimeDTO m_rtcDateTimeDTO;
        private readonly HolidayDTO m_holidayDTO;
        private readonly CommunicationTimeoutDTO m_communicationTimeoutDTO;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pRTCDateTimeDTO">RT datetime DTO</param>
        /// <param name="pHolidayDTO">Holiday DTO</param>
        /// <param name="pCommunicationTimeoutDTO">Communication timeout</param>
        public SetClockSettingsOperation(RTCDateTimeDTO pRTCDateTimeDTO, HolidayDTO pHolidayDTO, CommunicationTimeoutDTO pCommunicationTimeoutDTO)
        {
            m_rtcDateTimeDTO = pRTCDateTimeDTO;
            m_holidayDTO = pHolidayDTO;
            m_communicationTimeoutDTO = pCommunicationTimeoutDTO;
        }

        /// <summary>
        /// Process the operation
        /// </summary>
        /// <param name="pOctaveCommAdapter">Octave communication adapter</param>
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            if (m_rtcDateTimeDTO != null)
            {
                GeneralResponse SetRTCDataTimeResponse = pOctaveCommAdapter.SetRTCDataTime(m_rtcDateTimeDTO);

                if (CheckForErrorAndUpdateStatus(SetRTCDataTimeResponse))
                {
                    return;
                }
            }
            if (m_holidayDTO != null)
            {
                GeneralResponse SetHolidayResponse = pOctaveCommAdapter.SetHoliday(m_holidayDTO);

                if (CheckForErrorAndUpdateStatus(SetHolidayResponse))
                {
                    return;
                }
            }
            if (m_communicationTimeoutDTO != null)
            {
                GeneralResponse SetCommTimeoutResponse = pOctaveCommAdapter.SetCommTimeout(m_communicationTimeoutDTO);

                if (CheckForErrorAndUpdateStatus(SetCommTimeoutResponse))
                {
                    return;
                }
            }

            // Read-back fetches all three settings regardless of which were written. Results are
            // assigned only once the third read passes, so a failed holiday read leaves every
            // result property as it was.
            if (m_readAfterSet)
            {
                GetRTCDataTimeResponse getRTCDataTime = pOctaveCommAdapter.GetRTCDataTime();

                if (CheckForErrorAndUpdateStatus(getRTCDataTime))
                {
                    return;
                }

                GetHolidayResponse getHolidayResponse = pOctaveCommAdapter.GetHoliday();

                if (CheckForErrorAndUpdateStatus(getHolidayResponse))
                {
                    return;
                }

                GetCommTimeoutResponse GetCommTimeoutRes = pOctaveCommAdapter.GetCommTimeout();

                if (CheckForErrorAndUpdateStatus(GetCommTimeoutRes))
                {
                    return;
                }

                RTCDateTimeDTOResult = getRTCDataTime.RtcDateTimeDTO;
                HolidayDTOResult = getHolidayResponse.HolidayDTO;
                CommunicationTimeoutDTOResult = GetCommTimeoutRes.CommTimeoutDTO;
            }
            else
            {
                // On the echo path the results are the caller's own objects, so a skipped setting
                // yields a null result rather than the current value.
                RTCDateTimeDTOResult = m_rtcDateTimeDTO;
                HolidayDTOResult = m_holidayDTO;
                CommunicationTimeoutDTOResult = m_communicationTimeoutDTO;
            }
        }

        /// <summary>
        /// Gets the getting HolidayDTO
        /// </summary>
        public HolidayDTO HolidayDTOResult { get; private set; }

        /// <summary>
        /// Gets the getting RTCDateTimeDTO
        /// </summary>
        public RTCDateTimeDTO RTCDateTimeDTOResult { get; private set; }

        /// <summary>
        /// Gets the getting CommunicationTimeoutDTO
        /// </summary>
        public CommunicationTimeoutDTO CommunicationTimeoutDTOResult { get; private set; }
    }
}
