/*
 * Groups function-level settings into one mutable object: simulation, events, holidays, security,
 * temperature, sleep mode, LCD type and test mode. SimulationParametersDTO, MeterEventTypeDTO and
 * SecurityConfigurationDTO match what the simulation, display and security Get operations expose.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.Communication.Service.DataObjects
{
    public class FunctionsDTO
    {
        public SimulationParametersDTO SimulationParametersDTO { get; set; }
        public MeterEventTypeDTO MeterEventTypeDTO { get; set; }
        public HolidayDTO HolidayDTO { get; set; }
        public SecurityConfigurationDTO SecurityConfigurationDTO { get; set; }
        public SecurityPasswordsDTO SecurityPasswordsDTO { get; set; }
        public SecurityLevelDTO SecurityLevelDTO { get; set; }
        public TemperatureConfigDTO TemperatureConfigDTO { get; set; }
        public SleepModeCfgDTO SleepModeCfgDTO { get; set; }
        public LCDTypeDTO LCDTypeDTO { get; set; }
        public TestModeDTO TestModeDTO  { get; set; }

    }
}
