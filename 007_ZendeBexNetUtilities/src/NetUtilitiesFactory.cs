/*
 * Builds the HTTP sender, FTP client and TCP client, handing each constructor the dependencies it
 * is given; it keeps no state, so every call returns a new instance.
 */
using ZendeBex.Configuration;
using ZendeBex.ILog;
using ZendeBex.NetUtilities.Ftp;
using ZendeBex.NetUtilities.Http;
using ZendeBex.NetUtilities.Tcp;
using ZendeBex.TDDUtilities.Interfaces;
using System;

namespace ZendeBex.NetUtilities
{
    public class NetUtilitiesFactory : INetUtilitiesFactory
    {
        public HttpSender CreateHttpSender(ITddUtilitiesFactory tddFactory, int timeOutMilliseconds)
        {
            // Only this method checks its argument here; the FTP and TCP methods pass their
            // arguments straight to the constructors.
            if (tddFactory == null)
            {
                throw new ArgumentNullException(nameof(tddFactory));
            }
            return new HttpSender(tddFactory, timeOutMilliseconds);
        }

        public IFtpClient CreateFtpClient(IConfigRepository configRepository, ITddUtilitiesFactory tddUtilitiesFactory, ILoggerFactory loggerFactory)
        {
            return new FtpClient(configRepository, tddUtilitiesFactory, loggerFactory);
        }

        public ITcpClient CreateTcpClient(ITddUtilitiesFactory tddUtilitiesFactory, IConfigRepository configRepository, ILoggerFactory loggerFactory)
        {
            return new AtTcpClient(tddUtilitiesFactory, configRepository, loggerFactory);
        }
    }
}
