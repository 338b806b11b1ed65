/*
 * Writes a group of display-related meter settings through the adapter: display properties, event
 * type, LCD type and temperature configuration. When units have changed, it also writes module
 * interface configurations and refreshes alarm, flow-limit and pulse data. Callers build it with
 * one of two constructors and may call SetModuleUnits before DoOperation to supply the unit-change
 * inputs. DoOperation makes its adapter calls in a fixed order and returns on the first failure,
 * keeping only the Result properties assigned so far. Results come from reads after writing when
 * the shared read-after-set flag is on, and otherwise from the DTOs passed in.
 */
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.DataTypes.Sonata;
using Octave.Communication.OctaveComm.Adapter.Responses;

namespace Octave.Communication.Service.Operations.Set
{
    public class SetSonataDisplaySettingsOperation : OperationBase
    {
        private readonly DisplayPropertiesDTO m_displayPropertiesDTO;
        public DisplayPropertiesDTO DisplayPropertiesDTOResult { get; private set; }


        public FlowLimitDTO FlowLimitDTOResult { get; private set; }

        public FlowAlarmDTO FlowAlarmDTOResult { get; private set; }

        private readonly MeterEventTypeDTO m_meterEventTypeDTO;
        public MeterEventTypeDTO MeterEventTypeDTOResult { get; private set; }

        private EncoderInterfaceDTO m_encoderInterfaceDTO;
        public EncoderInterfaceDTO EncoderInterfaceDTOResult { get; private set; }
        public EncoderExtInterfaceDTO EncoderExtInterfaceDTOResult { get; private set; }

        private A3GConfigurationDTO m_a3GConfigurationDTO;
        public A3GConfigurationDTO A3GConfigurationDTOResult { get; private set; }

        private readonly LCDTypeDTO m_lcdTypeDTO;
        public LCDTypeDTO LCDTypeDTOResult { get; private set; }
       
        private WmbusCfgDTO m_wmbusCfgDTO;
        public WmbusCfgDTO WmbusCfgDTOResult { get; private set; }

        /// <summary>
        /// Gates the whole module block in DoOperation. Only SetModuleUnits sets it, so without
        /// that call the block is skipped.
        /// </summary>
        private bool m_unitsChanged;

        public AlarmCfgDTO AlarmCfgDTOResult { get; private set; }

        public PulseParAdvDTO PulseParAdvDTOResult { get; private set; }

        /// <summary>
        /// When true, the units block skips reading the advanced pulse parameters, so
        /// PulseParAdvDTOResult stays null. Only the longer constructor can set it.
        /// </summary>
        public bool IsAllegro { get; private set; }

        private readonly AllegroConfigDTO m_AllegroConfigDTO;

        private MainHostConfigDTO m_MainHostConfigDTO;

        private EncoderExtInterfaceDTO m_EncoderExtInterfaceDTO;

        public TemperatureConfigDTO TemperatureConfigDTOResult { get; private set; }

        private readonly TemperatureConfigDTO m_TemperatureConfigDTO;

        /// <summary>
        /// Shorter form without Allegro, main host, extended encoder or temperature inputs.
        /// IsAllegro is false and the temperature write is skipped.
        /// </summary>
        public SetSonataDisplaySettingsOperation(DisplayPropertiesDTO pDisplayPropertiesDTO,
            MeterEventTypeDTO pMeterEventTypeDTO, LCDTypeDTO pLCDTypeDTO)
        {
            m_displayPropertiesDTO = pDisplayPropertiesDTO;
            m_meterEventTypeDTO = pMeterEventTypeDTO;
            m_lcdTypeDTO = pLCDTypeDTO; 
        }

        /// <summary>
        /// SetModuleUnits later replaces the main host and extended encoder DTOs given here, even
        /// with null.
        /// </summary>
        public SetSonataDisplaySettingsOperation(DisplayPropertiesDTO pDisplayPropertiesDTO, MeterEventTypeDTO pMeterEventTypeDTO,
           LCDTypeDTO pLCDTypeDTO, AllegroConfigDTO pAllegroConfigDTO, MainHostConfigDTO pMainHostConfigDTO, bool isAllegro, EncoderExtInterfaceDTO pEncoderExtInterfaceDTO, TemperatureConfigDTO pTemperatureConfigDTO)
        {
            m_displayPropertiesDTO = pDisplayPropertiesDTO;
            m_meterEventTypeDTO = pMeterEventTypeDTO;
            m_lcdTypeDTO = pLCDTypeDTO;
            m_AllegroConfigDTO = pAllegroConfigDTO;
            IsAllegro = isAllegro;
            m_MainHostConfigDTO = pMainHostConfigDTO;
            m_EncoderExtInterfaceDTO = pEncoderExtInterfaceDTO;
            m_TemperatureConfigDTO = pTemperatureConfigDTO;
        }


