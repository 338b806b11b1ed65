namespace ZendeBex.DataCollector.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A class that represents the command execution.
    /// </summary>
    public class CommandExecution
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="id">The Guid as a string. Used as a unique identifier.</param>
        /// <param name="time">The execution time in UTC.</param>
        /// <param name="commandId">The command ID.</param>
        /// <param name="commandName">The command name.</param>
        /// <param name="commandMethod">The command method used.</param>
        /// <param name="commandResult">The command result.</param>
        /// <param name="unitResults">A list of unit results where each unit result contains Unit ID, Input parameters, Output parameters and unit result.</param>
        public CommandExecution(
            string userName,
            string id,
            DateTime time,
            string commandId,
            string commandName,
            string commandMethod,
            string commandResult,
            IList<UnitExecution> unitResults)
        {
            // Nothing is validated here; a null id or unit list is stored as is.
            UserName = userName;
            Id = id;
            Time = time;
            CommandId = commandId;
            CommandName = commandName;
            CommandMethod = commandMethod;
            CommandResult = commandResult;
            // The list is held by reference, so changes the caller makes later show up in this
            // object and in any send copy built from it.
            UnitResults = unitResults;
        }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Gets the Guid as a string. Used as a unique identifier.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the execution time in UTC.
        /// </summary>
        public DateTime Time { get; }

        /// <summary>
        /// Gets the command ID.
        /// </summary>
        public string CommandId { get; }

        /// <summary>
        /// Gets the command name.
        /// </summary>
        public string CommandName { get; }

        /// <summary>
        /// Gets the command method used.
        /// </summary>
        public string CommandMethod { get; }

        /// <summary>
        /// Gets the command result.
        /// </summary>
        public string CommandResult { get; }

        /// <summary>
        /// Gets a list of unit results where each unit result contains Unit ID, Input parameters, Output parameters and unit result.
        /// </summary>
        public IList<UnitExecution> UnitResults { get; }
    }
}
