using System;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace FenvoVel
{
    public static class VLicense
    {
        /// <summary>
        /// Machine id: the processor id from WMI where it exists; elsewhere (e.g. under Mono) the
        /// system's machine-id file, else the machine name.
        /// </summary>
        public static string GetCpuID()
        {
            string id = "";
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select ProcessorId from Win32_Processor"))
                {
                    foreach (ManagementBaseObject mo in searcher.Get())
                    {
                        id = Convert.ToString(mo["ProcessorId"]);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(id) && File.Exists("/etc/machine-id"))
            {
                id = File.ReadAllText("/etc/machine-id").Trim();
            }
            if (string.IsNullOrEmpty(id))
            {
                id = Environment.MachineName;
            }
            return Hash(id).Substring(0, 16);
        }

        /// <summary>
        /// Licence code of a machine id, one way: it cannot be turned back into the id.
        /// </summary>
        public static string Generate(string id)
        {
            string h = Hash("VLink-License:" + id);
            return h.Substring(0, 4) + "-" + h.Substring(4, 4) + "-" + h.Substring(8, 4) + "-" + h.Substring(12, 4);
        }

        private static string Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] d = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(d).Replace("-", "");
            }
        }
    }
}
