/*
 * Runs calibration commands against a connected meter and checks the events it sends back. Connect
 * loads the configuration with a callback that pushes every meter event into the events queue, and
 * WaitFor polls that queue from the test thread. Tests that change stored values save them first
 * and write them back in finally, so later tests find the meter as it was.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.Service.Operations.AcamCalibration;
using Octave.Communication.Service.Operations.ZeroFlowCalibration;
using Xunit;

namespace Octave.Tests.Communication
{
    public class CalibrationTests
    {
        /// <summary>
        /// Concurrent because the callback adds events while the test thread reads them; xUnit
        /// creates a new class instance for each test, so each test starts with an empty queue.
        /// </summary>
        private readonly ConcurrentQueue<EventBase> events = new ConcurrentQueue<EventBase>();

        /// <summary>Connects with a callback that keeps the meter's events.</summary>
        private Octave.Communication.Service.DataObjects.ConfigurationDTO Connect()
        {
            var (status, configuration, _) = MeterOps.Load(events: events.Enqueue);
            Assert.Equal(ResponseStatus.Success, status);
            return configuration;
        }

        private bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            // Checks the condition every 50 ms until it holds or the deadline passes, and returns
            // false on timeout; callers assert true to wait for an event and false to show that
            // none came.
            for (var end = DateTime.Now.AddMilliseconds(ms); !condition(); Thread.Sleep(50))
            {
                if (DateTime.Now > end) return false;
            }
            return true;
        }

        [Fact]
        public void ZeroFlowCalibration_StartsSendsOneEventPerCycleUntilTheLast_StopsAndSavesTheResults()
        {
            var saved = Connect().CalibrationParametersMCUDTO;
            try
            {
                Assert.Equal(ResponseStatus.Success, MeterOps.Run(new StartZeroFlowCalibrationOperation(3, 20f)).OperationStatus);
                Assert.True(WaitFor(() => events.OfType<CalibrationCalculationEvent>().Any(e => e.Last)));
                var steps = events.OfType<CalibrationCalculationEvent>().ToList();
                // The steps are sorted because their arrival order is not checked; the 3 given to
                // the start operation matches the three steps 1, 2 and 3.
                Assert.Equal(new[] { 1, 2, 3 }, steps.Select(e => e.CurrentStep).OrderBy(step => step));
                Assert.Equal(1480.0f, steps.Single(e => e.Last).CalculationParameters.Speed, 2);
                Assert.Equal(ResponseStatus.Success, MeterOps.Run(new StopZeroFlowCalibrationOperation()).OperationStatus);

                var save = MeterOps.Run(new SaveZeroFlowCalibrationResultsOperation(1480.5f, 0.25f));

                Assert.Equal(ResponseStatus.Success, save.OperationStatus);
                // The save operation's first argument comes back as DSOS and its second as DZC.
                Assert.Equal((0.25, 1480.5), (save.CalibrationParametersMCUDTO.DZC, save.CalibrationParametersMCUDTO.DSOS));
            }
            finally
            {
                // Restores the saved values in the same DSOS-then-DZC argument order, then turns
                // meter events off.
                MeterOps.Run(new SaveZeroFlowCalibrationResultsOperation((float)saved.DSOS, (float)saved.DZC));
                MeterOps.Single(d => Meter.Service.SetEventsMode(new EventsOnOffDTO { OnOff = 0 }, d));
            }
        }

        [Fact]
        public void AcamCalibration_StartSendsMeasurementsUntilComplete_AndStopEndsItEarly()
        {
            Connect();

            Assert.Equal(ResponseStatus.Success, MeterOps.Run(new StartAcamCalibrationOperation(new AcamAdvCnfgDTO { TriggerLevel = 12 })).OperationStatus);
            Assert.True(WaitFor(() => events.OfType<AcamCalibrationEvent>().Any(e => e.Complete)));
            var measurements = events.OfType<AcamCalibrationEvent>().OrderBy(e => e.Index).ToList();
            Assert.Equal(new[] { 0, 1, 2 }, measurements.Select(e => e.Index));
            Assert.Equal(new[] { 1010, 1011 }, new int[] { measurements[0].AcamAmpItems[0].ValueUp, measurements[0].AcamAmpItems[0].ValueDown });

            // Empties the queue so that the check below sees only events from the second run.
            while (events.TryDequeue(out _)) { }
            Assert.Equal(ResponseStatus.Success, MeterOps.Run(new StartAcamCalibrationOperation(new AcamAdvCnfgDTO { TriggerLevel = 12 })).OperationStatus);
            Assert.Equal(ResponseStatus.Success, MeterOps.Run(new StopAcamCalibrationOperation()).OperationStatus);

            // Stopping right after starting must keep any Complete event from arriving within one
            // second.
            Assert.False(WaitFor(() => events.OfType<AcamCalibrationEvent>().Any(e => e.Complete), 1000));
        }

        [Fact]
        public void Stage2AndAccelerometerCalibrations_AreAccepted_AndTheAccelerometerReadsGravityOnZ()
        {
            MeterOps.Connected();

            var stage2 = MeterOps.Single(d => Meter.Service.Stage2Calibration(d));
            var accelerometer = MeterOps.Single(d => Meter.Service.DoAccelerometerCalibration(d));
            // The general response is cast so that the accelerometer data can be read.
            var parameters = (GetAccParamsResponse)MeterOps.Single(d => Meter.Service.GetAccelerometerParameters(d));

            Assert.Equal((MeterCommandType.Stage2Calibration, ResponseStatus.Success), (stage2.ResponseType, stage2.ResponseStatus));
            Assert.Equal((MeterCommandType.AccelerometerCalibration, ResponseStatus.Success), (accelerometer.ResponseType, accelerometer.ResponseStatus));
            var axes = parameters.AccmCurrentDataDTO.AccmData;
            // X and Y read 0 and Z reads 1000, the reading the test name calls gravity.
            Assert.Equal(new[] { 0, 0, 1000 }, new int[] { axes.unAxisX, axes.unAxisY, axes.unAxisZ });
        }

        [Fact]
        public void SetDflowStageTime_WritesTheStageTime_AndTheMeterReadsItBack()
        {
            MeterOps.Connected();
            // Kept so that the finally block can put the original stage time back.
            var saved = MeterOps.Load().Configuration.FlowStageTimeDTO.dflowStageTime;
            try
            {
                Assert.Equal(ResponseStatus.Success, MeterOps.Single(d => Meter.Service.SetDflowStageTime(1234, d)).ResponseStatus);

                // Reading the value back through a fresh configuration load shows that it was
                // stored.
                Assert.Equal(1234, (int)MeterOps.Load().Configuration.FlowStageTimeDTO.dflowStageTime);
            }
            finally
            {
                MeterOps.Single(d => Meter.Service.SetDflowStageTime(saved, d));
            }
        }
    }
}
