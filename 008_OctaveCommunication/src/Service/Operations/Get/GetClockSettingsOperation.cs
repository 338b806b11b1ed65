/*
 * Reads the meter's real-time clock, holiday settings and communication timeout through three
 * adapter calls in that order, stopping at the first failed response. Unlike the other operations
 * here, the result properties have public setters, so callers can also assign them.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetClockSettingsOperation : OperationBase
    {
        public RTCDateTimeDTO RTCDateTimeDTO { get; set; }
        public HolidayDTO HolidayDTO { get; set; }
        public CommunicationTimeoutDTO CommunicationTimeoutDTO { get; set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            GetRTCDataTimeResponse getRTCDataTimeResponse = pOctaveCommAdapter.GetRTCDataTime();
            if (CheckForErrorAndUpdateStatus(getRTCDataTimeResponse)) return;
            GetHolidayResponse getHolidayRes = pOctaveCommAdapter.GetHoliday();
            if (CheckForErrorAndUpdateStatus(getHolidayRes)) return;
            GetCommTimeoutResponse getCommTimeoutRes = pOctaveCommAdapter.GetCommTimeout();
            if (CheckForErrorAndUpdateStatus(getCommTimeoutRes)) return;
            // All three values are stored together, and only after every read has passed.
            RTCDateTimeDTO = getRTCDataTimeResponse.RtcDateTimeDTO;
            HolidayDTO = getHolidayRes.HolidayDTO;
            CommunicationTimeoutDTO = getCommTimeoutRes.CommTimeoutDTO;
        }
    }
}
