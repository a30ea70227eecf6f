/*
 * Tests an INI profile reader/writer and an HTTP file download, each against its own temporary
 * directory. The constructor creates a fresh directory and Dispose deletes it recursively, so
 * files one test writes never reach another. Profile tests write config.ini lines directly and
 * read typed values back. Download tests start a one-shot local HTTP server through ServeOnce,
 * call Upgrade.Download against its URL, then check both the path that was requested and the file
 * left on disk.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using FenvoVel;
using Xunit;

namespace VLink.Tests
{
    public class UpgradeTests : IDisposable
    {
        /// <summary>
        /// The trailing separator lets tests build file paths by plain concatenation, as in mDir +
        /// "config.ini".
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "upg-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public UpgradeTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void Profile_ReadsVersionKeysOfConfigIni()
        {
            string ini = mDir + "config.ini";
            File.WriteAllLines(ini, new[] { "[VERSION]", "AppVerCode=71", "AppVerName=1.7.1", "UpgradeVerCode=3", "UpgradeVerName=1.0.3" });

            Assert.Equal(71, Profile.ReadIntValue("VERSION", "AppVerCode", ini));
            Assert.Equal("1.7.1", Profile.ReadStringValue("VERSION", "AppVerName", ini));
            Assert.Equal(3, Profile.ReadIntValue("VERSION", "UpgradeVerCode", ini));
            Assert.Equal("1.0.3", Profile.ReadStringValue("VERSION", "UpgradeVerName", ini));
        }

        [Fact]
        public void Profile_MissingFileOrKey_ReadsZeroAndEmpty()
        {
            string ini = mDir + "config.ini";
            // The file does not exist yet here, so this covers the missing-file case reading 0.
            // The next write then covers a file where the key exists only under another section,
            // which reads "".
            Assert.Equal(0, Profile.ReadIntValue("VERSION", "UpgradeVerCode", ini));
            File.WriteAllLines(ini, new[] { "[OTHER]", "UpgradeVerName=x" });
            Assert.Equal("", Profile.ReadStringValue("VERSION", "UpgradeVerName", ini));
        }

        [Fact]
        public void Profile_WriteCreatesThenReplaces_ReadsBack()
        {
            string ini = mDir + "config.ini";
            Profile.WriteIntValue("VERSION", "UpgradeVerCode", 4, ini);
            Profile.WriteStringValue("VERSION", "UpgradeVerName", "1.0.4", ini);
            Profile.WriteIntValue("VERSION", "UpgradeVerCode", 5, ini);

            Assert.Equal(5, Profile.ReadIntValue("VERSION", "UpgradeVerCode", ini));
            Assert.Equal("1.0.4", Profile.ReadStringValue("VERSION", "UpgradeVerName", ini));
            // Three lines (the section header plus two keys) show that the second write of
            // UpgradeVerCode replaced the existing line rather than appending a duplicate.
            Assert.Equal(3, File.ReadAllLines(ini).Length);
        }

        [Fact]
        public void Download_FetchesFileFromServer()
        {
            string path = ServeOnce("[VERSION]\r\nAppVerCode=71\r\n", url => Assert.True(Upgrade.Download(url, "config.ini", mDir, "config_.ini")));

            // The base URL already ends in /Calibration/, so this path shows Download appended the
            // file name to the given URL.
            Assert.Equal("/Calibration/config.ini", path);
            Assert.Equal(71, Profile.ReadIntValue("VERSION", "AppVerCode", mDir + "config_.ini"));
        }

        [Fact]
        public void Download_MissingFile_ReturnsFalse()
        {
            ServeOnce(null, url => Assert.False(Upgrade.Download(url, "update_info.txt", mDir, "update_info.txt")));

            // After a 404, no file is left under the target name.
            Assert.False(File.Exists(mDir + "update_info.txt"));
        }

        /// <summary>
        /// Runs body with the base URL of an HTTP server on 127.0.0.1 that answers one request with
        /// content (404 when null), then stops; returns the path that was asked for.
        /// </summary>
        private static string ServeOnce(string content, Action<string> body)
        {
            // Binding to port 0 lets the OS pick a free port. The probe is stopped so that
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string url = "http://127.0.0.1:" + port + "/Calibration/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // GetContext blocks until the first request arrives, so the server runs on a
            // background task while body sends the request from this thread.
            Task<string> served = Task.Run(() =>
            {
                HttpListenerContext ctx = listener.GetContext();
                if (content == null)
                {
                    ctx.Response.StatusCode = 404;
                }
                else
                {
                    byte[] data = Encoding.ASCII.GetBytes(content);
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                }
                ctx.Response.Close();
                return ctx.Request.Url.AbsolutePath;
            });
            try
            {
                body(url);
                // The ten-second limit makes the test fail instead of hanging when no request
                // arrives.
                Assert.True(served.Wait(TimeSpan.FromSeconds(10)));
                return served.Result;
            }
            finally
            {
                // Closing in finally frees the port even when an assertion inside body throws.
                listener.Close();
            }
        }
    }
}
