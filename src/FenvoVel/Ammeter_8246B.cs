/*
 * Drives a meter with commands prefixed by #* over a serial Uart. Init sends two commands and
 * accepts the reply to the second if it has at least 4 bytes and a CR LF. ReadCurrent sends #*RD?
 * and reads the value from a fixed position in the reply, returning it unscaled. DeInit does
 * nothing, and each other call opens and closes the port itself.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_8246B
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
                // Starts true and is cleared only when the reply to the second command is shorter
                // than 4 bytes or lacks CR LF; the first command's reply is never read.
                ret = true;
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("#*ONL\r\n");
                // The 500 ms pause comes between the two commands.
                Common.COM_Sleep(500);
                uart.Send("#*#*INS220\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                if ((rlen < 4) || (Encoding.Default.GetString(mRespBuf).Trim('\0').Contains("\r\n") == false))
                    ret = false;
            }
            catch (Exception e)
            {
                Log.Write("8246B init fail: " + e.Message, MsgType.Information);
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
                    Log.Write("8246B open fail", MsgType.Information);
                    return ret;
                }
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("#*RD?\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                // A reply must exceed 11 bytes, so that the six characters at indexes 5 to 10
                // exist.
                if(rlen > 11)
                {
                    string str = Encoding.Default.GetString(mRespBuf).Trim('\0');
                    string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                    Log.Write(dispStr, MsgType.Information);
                    if (str.Contains("#*RD"))
                    {
                        // Takes six characters starting at index 5. For a reply laid out as #*RD,
                        // one separator, then 12.345, this yields 12.345, which is returned
                        // without the 1000 scaling other drivers apply.
                        string str0 = str.Substring(5, 6);
                        ret = float.TryParse(str0, NumberStyles.Float, CultureInfo.InvariantCulture, out current);
                    }
                }
                else
                {
                    Log.Write("8246B read error data", MsgType.Information);
                }
            }
            catch (Exception e)
            {
                Log.Write("8246B read fail: " + e.Message, MsgType.Information);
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
