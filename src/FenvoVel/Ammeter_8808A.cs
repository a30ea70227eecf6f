/*
 * Drives a meter with short text commands ending in CR LF over a serial Uart. Init sends three
 * setup commands and requires each reply to have at least 4 bytes and a CR LF, stopping at the
 * first reply that fails. ReadCurrent sends VAL1? and parses the first token before a space or CR,
 * scaled by 1000. DeInit does nothing, and each other call opens and closes the port itself. This
 * is the only driver that logs an Open failure in Init.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_8808A
    {
        public static bool Init(Uart uart)
        {
            bool ret = false;
            int rlen = 0;
            try
            {
                if (uart.Open() == false)
                {
                    Log.Write("8808A open fail", MsgType.Information);
                    return ret;
                }
                string[] cmds = { "ADC\r\n", "AUTO\r\n", "RATE S\r\n" };
                // Starts true and is cleared by the first reply that is too short or lacks CR LF,
                // so later commands are not sent after a failure.
                ret = true;
                uart.mSerialPort.ReadTimeout = 1000;
                for (int i = 0; i < cmds.Count(); i++)
                {
                    uart.Send(cmds[i]);
                    rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                    // The check decodes the whole buffer, so it is not limited to the rlen bytes
                    // of the current reply.
                    if ((rlen < 4) || (Encoding.Default.GetString(mRespBuf).Trim('\0').Contains("\r\n") == false))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("8808A init fail: " + e.Message, MsgType.Information);
                ret = false;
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
                    Log.Write("8808A open fail", MsgType.Information);
                    return ret;
                }
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("VAL1?\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                // Replies of 6 bytes or fewer are logged as errors and return false.
                if (rlen > 6)
                {
                    string str = Encoding.Default.GetString(mRespBuf).Trim('\0');
                    string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                    Log.Write(dispStr, MsgType.Information);
                    if (str.Contains("\r\n"))
                    {
                        // Splitting on space and CR isolates the leading number. For example,
                        // 1.5E-03 followed by CR LF splits into 1.5E-03 and a line feed, and the
                        // first part parses to 0.0015, which is scaled to 1.5.
                        string[] items = str.Split(new char[] { ' ', '\r' });
                        if (items.Count() >= 1)
                        {
                            Log.Write(items[0], MsgType.Information);
                            // A failed parse leaves current 0 and ret false.
                            if (float.TryParse(items[0], NumberStyles.Float, CultureInfo.InvariantCulture, out current))
                            {
                                current *= 1000;
                                ret = true;
                            }
                        }
                    }
                }
                else
                {
                    Log.Write("8808A read error data", MsgType.Information);
                }
            }
            catch (Exception e)
            {
                Log.Write("8808A read fail: " + e.Message, MsgType.Information);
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
