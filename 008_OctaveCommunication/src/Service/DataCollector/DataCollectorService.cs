/*
 * Sends a record of each device command to an external data collector. ConnectToDataCollector must
 * run first, because it creates the collector that every LogDeviceCommand overload uses. Each
 * overload wraps one execution for the current device in a CommandExecution. The user, user id,
 * device id and token come from static values on OctaveCommWrapper. The overloads differ only in
 * which input and output dictionaries they fill. Errors are written to the log and never passed to
 * the caller.
 */
using System;
using System.Collections.Generic;
using ZendeBex.DataCollector;
using ZendeBex.DataCollector.Models;
using Octave.Communication.OctaveComm.Adapter;
using Octave.Communication.OctaveComm.Wrapper;
using log4net;
using ZendeBex.Log;
using ZendeBex.Configuration;

namespace Octave.Communication.Service.DataCollector
{
    public class DataCollectorService
    {
        /// <summary>
        /// Stays null until ConnectToDataCollector runs. A LogDeviceCommand call made before that
        /// fails inside its try block and is only logged.
        /// </summary>
        private IDataCollector dataCollector;
        private static readonly ILog Log = LogManager.GetLogger(typeof(DataCollectorService));

        public void ConnectToDataCollector()
        {
            // Repeated calls keep the existing collector instead of building a new one.
            if (dataCollector == null)
            {
                DataCollectorFactory dataCollectorFactory =
                    new DataCollectorFactory(
                        new AppConfigRepository(new ZendeBex.Log.LoggerFactory()),
                        new ZendeBex.Log.LoggerFactory());

                dataCollector = dataCollectorFactory.CreateDataCollector();
            }
        }

        public void LogDeviceCommand(OCTAVE_COMMANDS command, object input, string result)
        {
            try
            {
                List<UnitExecution> unitExections = new List<UnitExecution>();
                // The input object is turned into a dictionary. The output dictionary stays empty
                // because this overload has no output object.
                UnitExecution cmd = new UnitExecution(
                    OctaveCommWrapper.DeviceId,
                    StructConverter.ConvertToDictionary(input),
                    new Dictionary<string, string>(),
                    result);
                unitExections.Add(cmd);

                // Both the command's numeric value and its enum name are sent. The type is fixed
                // as "unicast", and the timestamp is local time.
                CommandExecution commandExecution = new CommandExecution(
                    OctaveCommWrapper.UserName,
                    OctaveCommWrapper.Userid,
                    DateTime.Now,
                    ((int)command).ToString(),
                    command.ToString(),
                    "unicast",
                    result,
                    unitExections);

                // The session token is read when this call runs, so the record carries whatever
                // token the wrapper holds at that moment.
                dataCollector.LogCommandExecution(commandExecution, OctaveCommWrapper.Token);
            }
            catch (Exception ex)
            {
                // Failures in dictionary conversion, record building or sending all end here and
                // are only logged, so logging never interrupts the command it describes.
                Log.Error(ex);
            }
        }

        public void LogDeviceCommand(OCTAVE_COMMANDS command, string result)
        {
            try
            {
                List<UnitExecution> unitExections = new List<UnitExecution>();
                // Overload with no input or output data: both dictionaries are empty and only the
                // result string is sent.
                UnitExecution cmd = new UnitExecution(OctaveCommWrapper.DeviceId,
                    new Dictionary<string, string>(), new Dictionary<string, string>(), result);
                unitExections.Add(cmd);

                CommandExecution commandExecution = new CommandExecution(
                    OctaveCommWrapper.UserName,
                    OctaveCommWrapper.Userid,
                    DateTime.Now,
                    ((int)command).ToString(),
                    command.ToString(),
                    "unicast",
                    result,
                    unitExections);

                dataCollector.LogCommandExecution(commandExecution, OctaveCommWrapper.Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        public void LogDeviceCommand(OCTAVE_COMMANDS command, object input, object output, string result)
        {
            try
            {
                List<UnitExecution> unitExections = new List<UnitExecution>();
                // Both the input and output objects are converted, which makes this the only
                // overload that records what the device returned.
                UnitExecution cmd = new UnitExecution(
                    OctaveCommWrapper.DeviceId,
                    StructConverter.ConvertToDictionary(input),
                    StructConverter.ConvertToDictionary(output),
                    result);
                unitExections.Add(cmd);

                CommandExecution commandExecution = new CommandExecution(
                    OctaveCommWrapper.UserName,
                    OctaveCommWrapper.Userid,
                    DateTime.Now,
                    ((int)command).ToString(),
                    command.ToString(),
                    "unicast",
                    result,
                    unitExections);

                dataCollector.LogCommandExecution(commandExecution, OctaveCommWrapper.Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
