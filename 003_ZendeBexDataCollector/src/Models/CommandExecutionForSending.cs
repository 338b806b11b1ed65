namespace ZendeBex.DataCollector.Models
{
    using System;

    using static ZendeBex.DataCollector.Helpers.MessageTypes;

    /// <summary>
    /// A class that represents the command execution in a sending mode where it has the device ID and the application name.
    /// </summary>
    public class CommandExecutionForSending : CommandExecution
    {
        /// <summary>
        /// The message type.<para/>
        /// This field cannot be edited by the user because its used for formatting purposes.
        /// </summary>
        public readonly string MessageType = COMMAND_EXECUTION;

        /// <summary>
        /// Gets the device ID.
        /// </summary>
        public Guid DeviceId { get; }

        /// <summary>
        /// Gets the application name.
        /// </summary>
        public string ApplicationName { get; }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="commandExecution">The command execution.</param>
        /// <param name="deviceId">The device ID.</param>
        /// <param name="applicationName">The application name.</param>
        public CommandExecutionForSending(CommandExecution commandExecution, Guid deviceId, string applicationName)
            : base(commandExecution.UserName, 
                  commandExecution.Id,
                  commandExecution.Time, 
                  commandExecution.CommandId,
                  commandExecution.CommandName,
                  commandExecution.CommandMethod,
                  commandExecution.CommandResult,
                  commandExecution.UnitResults)
        {
            // The base call copies each value from the given execution, sharing its UnitResults
            // list; a null commandExecution throws before this line runs.
            DeviceId = deviceId;
            // MessageType is fixed per class so the formatter can tell records apart; it is set by
            // the initializer before the base constructor runs.
            ApplicationName = applicationName;
        }
    }
}
