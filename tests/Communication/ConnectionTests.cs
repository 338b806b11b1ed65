/*
 * Drives the meter communication service through the shared kernel in Meter and checks connection
 * handling and usage reporting. Session wraps the service's callback-style calls so each test
 * blocks on Meter.Await until the completion delegate fires, and it signs in afresh before
 * operations that need an open connection. ConnectionTests checks that closing a connection is
 * reported, ends the session and stops event delivery. UsageRecordTests sets the wrapper's static
 * credentials, runs a command and inspects what the loopback collector received. All tests share
 * one service and one meter, so each one sets up the connection state it needs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Adapter.DataTypes;
using Octave.Communication.OctaveComm.Adapter.Responses;
using Octave.Communication.OctaveComm.Wrapper;
using Octave.Communication.Service.Delegates;
using Octave.Communication.Service.Operations;
using Octave.Tests.ZendeBex;
using Xunit;

namespace Octave.Tests.Communication
{
    /// <summary>The program's session steps for the service tests: sign in and keep the connection, run single operations and pages.</summary>
    internal static class Session
    {
        /// <summary>
        /// Blocks until the service reports the close and returns only its status; the command type
        /// handed to the callback is dropped.
        /// </summary>
        public static ResponseStatus Disconnect() =>
            Meter.Await<ResponseStatus>(done => Meter.Service.Disconnect((type, status) => done(status)));

        /// <summary>Signs in on a fresh connection that stays open, as the program does before its pages.</summary>
        public static void SignIn()
        {
            // A connection left open by an earlier test is closed first, so authentication always
            // starts from a closed state.
            if (Meter.Service.IsConnected()) Disconnect();
            // Signs in with the single role name admin2; the parameters handed to the callback are
            // ignored and only the status is waited for.
            var status = Meter.Await<ResponseStatus>(done =>
                Meter.Service.AuthenticateUser(new List<string> { "admin2" }, Meter.Connection, (type, s, parameters) => done(s), false));
            Assert.Equal(ResponseStatus.Success, status);
        }

        /// <summary>Signs in and loads the meter with an event callback, as the program's main window does.</summary>
        public static ConcurrentQueue<EventBase> ConnectWithEvents()
        {
            SignIn();
            // A ConcurrentQueue lets the service's event callback enqueue while the test reads the
            // same queue.
            var events = new ConcurrentQueue<EventBase>();
            var status = Meter.Await<ResponseStatus>(done =>
                Meter.Service.ConnectAndAcquireMeterData(Meter.Connection, _ => { }, (t, s, c, f) => done(s), events.Enqueue));
            Assert.Equal(ResponseStatus.Success, status);
            return events;
        }

        /// <summary>
        /// Sends 1 to turn events on and 0 to turn them off, and fails the test unless the meter
        /// answers Success.
        /// </summary>
        public static void SetEventsMode(bool on) =>
            Assert.Equal(ResponseStatus.Success, Run<MeterResponseBase>(done =>
                Meter.Service.SetEventsMode(new EventsOnOffDTO { OnOff = on ? (byte)1 : (byte)0 }, done)).ResponseStatus);

        /// <summary>
        /// Adapts a single-operation call to Meter.Await by giving the call a completion delegate;
        /// the response is cast to T, so a wrong T throws InvalidCastException.
        /// </summary>
        public static T Run<T>(Action<SingleOperationCompletedDelegate> call) where T : MeterResponseBase =>
            (T)Meter.Await<MeterResponseBase>(done => call(response => done(response)));

        /// <summary>
        /// Waits for the operation's callback, then returns the instance that was passed in rather
        /// than the one the callback hands back; callers read the results off it.
        /// </summary>
        public static T Execute<T>(T operation) where T : OperationBase
        {
            Meter.Await<OperationBase>(done => Meter.Service.ExecuteOperationAsync(operation, o => done(o)));
            return operation;
        }
    }

    // Disconnect and IsConnected.
    public class ConnectionTests
    {
        [Fact]
        public void Disconnect_ClosesTheSignedInConnection_AndASecondDisconnectFails()
        {
            Session.SignIn();
            Assert.True(Meter.Service.IsConnected());

            // Both callback values are captured so the close is checked as a CloseConnection
            // command, not only as a success.
            var (type, status) = Meter.Await<(MeterCommandType, ResponseStatus)>(done =>
                Meter.Service.Disconnect((t, s) => done((t, s))));

            Assert.Equal((MeterCommandType.CloseConnection, ResponseStatus.Success), (type, status));
            Assert.False(Meter.Service.IsConnected());
            // A second close on the already closed connection has to come back as Failure.
            Assert.Equal(ResponseStatus.Failure, Session.Disconnect());
            // A refused events-mode change is answered too, not left waiting.
            Assert.NotEqual(ResponseStatus.Success, Meter.Await<MeterResponseBase>(done =>
                Meter.Service.SetEventsMode(new EventsOnOffDTO { OnOff = 1 }, r => done(r)), 5000).ResponseStatus);
        }

        [Fact]
        public void Disconnect_TurnsEventsModeOff_SoNoMoreEventsOrLcdUpdatesArrive()
        {
            var events = Session.ConnectWithEvents();
            Session.SetEventsMode(true);
            // Events mode is only taken as working once an LCD update has arrived, which gives a
            // baseline before disconnecting.
            TestConfig.WaitFor(() => events.Any(e => e.EventObjectType == EventObjectType.LCDUpdate), "an LCD update");

            Assert.Equal(ResponseStatus.Success, Session.Disconnect());
            // The first pause lets events already in flight arrive before the queue is drained.
            Thread.Sleep(1500);
            while (events.TryDequeue(out _)) { }
            // The second pause is the window in which no new event may arrive; anything enqueued
            // during it fails Assert.Empty.
            Thread.Sleep(2500);

            Assert.Empty(events);
        }
    }

    // A device command's usage record reaches the data collector endpoint.
    public class UsageRecordTests
    {
        [Fact]
        public void DeviceCommands_ArePostedToTheDataCollector_WithoutThePassword()
        {
            // A fresh user id tags this run's records, so requests left at the collector by
            // earlier tests are not matched.
            var userId = Guid.NewGuid().ToString("N");
            // These static wrapper fields supply the bearer token and user name that the records
            // are sent with; the finally block clears them.
            OctaveCommWrapper.Token = "technician-token";
            OctaveCommWrapper.UserName = "technician";
            OctaveCommWrapper.Userid = userId;
            try
            {
                Session.SignIn();
                Assert.Equal(ResponseStatus.Success, Session.Run<GetPressureValueResponse>(Meter.Service.GetPressureValue).ResponseStatus);

                // Finds the first collector request that carries this run's user id and whose JSON
                // CommandName matches; returns null until that request has arrived.
                Func<string, LoopbackHttpServer.Request> posted = name => Meter.Collector.Requests.FirstOrDefault(r =>
                    r.Body.Contains(userId) && (string)JObject.Parse(r.Body)["CommandName"] == name);
                // Records are posted asynchronously, so the test polls until both the pressure
                // read and the sign-in password check have been posted.
                TestConfig.WaitFor(() => posted("MSI_GET_PRESSURE") != null && posted("MSI_CHECKPASSWORD") != null, "the commands' records");

                var request = posted("MSI_GET_PRESSURE");
                var record = JObject.Parse(request.Body);
                // The method and the Authorization header are joined into one string so a single
                // assertion checks both.
                Assert.Equal("POST Bearer technician-token", request.Method + " " + request.Headers["Authorization"]);
                Assert.Equal(("CommandExecution", "technician", "Success"), ((string)record["MessageType"], (string)record["UserName"], (string)record["CommandResult"]));
                Assert.Equal(((int)OCTAVE_COMMANDS.MSI_GET_PRESSURE).ToString(), (string)record["CommandId"]);
                // The pressure record's first unit result carries the value 3, the same value
                // PressureValue_IsReadFromTheMeter expects from the meter.
                Assert.Equal("3", (string)record["UnitResults"][0]["InputParameters"]["value"]);
                // The password-check record must not contain the admin2 string that SignIn passed
                // in.
                Assert.DoesNotContain("admin2", posted("MSI_CHECKPASSWORD").Body);
            }
            finally
            {
                // The chained assignment clears all three static fields even when an assertion
                // above failed.
                OctaveCommWrapper.Token = OctaveCommWrapper.UserName = OctaveCommWrapper.Userid = null;
            }
        }
    }
}
