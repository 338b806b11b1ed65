using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeBex.NetUtilities.Http
{
    /// <summary>
    /// Neither send method returns a response body. Only GET takes query parameters, and only POST
    /// takes a cancellation token.
    /// </summary>
    public interface IHttpSender
    {
        /// <summary>
        /// 发送GET方法的HTTP请求
        /// </summary>
        /// <param name="url">请求的URL地址</param>
        /// <param name="queryParameters">GET方法请求参数</param>
        Task SendGetRequestAsync(string url, IDictionary<string, object> queryParameters);

        /// <summary>
        /// 发送POST方法的HTTP请求
        /// </summary>
        /// <param name="url">请求的URL地址</param>
        /// <param name="data">选项数据</param>
        /// <param name="token">取消令牌</param>
        Task SendPostRequestAsync(string url, string data, CancellationToken token);

        /// <summary>
        /// 获取请求超时时间
        /// </summary>
        TimeSpan Timeout { get; }
    }
}
