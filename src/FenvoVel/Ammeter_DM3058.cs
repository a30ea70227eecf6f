/*
 * Drives a meter with SCPI text commands ending in CR LF over a serial Uart. Init selects the DC
 * current function and then queries it, accepting the setup only if the single reply read contains
 * DCI. ReadCurrent sends a measurement query and retries it once if the first reply is short or
 * does not parse. The value is the text before the first line feed, scaled by 1000. DeInit does
 * nothing, and each other call opens and closes the port itself.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_DM3058
    {
        public static bool Init(Uart uart)
        {
            bool ret = false;
            int rlen = 0;
            try
            {
                if (uart.Open() == false)
                {
                    return ret;
                }
                string[] cmds = { ":FUNCtion:CURRent:DC\r\n", ":FUNCtion?\r\n" };
                ret = true;
                uart.mSerialPort.ReadTimeout = 1000;
                for (int i = 0; i < cmds.Count(); i++)
                {
                    uart.Send(cmds[i]);
                    // Each command is followed by a 1 s pause with no read, so a full Init takes
                    // at least 2 s. The single Receive after the loop is expected to hold the
                    // answer to the function query.
                    Common.COM_Sleep(1000);
                }
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                // Success needs at least 3 bytes containing DCI, decoded from the whole buffer.
                if ((rlen < 3) || (Encoding.Default.GetString(mRespBuf).Trim('\0').Contains("DCI") == false))
                    ret = false;
            }
            catch (Exception e)
            {
                Log.Write("DM3058 init fail: " + e.Message, MsgType.Information);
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
                    Log.Write("[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: DM3058, UART open failed.", MsgType.Information);
                    return ret;
                }
                uart.mSerialPort.ReadTimeout = 600;
                // Two attempts: break happens only after a successful parse, so a short reply, a
                // reply without a line feed, or a failed parse causes one resend.
                for (int k = 0; k < 2; k++)
                {
                    uart.Send(":MEAS:CURR:DC?\r\n");

                    rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                    if (rlen > 6)
                    {
                        // Only the rlen received bytes are decoded, and zero bytes at either end
                        // are trimmed.
                        string str = Encoding.Default.GetString(mRespBuf, 0, rlen).Trim('\0');
                        string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                        Log.Write(dispStr, MsgType.Information);
                        if (str.Contains("\n"))
                        {
                            // The text before the first line feed is the reading. For example,
                            // 1.23E-03 followed by a line feed parses to 0.00123 and is scaled to
                            // 1.23.
                            string[] items = str.Split(new char[] { '\n' });
                            if (items.Count() >= 1)
                            {
                                if (float.TryParse(items[0], NumberStyles.Float, CultureInfo.InvariantCulture, out current))
                                {
                                    current *= 1000;
                                    ret = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.Write("[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: DM3058, UART read error.", MsgType.Information);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("DM3058 read fail: " + e.Message, MsgType.Information);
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
