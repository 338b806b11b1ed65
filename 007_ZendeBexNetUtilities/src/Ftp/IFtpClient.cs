/*
 * Declares an asynchronous upload that takes credentials, a host IP, a file path and the content.
 */
using System.Threading.Tasks;


namespace ZendeBex.NetUtilities.Ftp
{
    public interface IFtpClient
    {
        /// <summary>
        /// 上传
        /// </summary>
        Task UploadAsync(string username, string password, string ip, string filePath, string content);
    }
}
