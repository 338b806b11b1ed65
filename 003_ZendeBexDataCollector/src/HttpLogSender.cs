/*
 * Posts one log as JSON to the configured endpoint with a bearer token header, and turns every
 * non-OK outcome into an exception. Only status 200 counts as success. A client error status
 * throws WebException, any other status throws a plain Exception, and an InvalidOperationException
 * from the request becomes a WebException. LogUploader treats WebException as a connection
 * problem.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using ZendeBex.CommonTools;
using ZendeBex.ILog;
using ZendeBex.NetUtilities.Http;

namespace ZendeBex.DataCollector
{
    public class HttpLogSender : IHttpLogSender
    {
        private readonly ILogger _logger;
        private readonly string _endpointUri;

        public HttpLogSender(ILoggerFactory loggerFactory, string endpointUri)
        {
            _logger = loggerFactory?.GetLogger(nameof(HttpLogSender));
            ArgumentHelper.ThrowArgumentException(new Dictionary<string, object>
            {
                {nameof(endpointUri), endpointUri},
                {nameof(loggerFactory), loggerFactory},

            }, _logger);
            _endpointUri = endpointUri;
        }

        public async Task AsyncSendLog(string log, string token)
        {
            try
            {
                // The token is appended as given after the Bearer prefix; for token abc the header
                // value is "Bearer abc".
                Dictionary<string, string> headers = new Dictionary<string, string>() { { "Authorization", "Bearer " + token } };

                var responseData = await HttpRequest.PostAsync(_endpointUri, HttpContentType.HttpContentJson,log,headers);

                if (responseData.ResponseStatusCode == HttpStatusCode.OK)
                {
                    return;
                }

                // The exceptions thrown in this block are caught by the general handler below,
                // logged a second time and rethrown unchanged, so their type still reaches the
                // caller.
                if (responseData.ResponseStatusCode.IsClientErrorRange())
                {
                    _logger.Error(string.Format("There was a problem sending the request to the server. status code {0}, message: {1}",
                        responseData.ResponseStatusCode, responseData.Response), nameof(AsyncSendLog));
                    throw new WebException("There was a server error");
                }
                else
                {
                    _logger.Error(string.Format("There was a server error. status code {0}, message: {1}", responseData.ResponseStatusCode, responseData.Response), nameof(AsyncSendLog));
                    throw new Exception("There was a server error");
                }
            }
            catch (InvalidOperationException e)
            {
                _logger.Error($"Could not get a server response , message: {e.Message}", nameof(AsyncSendLog));
                throw new WebException("There was a server error");
            }
            catch (Exception e)
            {
                _logger.Error($"Failed to send http request. error: {e.Message}", nameof(AsyncSendLog));
                throw;
            }
        }
    }
}
