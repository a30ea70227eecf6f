/*
 * Configures a meter over a serial Uart with text commands ending in CR LF, then reads one current
 * value per call. Init sends two setup commands without reading their replies, and succeeds only
 * if the configuration query that follows answers with DCI. DeInit does nothing. ReadCurrent sends
 * READ? and parses the whole reply as one number, without scaling it. The port is opened and
 * closed inside each call.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_8155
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
                uart.mSerialPort.ReadTimeout = 500;
                // No reply is read after the setup commands; the 200 ms pauses separate them from
                // the query.
                uart.Send("CONFigure:CURRent:DC 20MA\r\n");
                Common.COM_Sleep(200);
                uart.Send("APER SLOW\r\n");
                Common.COM_Sleep(200);
                uart.Send("CONF?\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                // Success needs a reply longer than 4 bytes that contains DCI. This check decodes
                // the whole buffer, not only the rlen bytes received.
                if ((rlen > 4) && (Encoding.Default.GetString(mRespBuf).Trim('\0').Contains("DCI") == true))
                    ret = true;
            }
            catch (Exception e)
            {
                Log.Write("8155 init fail: " + e.Message, MsgType.Information);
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
                    Log.Write("8155 open fail", MsgType.Information);
                    return ret;
                }
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("READ?\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                // A reply of 4 bytes or fewer is logged as an error and returns false.
                if(rlen > 4)
                {
                    string str = Encoding.Default.GetString(mRespBuf, 0, rlen).Trim('\0');
                    string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                    Log.Write(dispStr, MsgType.Information);
                    if (str.Contains("\r\n"))
                    {
                        // The whole reply is parsed, and NumberStyles.Float accepts the trailing
                        // CR LF as white space. Unlike most drivers in this program, the value is
                        // not multiplied by 1000.
                        ret = float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out current);
                    }
                }
                else
                {
                    Log.Write("8155 read error data", MsgType.Information);
                }
            }
            catch (Exception e)
            {
                Log.Write("8155 read fail: " + e.Message, MsgType.Information);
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
