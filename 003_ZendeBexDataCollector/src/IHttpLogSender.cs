namespace ZendeBex.DataCollector
{
    using System.Threading.Tasks;

    /// <summary>
    /// An interface that defines HTTP sender for sending logs to data collector server.
    /// </summary>
    public interface IHttpLogSender
    {
        /// <summary>
        /// Sends log to data collector server.
        /// </summary>
        /// <param name="log">The log to be sent.</param>
        /// <param name="token">The sending token.</param>
        /// <returns>A task representing the sending operation.</returns>
        Task AsyncSendLog(string log, string token);
    }
}
