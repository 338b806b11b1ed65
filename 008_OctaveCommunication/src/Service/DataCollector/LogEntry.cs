/*
 * Pairs a CommandExecution with a token string; the constructor stores both as given, without
 * checks, and the public setters let either be replaced later.
 */
using ZendeBex.DataCollector.Models;
using ZendeBex.Log;

namespace Octave.Communication.Service.DataCollector
{
    public class LogEntry
    {
        public CommandExecution CommandExecution { get; set; }
        public string Token { get; set; }

        public LogEntry(CommandExecution commandExecution,string token) {
            CommandExecution = commandExecution;
            Token = token;
        }
    }

}
