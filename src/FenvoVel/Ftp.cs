using System;
using System.Configuration;
using System.IO;
using FluentFTP;

namespace FenvoVel
{
    /// <summary>
    /// Uploads a run's files to the FTP server named by the appSettings FtpHost, FtpUser and
    /// FtpPassword of the program's config file. An empty FtpHost means no server.
    /// </summary>
    public static class Ftp
    {
        /// <summary>
        /// Uploads localFile into rootFolder/machineFolder/subPath (subPath may use backslashes),
        /// creating the folders. A failure is logged, never thrown.
        /// </summary>
        public static void UploadFile(string localFile, string rootFolder, string machineFolder, string subPath)
        {
            string host = ConfigurationManager.AppSettings["FtpHost"];
            if (string.IsNullOrEmpty(host))
            {
                Log.Write("[FTP] 未配置FTP服务器, 不上传: " + localFile, MsgType.Information);
                return;
            }

            string path = localFile.Replace('\\', Path.DirectorySeparatorChar);
            string remotePath = "/" + rootFolder + "/" + machineFolder + "/" + subPath.Replace('\\', '/') + "/" + Path.GetFileName(path);
            try
            {
                using (FtpClient client = new FtpClient(host, ConfigurationManager.AppSettings["FtpUser"], ConfigurationManager.AppSettings["FtpPassword"]))
                {
                    client.Connect();
                    if (client.UploadFile(path, remotePath, FtpRemoteExists.Overwrite, true) == FtpStatus.Failed)
                    {
                        Log.Write("[FTP] 上传失败: " + remotePath, MsgType.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("[FTP] 上传失败: " + remotePath + ", " + ex.Message, MsgType.Information);
            }
        }
    }
}