        /// <summary>
        /// Takes effect only if called before DoOperation. With unitChanged false the DTOs are
        /// stored but not written. They still decide which encoder, 3G and wM-Bus settings are read
        /// back when read-after-set is on, and they are echoed as Results when it is off.
        /// </summary>
        public void SetModuleUnits(bool unitChanged, EncoderInterfaceDTO pEncoderInterfaceDTO, 
            A3GConfigurationDTO pA3GConfigurationDTO, WmbusCfgDTO pWmbusCfgDTO, MainHostConfigDTO pMainHostConfigDTO, EncoderExtInterfaceDTO pEncoderExtInterfaceDTO)
        {
            m_unitsChanged = unitChanged;
            m_encoderInterfaceDTO = pEncoderInterfaceDTO;
            m_a3GConfigurationDTO = pA3GConfigurationDTO;
            m_wmbusCfgDTO = pWmbusCfgDTO;
            m_MainHostConfigDTO = pMainHostConfigDTO;
            m_EncoderExtInterfaceDTO = pEncoderExtInterfaceDTO;
        }



        override internal void DoOperation(MeterCommAdapter pOctaveCommAdapter)
        {
            // Writes go in this order: display properties, event type, LCD type, temperature. Each
            // one runs only when its DTO is not null.
            if (m_displayPropertiesDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetDisplayProperties(m_displayPropertiesDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }

            if (m_meterEventTypeDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetEventType(m_meterEventTypeDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }

            if (m_lcdTypeDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetSonataLCDType(m_lcdTypeDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }
            if (m_TemperatureConfigDTO != null)
            {
                GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetTemperatureConfig(m_TemperatureConfigDTO);
                if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                    return;
            }

            // Unit-change block. It first writes whichever module configurations were supplied,
            // then reads flow alarms, flow limits and alarm configuration.
            if (m_unitsChanged)
            {

                    // Save changes
                    if (m_encoderInterfaceDTO != null)
                    {
                        GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetEncoderInterface(m_encoderInterfaceDTO);
                        if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                            return;
                    }

                    if (m_a3GConfigurationDTO != null)
                    {
                        GeneralResponse TGeneralResponse = pOctaveCommAdapter.Set3GConfiguration(m_a3GConfigurationDTO);
                        if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                            return;
                    }

                    if (m_wmbusCfgDTO != null)
                    {
                        GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetWmbusConfiguration(m_wmbusCfgDTO);
                        if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                            return;
                    }

                    if (m_MainHostConfigDTO != null)
                    {
                        GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetMainHostConfig(m_MainHostConfigDTO);
                        if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                            return;
                    }

                    if (m_EncoderExtInterfaceDTO != null)
                    {
                        GeneralResponse TGeneralResponse = pOctaveCommAdapter.SetEncoderExtInterface(m_EncoderExtInterfaceDTO);
                        if (CheckForErrorAndUpdateStatus(TGeneralResponse))
                            return;
                    }

                    // These three reads run whenever units changed, whatever the read-after-set
                    // flag says. Their results are stored only after the pulse and extended
                    // encoder reads below also succeed.
                    GetFlowAlarmsResponse TGetFlowAlarmsResponse = pOctaveCommAdapter.GetFlowAlarms();
                    if (CheckForErrorAndUpdateStatus(TGetFlowAlarmsResponse))
                        return;

                    GetFlowLimitsResponse TGetFlowLimitResponse = pOctaveCommAdapter.GetFlowLimits();
                    if (CheckForErrorAndUpdateStatus(TGetFlowLimitResponse))
                        return;

                    GetAlarmConfigResponse TGetAlarmConfigResponse = pOctaveCommAdapter.GetAlarmConfig();
                    if (CheckForErrorAndUpdateStatus(TGetAlarmConfigResponse))
                        return;

                // Allegro meters skip the advanced pulse read. For example, with IsAllegro true
                // the flow alarm, flow limit and alarm config Results are still filled, but
                // PulseParAdvDTOResult is not.
                if (!IsAllegro)
                {
                    GetPulseParametersAdvResponse TGetPulseParametersAdvResponse = pOctaveCommAdapter.GetPulseParametersAdv();
                    if (CheckForErrorAndUpdateStatus(TGetPulseParametersAdvResponse))
                        return;

                    PulseParAdvDTOResult = TGetPulseParametersAdvResponse.PulseParAdvDTO;
                }
                // With read-after-set also on, the extended encoder interface is read here and
                // again in the read-after-set block, and the second value replaces this one.
                if (m_EncoderExtInterfaceDTO != null)
                {
                    GetEncoderExtInterfaceResponse TGetEncoderExtInterfaceResponse = pOctaveCommAdapter.GetEncoderExtInterface();
                    if (CheckForErrorAndUpdateStatus(TGetEncoderExtInterfaceResponse))
                        return;

                    EncoderExtInterfaceDTOResult = TGetEncoderExtInterfaceResponse.EncoderExtInterfaceDTO;
                }
               
                    // Assigned together at the end, so any failure after the three reads leaves
                    // all three Results unset.
                    FlowAlarmDTOResult = TGetFlowAlarmsResponse.FlowAlarmDTO;
                    FlowLimitDTOResult = TGetFlowLimitResponse.FlowLimitDTO;
                    AlarmCfgDTOResult = TGetAlarmConfigResponse.AlarmConfigDTO;
      
            }

            // Display properties and event type are always read back. Encoder, extended encoder,
            // 3G and wM-Bus settings are read only when a DTO for them was supplied, and their
            // Results are assigned as each read succeeds. A later failure therefore leaves earlier
            // ones set.
            if (m_readAfterSet)
            {
                GetDisplayPropertiesResponse TGetDisplayPropertiesResponse = pOctaveCommAdapter.GetDisplayProperties();
                if (CheckForErrorAndUpdateStatus(TGetDisplayPropertiesResponse))
                    return;

                GetEventTypeResponse TGetMeterEventTypeResponse = pOctaveCommAdapter.GetEventType();
                if (CheckForErrorAndUpdateStatus(TGetMeterEventTypeResponse))
                    return;

                if (m_encoderInterfaceDTO != null)
                {
                    GetEncoderInterfaceResponse TGetEncoderInterfaceResponse = pOctaveCommAdapter.GetEncoderInterface();
                    if (CheckForErrorAndUpdateStatus(TGetEncoderInterfaceResponse))
                        return;

                    EncoderInterfaceDTOResult = TGetEncoderInterfaceResponse.EncoderInterfaceDTO;
                }

                if (m_EncoderExtInterfaceDTO != null)
                {
                    GetEncoderExtInterfaceResponse TGetEncoderExtInterfaceResponse = pOctaveCommAdapter.GetEncoderExtInterface();
                    if (CheckForErrorAndUpdateStatus(TGetEncoderExtInterfaceResponse))
                        return;

                    EncoderExtInterfaceDTOResult = TGetEncoderExtInterfaceResponse.EncoderExtInterfaceDTO;
                }

                if (m_a3GConfigurationDTO != null)
                {
                    Get3GConfigurationResponse TGet3GConfigurationResponse = pOctaveCommAdapter.Get3GConfiguration();
                    if (CheckForErrorAndUpdateStatus(TGet3GConfigurationResponse))
                        return;

                    A3GConfigurationDTOResult = TGet3GConfigurationResponse.A3GConfigurationDTO;
                }

                if (m_wmbusCfgDTO != null)
                {
                    GetWmbusConfigResponse TGetWmbusConfigResponse = pOctaveCommAdapter.GetWmbusConfiguration();
                    if (CheckForErrorAndUpdateStatus(TGetWmbusConfigResponse))
                        return;

                    WmbusCfgDTOResult = TGetWmbusConfigResponse.WmbusCfgDTO;
                }


                // LCD type and temperature configuration are read even when no DTO for them was
                // written. On the shorter constructor, for example, TemperatureConfigDTOResult is
                // still filled from the meter.
                GetSonataLCDTypeResponse TGetSonataLCDTypeResponse = pOctaveCommAdapter.GetSonataLCDType();
                if (CheckForErrorAndUpdateStatus(TGetSonataLCDTypeResponse))
                    return;

                GetTemperatureConfigResponse TGetTemperatureConfigResponse = pOctaveCommAdapter.GetTemperatureConfig();
                if (CheckForErrorAndUpdateStatus(TGetTemperatureConfigResponse))
                    return;

                // These four Results are set only if every read in this block succeeded.
                DisplayPropertiesDTOResult = TGetDisplayPropertiesResponse.DisplayPropertiesDTO;
                MeterEventTypeDTOResult = TGetMeterEventTypeResponse.EventTypeDTO;
                LCDTypeDTOResult = TGetSonataLCDTypeResponse.LCDTypeDTO;
                TemperatureConfigDTOResult = TGetTemperatureConfigResponse.TemperatureConfigDTO;

            }
            else
            {
                // Without read-back, Results echo the inputs. EncoderExtInterfaceDTOResult is not
                // copied here, so it holds a value only if the units block read it.
                WmbusCfgDTOResult = m_wmbusCfgDTO;
                A3GConfigurationDTOResult = m_a3GConfigurationDTO;
                EncoderInterfaceDTOResult = m_encoderInterfaceDTO;
                DisplayPropertiesDTOResult = m_displayPropertiesDTO;
                MeterEventTypeDTOResult = m_meterEventTypeDTO;
                LCDTypeDTOResult = m_lcdTypeDTO;
                TemperatureConfigDTOResult = m_TemperatureConfigDTO;
            }
        }

    }
}
