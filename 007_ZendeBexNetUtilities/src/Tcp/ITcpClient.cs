/*
 * Declares sending a text message asynchronously to an IP address and port, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ZendeBex.NetUtilities.Tcp
{
    /// <summary>
    /// Tcp发送客户端
    /// </summary>
    public interface ITcpClient
    {
        Task WriteAsync(string ip, int port, string message, CancellationToken cancellationToken);
    }
}
