/*
 * Creates the HTTP, FTP and TCP clients, and each method takes an ITddUtilitiesFactory. The FTP
 * and TCP methods also receive configuration and logging sources. The HTTP method returns the
 * concrete sender type and takes a timeout in milliseconds.
 */
using ZendeBex.Configuration;
using ZendeBex.ILog;
using ZendeBex.NetUtilities.Ftp;
using ZendeBex.NetUtilities.Http;
using ZendeBex.NetUtilities.Tcp;
using ZendeBex.TDDUtilities.Interfaces;

namespace ZendeBex.NetUtilities
{
    public interface INetUtilitiesFactory
    {
        HttpSender CreateHttpSender(ITddUtilitiesFactory tddFactory, int timeOutMilliseconds);

        IFtpClient CreateFtpClient(IConfigRepository configRepository, ITddUtilitiesFactory tddUtilitiesFactory, ILoggerFactory loggerFactory);

        ITcpClient CreateTcpClient(ITddUtilitiesFactory tddUtilitiesFactory, IConfigRepository configRepository, ILoggerFactory loggerFactory);
    }
}
