/*
 * Reads the meter's output and interface settings with thirteen adapter requests in a fixed order,
 * from communication mode through the pulse, Q420, Modbus, alarm, Cz, M-Bus and encoder settings
 * to the advanced pulse parameters. Each request runs only after the ones before it pass the error
 * check, and the first failure returns at once. The thirteen public properties are assigned
 * together at the end, so none of them changes after a failed run.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetOutputSettingsOperation : OperationBase
    {
        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            var commModeResp = pOctaveCommAdapter.GetCommMode();
            if (CheckForErrorAndUpdateStatus(commModeResp))
            {
                return;
            }
            var encoderResp = pOctaveCommAdapter.GetEncoderInterface();
            if (CheckForErrorAndUpdateStatus(encoderResp))
            {
                return;
            }
            var pulseParamsResp = pOctaveCommAdapter.GetPulseParameters();
            if (CheckForErrorAndUpdateStatus(pulseParamsResp))
            {
                return;
            }
            var q420Resp = pOctaveCommAdapter.Get420MParameters();
            if (CheckForErrorAndUpdateStatus(q420Resp))
            {
                return;
            }
            // GetModbusInterface and the later GetMbusInterface both yield a
            // ModbusMbusInterfaceDTO. They are separate requests, and their results land in
            // ModbusInterfaceDTO and MbusInterfaceDTO respectively.
            var mbusIntResp = pOctaveCommAdapter.GetModbusInterface();
            if (CheckForErrorAndUpdateStatus(mbusIntResp))
            {
                return;
            }
            var alarmOverResp = pOctaveCommAdapter.GetAlarmOverPulse();
            if (CheckForErrorAndUpdateStatus(alarmOverResp))
            {
                return;
            }
            // The Cz base settings are read before the Cz settings, and both have to pass before
            // the M-Bus reads start.
            var czBaseResp = pOctaveCommAdapter.GetCzBaseConfig();
            if (CheckForErrorAndUpdateStatus(czBaseResp))
            {
                return;
            }
            var czResp = pOctaveCommAdapter.GetCzConfig();
            if (CheckForErrorAndUpdateStatus(czResp))
            {
                return;
            }
            var mbusInterfaceResp = pOctaveCommAdapter.GetMbusInterface();
            if (CheckForErrorAndUpdateStatus(mbusInterfaceResp))
            {
                return;
            }
            // The M-Bus pulse alarm response carries its value as AlarmPulseCnfgDTO, which is kept
            // apart from the AlarmOverPulseDTO read earlier by GetAlarmOverPulse.
            var mbusPulseResp = pOctaveCommAdapter.GetMbusAlarmOverPulse();
            if (CheckForErrorAndUpdateStatus(mbusPulseResp))
            {
                return;
            }
            var mbusAdvResp = pOctaveCommAdapter.GetMbusAdvancedConfig();
            if (CheckForErrorAndUpdateStatus(mbusAdvResp))
            {
                return;
            }
            var encExtResp = pOctaveCommAdapter.GetEncoderExtInterface();
            if (CheckForErrorAndUpdateStatus(encExtResp))
            {
                return;
            }
            var pulseAdvResp = pOctaveCommAdapter.GetPulseParametersAdv();
            if (CheckForErrorAndUpdateStatus(pulseAdvResp))
            {
                return;
            }

            // Every request has passed by this point, so all thirteen values come from the same
            // run.
            CommunicationModeDTO = commModeResp.CommunicationModeDTO;
            EncoderInterfaceDTO = encoderResp.EncoderInterfaceDTO;
            PulseParametersDTO = pulseParamsResp.PulseParametersDTO;
            Q420ParametersDTO = q420Resp.Q420ParametersDTO;
            ModbusInterfaceDTO = mbusIntResp.ModbusInterfaceDTO;
            AlarmOverPulseDTO = alarmOverResp.AlarmOverPulseDTO;
            CzBaseConfigDTO = czBaseResp.CzBaseConfigDTO;
            CzConfigDTO = czResp.CzConfigDTO;
            MbusInterfaceDTO = mbusInterfaceResp.MbusInterfaceDTO;
            MbusPulseAlarmDTO = mbusPulseResp.AlarmPulseCnfgDTO;
            MbusAdvancedCnfgDTO = mbusAdvResp.MbusAdvancedCnfgDTO;
            // Unlike the others, only the inner EncoderExtConfigDTO of the encoder extension
            // response is kept; a null EncoderExtInterfaceDTO in a passing response would throw
            // here.
            EncoderExtConfigDTO = encExtResp.EncoderExtInterfaceDTO.EncoderExtConfigDTO;
            PulseParAdvDTO = pulseAdvResp.PulseParAdvDTO;
        }

        /// <summary>
        /// Each property keeps its earlier value, or its default on first use, until a run in which
        /// all thirteen requests pass.
        /// </summary>
        public CommunicationModeDTO CommunicationModeDTO { get; private set; }
        public EncoderInterfaceDTO EncoderInterfaceDTO { get; private set; }
        public PulseParametersDTO PulseParametersDTO { get; private set; }
        public Q420ParametersDTO Q420ParametersDTO { get; private set; }
        public ModbusMbusInterfaceDTO ModbusInterfaceDTO { get; private set; }
        public AlarmOverPulseDTO AlarmOverPulseDTO { get; private set; }

        public CzBaseConfigDTO CzBaseConfigDTO { get; private set; }
        public CzConfigDTO CzConfigDTO { get; private set; }
        public ModbusMbusInterfaceDTO MbusInterfaceDTO { get; private set; }
        public AlarmPulseCnfgDTO MbusPulseAlarmDTO { get; private set; }
        public MbusAdvancedCnfgDTO MbusAdvancedCnfgDTO { get; private set; }
        public EncoderExtConfigDTO EncoderExtConfigDTO { get; private set; }
        public PulseParAdvDTO PulseParAdvDTO { get; private set; }
    }
}
