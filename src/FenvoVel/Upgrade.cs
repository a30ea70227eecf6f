using System;
using System.IO;
using System.Net;

namespace FenvoVel
{
    /// <summary>
    /// HTTP download for the version check: fetches baseUrl + remoteName into localDir + localName.
    /// </summary>
    public static class Upgrade
    {
        /// <summary>
        /// Returns false, without throwing, when the file cannot be fetched or written.
        /// </summary>
        public static bool Download(string baseUrl, string remoteName, string localDir, string localName)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    byte[] data = client.DownloadData(baseUrl + remoteName);
                    File.WriteAllBytes(localDir + localName, data);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
