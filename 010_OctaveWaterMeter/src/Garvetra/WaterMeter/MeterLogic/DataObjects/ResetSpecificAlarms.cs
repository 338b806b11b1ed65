using Garvetra.Communication.GarvetraComm.Adapter.DataTypes;

namespace Garvetra.WaterMeter.MeterLogic.DataObjects
{
	/// <summary>
	/// Both fields must be set before ToDTO, since it calls ToDTO on each.
	/// </summary>
	public class ResetSpecificAlarms
	{
		public LogFlowAlarm FlowAlarm;
		public LogSysAlarm SysAlarm;

		public ResetSpecificAlarmDTO ToDTO()
		{
			return new ResetSpecificAlarmDTO
			{
				FlowAlarm = FlowAlarm.ToDTO(),
				SysAlarms = SysAlarm.ToDTO()
			};
		}
	}
}
