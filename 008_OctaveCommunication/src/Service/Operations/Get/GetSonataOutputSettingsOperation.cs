/*
 * Collects the meter's output and communication settings from ten adapter reads: communication
 * mode, encoder interface, three 3G configuration blocks, the 3G DS parameters, pulse parameters,
 * alarm over pulse, the Wmbus configuration and the advanced pulse parameters. The reads are sent
 * one after another, and each is checked before the next goes out, so the first failing response
 * ends the method. Only after all ten pass are the results copied into the properties, so a run
 * either refreshes every property or none of them.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Get
{
    public class GetSonataOutputSettingsOperation : OperationBase
    {
        /// <summary>
        /// Each property holds the DTO from one response and stays at its earlier value when the
        /// operation fails.
        /// </summary>
        public CommunicationModeDTO CommunicationModeDTO { get; private set; }
        public EncoderInterfaceDTO EncoderInterfaceDTO { get; private set; }
        public A3GConfigurationDTO A3GConfigurationDTO { get; private set; }
        public A3GAdvCfgDTO A3GAdvCfgDTO { get; private set; }
        public A3GAdv2CfgDTO A3GAdv2CfgDTO { get; private set; }
        public A3GDsParametersDTO A3GDsParametersDTO { get; private set; }
        public PulseParametersDTO PulseParametersDTO { get; private set; }
        public AlarmOverPulseDTO AlarmOverPulseDTO { get; private set; }
        public WmbusCfgDTO WmbusCfgDTO { get; private set; }
        public PulseParAdvDTO PulseParAdvDTO { get; private set; }

        internal override void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // Read order decides which requests are sent before a failure: if the communication
            // mode read fails, none of the other nine go out.
            GetCommModeResponse getCommModeResponse = pOctaveCommAdapter.GetCommMode();
            if (CheckForErrorAndUpdateStatus(getCommModeResponse)) return;
            GetEncoderInterfaceResponse getEncoderInterfaceResponse = pOctaveCommAdapter.GetEncoderInterface();
            if (CheckForErrorAndUpdateStatus(getEncoderInterfaceResponse)) return;
            Get3GConfigurationResponse get3GConfigurationResponse = pOctaveCommAdapter.Get3GConfiguration();
            if (CheckForErrorAndUpdateStatus(get3GConfigurationResponse)) return;
            Get3GAdvConfigurationResponse get3GAdvConfigurationResponse = pOctaveCommAdapter.Get3GAdvConfiguration();
            if (CheckForErrorAndUpdateStatus(get3GAdvConfigurationResponse)) return;
            Get3GAdv2ConfigurationResponse get3GAdv2ConfigurationResponse = pOctaveCommAdapter.Get3GAdv2Configuration();
            if (CheckForErrorAndUpdateStatus(get3GAdv2ConfigurationResponse))
                return;
            Get3GDsParametersResponse get3GDsParametersResponse = pOctaveCommAdapter.Get3GDsParameters();
            if (CheckForErrorAndUpdateStatus(get3GDsParametersResponse)) return;
            // A failure at any of these last four reads still leaves all ten properties unchanged,
            // even though the earlier reads succeeded.
            GetPulseParametersResponse getPulseParametersResponse = pOctaveCommAdapter.GetPulseParameters();
            if (CheckForErrorAndUpdateStatus(getPulseParametersResponse)) return;
            GetAlarmOverPulseResponse getAlarmOverPulseResponse = pOctaveCommAdapter.GetAlarmOverPulse();
            if (CheckForErrorAndUpdateStatus(getAlarmOverPulseResponse)) return;
            GetWmbusConfigResponse getWmBusPulseParametersResponse = pOctaveCommAdapter.GetWmbusConfiguration();
            if (CheckForErrorAndUpdateStatus(getWmBusPulseParametersResponse)) return;
            GetPulseParametersAdvResponse getPulseParAdvResponse = pOctaveCommAdapter.GetPulseParametersAdv();
            if (CheckForErrorAndUpdateStatus(getPulseParAdvResponse)) return;

            // The assignment order differs from the read order, which has no effect because each
            // property comes from its own already-checked response.
            CommunicationModeDTO = getCommModeResponse.CommunicationModeDTO;
            EncoderInterfaceDTO = getEncoderInterfaceResponse.EncoderInterfaceDTO;
            A3GConfigurationDTO = get3GConfigurationResponse.A3GConfigurationDTO;
            A3GAdvCfgDTO = get3GAdvConfigurationResponse.A3GAdvCfgDTO;
            A3GDsParametersDTO = get3GDsParametersResponse.A3GDsParametersDTO;
            PulseParametersDTO = getPulseParametersResponse.PulseParametersDTO;
            AlarmOverPulseDTO = getAlarmOverPulseResponse.AlarmOverPulseDTO;
            A3GAdv2CfgDTO = get3GAdv2ConfigurationResponse.A3GAdv2CfgDTO;
            WmbusCfgDTO = getWmBusPulseParametersResponse.WmbusCfgDTO;
            PulseParAdvDTO = getPulseParAdvResponse.PulseParAdvDTO;
        }
    }
}
