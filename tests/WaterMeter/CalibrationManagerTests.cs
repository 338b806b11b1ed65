/*
 * Exercises the zero-flow and ACAM calibration managers resolved from Meter.Kernel, with
 * MeterSession connecting the tests' meter and passing its events to the managers or to a test's
 * handler. MeterSession.First turns a callback-based start into a blocking call that returns the
 * first value reported, within a timeout. The zero-flow tests cover a completed run, a refused
 * start, an error event and the 40-second timeout; InCalibration is checked afterwards because a
 * run left open would affect the tests that follow.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Ninject;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Tests.Communication;
using Octave.WaterMeter.AcamCalibration;
using Octave.WaterMeter.MeterLogic.DataObjects;
using Octave.WaterMeter.ZeroFlowCalibration;
using Xunit;

namespace Octave.Tests.WaterMeter
{
    /// <summary>
    /// Jobs 3 and 4: zero-flow and ACAM calibration through the kernel's managers, with the meter's events
    /// routed to them as 009 routes them (MeterServiceManager, AcamCalibrationUserControlViewModel).
    /// </summary>
    public class CalibrationManagerTests
    {
        private static ZeroFlowCalibrationManager ZeroFlow => Meter.Kernel.Get<ZeroFlowCalibrationManager>();
        private static AcamCalibrationManager Acam => Meter.Kernel.Get<AcamCalibrationManager>();

        /// <summary>
        /// First waits 30 seconds by default; the timeout test passes 60 seconds so the manager's
        /// own 40-second limit is reached first.
        /// </summary>
        private static (bool Success, float Speed, float Zero) StartZeroFlow(int cycles, float temperature, int timeoutMs = 30000) =>
            MeterSession.First<(bool, float, float)>(done => ZeroFlow.StartCalibration(cycles, temperature, (ok, dsos, dzc) => done((ok, dsos, dzc))), timeoutMs);

        [Fact]
        public void ZeroFlowCalibration_ReportsTheLastCalibrationEventsResults()
        {
            var events = new ConcurrentQueue<CalibrationCalculationEvent>();
            MeterSession.Connect(e => { if (e is CalibrationCalculationEvent c) events.Enqueue(c); });

            // Three cycles give three calibration events, only the last of them marked Last.
            var (success, speed, zero) = StartZeroFlow(3, 20f);

            // The stand-in's speed of sound at 20 degrees: 1402.4 + 5.04 T - 0.058 T^2.
            Assert.True(success);
            // 1402.4 + 5.04 * 20 - 0.058 * 400 = 1402.4 + 100.8 - 23.2 = 1480.0, compared to two
            // decimals.
            Assert.Equal(1480.0, speed, 2);
            Assert.Equal(0.05, zero, 4);
            Assert.False(ZeroFlow.InCalibration);
            Assert.Equal(new[] { false, false, true }, events.Select(e => e.Last));
        }

        [Fact]
        public void ZeroFlowCalibration_ARejectedStartFailsAtOnce()
        {
            MeterSession.Connect();

            // Zero cycles is refused: the callback reports failure with both results zero, and no
            // run is left open.
            Assert.Equal((false, 0f, 0f), StartZeroFlow(0, 20f));
            Assert.False(ZeroFlow.InCalibration);
        }

        [Fact]
        public void ZeroFlowCalibration_AnErrorEventEndsItAsFailed()
        {
            var meterDone = new ManualResetEventSlim();
            // With routeCalibration false the meter's own events do not reach the manager, so the
            // error event injected below is the only one it sees; the handler only notes when the
            // meter sends its last event.
            MeterSession.Connect(e => { if (e is CalibrationCalculationEvent c && c.Last) meterDone.Set(); }, routeCalibration: false);
            var result = MeterSession.First<(bool, float, float)>(done =>
            {
                ZeroFlow.StartCalibration(1, 20f, (ok, dsos, dzc) => done((ok, dsos, dzc)));
                while (!ZeroFlow.InCalibration) Thread.Sleep(10);
                // The error event is sent only after InCalibration is set, so it arrives while the
                // run is open.
                ZeroFlow.ReceivedCalibrationEvent(new CalibrationCalculationEvent { Error = ResponseStatus.Failure });
            });

            Assert.Equal((false, 0f, 0f), result);
            Assert.False(ZeroFlow.InCalibration);
            Assert.True(meterDone.Wait(2000)); // the stand-in's own event is sent, so none is left for later tests
        }

        [Fact]
        public void ZeroFlowCalibration_FailsWhenNoEventArrivesWithin40Seconds()
        {
            MeterSession.Connect(routeCalibration: false);
            var started = DateTime.Now;

            // No events reach the manager, so it gives up by itself; the elapsed time must fall
            // between 39 and 50 seconds.
            Assert.Equal((false, 0f, 0f), StartZeroFlow(1, 20f, 60000));
            Assert.InRange((DateTime.Now - started).TotalSeconds, 39, 50);
            // The timeout leaves InCalibration set (no stop is sent); a finished run clears it for later tests.
            MeterSession.Connect();
            // Its result is ignored; only the clearing of InCalibration matters here.
            StartZeroFlow(1, 20f);
        }

        [Fact]
        public void AcamCalibration_StartsReceivesItsEventsAndStops()
        {
            var events = new ConcurrentQueue<AcamCalibrationEvent>();
            // stopped is assigned inside the outer First before the start is sent, and the
            // complete event that calls it comes after the start.
            Action<ResponseStatus> stopped = null;
            MeterSession.Connect(e =>
            {
                if (!(e is AcamCalibrationEvent acam)) return;
                events.Enqueue(acam);
                Acam.ReceivedCalibrationEvent();
                // The event marked Complete triggers the stop, and the stop's status completes the
                // outer wait.
                if (acam.Complete) Acam.StopCalibration(s => stopped(s));
            });
            var (started, inCalibration) = (ResponseStatus.Failure, false);

            var stop = MeterSession.First<ResponseStatus>(done =>
            {
                stopped = done;
                // The start's own status is awaited inside the outer wait, and InCalibration is
                // read right after it, while the run is still going.
                started = MeterSession.First<ResponseStatus>(d => Acam.StartCalibration(new AcamAdvCnfg(new AcamAdvCnfgDTO { TriggerLevel = 7 }), s => d(s)));
                inCalibration = Acam.InCalibration;
            });

            Assert.Equal(ResponseStatus.Success, started);
            Assert.True(inCalibration);
            Assert.Equal(ResponseStatus.Success, stop);
            Assert.False(Acam.InCalibration);
            Assert.Equal(new[] { false, false, true }, events.Select(e => e.Complete));
        }

        [Fact]
        public void AcamCalibration_ARejectedStartReportsTheMetersStatus()
        {
            // While disconnected the meter cannot accept the start, so any status but Success is
            // expected.
            MeterSession.Disconnect();

            var status = MeterSession.First<ResponseStatus>(done => Acam.StartCalibration(new AcamAdvCnfg(new AcamAdvCnfgDTO()), s => done(s)));
            // An event arriving after a refused start must not mark a run as active.
            Acam.ReceivedCalibrationEvent();

            Assert.NotEqual(ResponseStatus.Success, status);
            Assert.False(Acam.InCalibration);
        }
    }
}
