/*
 * Drives the static HttpRequest calls and an HttpSender from the factory against a
 * LoopbackHttpServer that records each request. The tests compare what the server saw and how each
 * call reports a server error or network failure. Seen turns the recorded request at an index into
 * one line. Because requests are compared by index, the calls are made one after another. Each
 * test owns its server, and Dispose closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZendeBex.NetUtilities;
using ZendeBex.NetUtilities.Http;
using ZendeBex.TDDUtilities;

namespace Octave.Tests.ZendeBex
{
    // The static HttpRequest calls and the factory's HttpSender against a loopback listener.
    public class HttpTests : IDisposable
    {
        private readonly LoopbackHttpServer _server = new LoopbackHttpServer();

        private string Seen(int index)
        {
            // The queue enumerates in enqueue order, so the index matches the order of the calls.
            var r = _server.Requests.ElementAt(index);
            // Absent headers leave empty slots, and TrimEnd drops the trailing spaces when auth
            // and body are empty. That is why the expected lines keep double or triple spaces in
            // the middle.
            return $"{r.Method} {r.Url} {r.Headers["Content-Type"]} {r.Headers["Authorization"]} {r.Body}".TrimEnd();
        }

        [Fact]
        public async Task GetAndPost_ReachTheServer_AndReturnItsReply()
        {
            // The expected Basic header for user "u" and password "p".
            var basic = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes("u:p"));
            var sender = new NetUtilitiesFactory().CreateHttpSender(new TddUtilitiesFactory(), 5000);

            // Passing credentials adds that Basic header. The async call below passes null and
            // sends no Authorization header.
            Assert.Equal("reply", HttpRequest.RequestGet(_server.Url + "get", "u", "p"));
            Assert.Equal("reply", HttpRequest.RequestPost(_server.Url + "post", HttpContentType.HttpContentPairs, "a=1", "u", "p"));
            Assert.Equal("reply", await HttpRequest.RequestPostAsync(_server.Url + "async", HttpContentType.HttpContentJson, "{}", null, null));
            var posted = await HttpRequest.PostAsync(_server.Url + "data", HttpContentType.HttpContentJsonPatch, "[]",
                new Dictionary<string, string> { ["Authorization"] = "Bearer t" });
            var put = await HttpRequest.PutAsync(_server.Url + "put", HttpContentType.HttpContentJson, "{\"é\":1}", new Dictionary<string, string>());
            // The dictionary becomes the query string a=1&b=x, and the recorded line shows no
            // content type.
            await sender.SendGetRequestAsync(_server.Url + "sender", new Dictionary<string, object> { ["a"] = 1, ["b"] = "x" });
            await sender.SendPostRequestAsync(_server.Url + "sender", "body", CancellationToken.None);
            // Space, '&', '=' and é are percent-encoded, with é as its UTF-8 bytes. The value
            // therefore stays one parameter rather than splitting into b and c.
            await sender.SendGetRequestAsync(_server.Url + "query", new Dictionary<string, object> { ["b"] = "x y&c=é" });
            // The non-ASCII body arrives intact because the server decodes bodies as UTF-8.
            await sender.SendPostRequestAsync(_server.Url + "query", "é", CancellationToken.None);

            Assert.Equal(Tuple.Create("reply", HttpStatusCode.OK), Tuple.Create(posted.Response, posted.ResponseStatusCode));
            Assert.Equal(HttpStatusCode.OK, put.ResponseStatusCode);
            Assert.Equal(new[]
            {
                "GET /get  " + basic,
                "POST /post application/x-www-form-urlencoded " + basic + " a=1",
                "POST /async application/json  {}",
                "POST /data application/json-patch+json Bearer t []",
                "PUT /put application/json  {\"é\":1}",
                "GET /sender?a=1&b=x",
                "POST /sender   body",
                "GET /query?b=x%20y%26c%3D%C3%A9",
                "POST /query   é",
            }, Enumerable.Range(0, 9).Select(Seen));
        }

        [Fact]
        public async Task ErrorStatus_GivesEachCallsOwnFailure()
        {
            // Every request from here on gets status 500 with the body "broken".
            _server.StatusCode = 500;
            _server.Reply = "broken";
            var sender = new NetUtilitiesFactory().CreateHttpSender(new TddUtilitiesFactory(), 5000);

            // The synchronous calls swallow the error status and return an empty string.
            Assert.Equal("", HttpRequest.RequestGet(_server.Url, null, null));
            Assert.Equal("", HttpRequest.RequestPost(_server.Url, HttpContentType.HttpContentJson, "{}", null, null));
            // The async post throws instead.
            await Assert.ThrowsAsync<InvalidOperationException>(() => HttpRequest.RequestPostAsync(_server.Url, HttpContentType.HttpContentJson, "{}", null, null));
            // PostAsync throws nothing and hands back the error body together with the status
            // code.
            var posted = await HttpRequest.PostAsync(_server.Url, HttpContentType.HttpContentJson, "{}", new Dictionary<string, string>());
            Assert.Equal(Tuple.Create("broken", HttpStatusCode.InternalServerError), Tuple.Create(posted.Response, posted.ResponseStatusCode));
            await Assert.ThrowsAsync<WebException>(() => sender.SendGetRequestAsync(_server.Url, null));
            // The sender's POST message names the status and includes the reply body.
            var error = await Assert.ThrowsAsync<InvalidOperationException>(() => sender.SendPostRequestAsync(_server.Url, "body", CancellationToken.None));
            Assert.Contains("InternalServerError: broken", error.Message);
            // An unknown content type fails before anything is sent.
            var before = _server.Requests.Count;
            // As with the other synchronous failures, the result is an empty string.
            Assert.Equal("", HttpRequest.RequestPost(_server.Url, HttpContentType.Unknown, "x", null, null));
            Assert.Equal(before, _server.Requests.Count);
        }

        [Fact]
        public async Task AnOkWithAnotherReasonPhrase_GivesTheReply_AndAnUnreachableServerItsNetworkError()
        {
            // A 200 status with a reason phrase other than "OK" still counts as success for the
            // synchronous calls.
            _server.Reason = "Fine";

            Assert.Equal("reply", HttpRequest.RequestGet(_server.Url, null, null));
            Assert.Equal("reply", HttpRequest.RequestPost(_server.Url, HttpContentType.HttpContentJson, "{}", null, null));
            // FreePort returns a port with nothing listening, so the connection fails and GetAsync
            // surfaces WebException.
            await Assert.ThrowsAsync<WebException>(() => HttpRequest.GetAsync($"http://127.0.0.1:{TestConfig.FreePort()}/"));
        }

        public void Dispose() => _server.Dispose();
    }
}
