/*
 * Configures a meter by sending a text command ending in CR LF over a serial Uart, and reads
 * current as the first semicolon-separated field of the reply to READ?. Init never reads a reply,
 * so its result reflects only whether the port opened and the sends completed. DeInit does
 * nothing. Each call opens and closes the port itself.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_8165
    {
        public static bool Init(Uart uart)
        {
            bool ret = false;
            try
            {
                if (uart.Open() == false)
                {
                    return ret;
                }
                // The same command is sent twice, 200 ms apart, with no reply read, and ret
                // becomes true once both sends return.
                uart.Send("CONF:CURR 100 mA\r\n");
                Common.COM_Sleep(200);
                uart.Send("CONF:CURR 100 mA\r\n");
                ret = true;
            }
            catch (Exception e)
            {
                Log.Write("8165 init fail: " + e.Message, MsgType.Information);
            }
            uart.Close();
            return ret; 
        }

        /// <summary>
        /// Returns true without opening the port.
        /// </summary>
        public static bool DeInit(Uart uart)
        {
            return true;
        }

        public static bool ReadCurrent(Uart uart, out float current)
        {
            bool ret = false;
            int rlen = 0;
            current = 0;
            try
            {
                if (uart.Open() == false)
                {
                    Log.Write("8165 open fail", MsgType.Information);
                    return ret;
                }
                // At 2000 ms this is the longest read timeout among the drivers.
                uart.mSerialPort.ReadTimeout = 2000;
                uart.Send("READ?\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                if(rlen > 4)
                {
                    // Decodes the whole 50-byte buffer rather than only the rlen bytes received.
                    string str = Encoding.Default.GetString(mRespBuf).Trim('\0');
                    string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                    Log.Write(dispStr, MsgType.Information);
                    // Only the first semicolon-separated field is parsed. For example, a reply of
                    // 3.0E-03;x gives 0.003, which is scaled to 3.
                    string[] items = str.Split(new Char[] { ';' });
                    if (items.Count() >= 1)
                    {
                        if (float.TryParse(items[0], NumberStyles.Float, CultureInfo.InvariantCulture, out current))
                        {
                            current *= 1000;
                            ret = true;
                        }
                    }
                }
                else
                {
                    Log.Write("8165 read error data", MsgType.Information);
                }
            }
            catch (Exception e)
            {
                Log.Write("8165 read fail: " + e.Message, MsgType.Information);
            }
            uart.Close();
            return ret;
        }

        /// <summary>
        /// Shared by every call in this class and never cleared between calls.
        /// </summary>
        private static byte[] mRespBuf = new byte[50];
    }
}
