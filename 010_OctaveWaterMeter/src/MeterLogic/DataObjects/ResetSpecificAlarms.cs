/*
 * Pairs a flow alarm and a system alarm for one reset request; both fields must be set before
 * ToDTO converts each.
 */
using Octave.Communication.OctaveComm.Adapter.DataTypes;

namespace Octave.WaterMeter.MeterLogic.DataObjects
{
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
