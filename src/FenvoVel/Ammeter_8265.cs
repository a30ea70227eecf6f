/*
 * Drives a meter with SCPI text commands ending in CR LF. The dispatcher sets 115200 baud before
 * this class runs. Init sets auto ranging and then sends a measurement query, using its reply only
 * to confirm that the meter answers. ReadCurrent sends READ? and parses the first comma-separated
 * field, scaled by 1000. DeInit does nothing, and each other call opens and closes the port
 * itself.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_8265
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
                // Init allows 1500 ms here because it waits for a full measurement reply.
                uart.mSerialPort.ReadTimeout = 1500;
                uart.Send("CURR:RANG:AUTO\r\n");
                Common.COM_Sleep(200);
                // The measurement query doubles as the readiness check: Init succeeds if the reply
                // is longer than 4 bytes and contains CR LF, and the measured value is discarded.
                uart.Send("MEAS:CURR? 100 mA,10 PLC\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                if ((rlen > 4) && (Encoding.Default.GetString(mRespBuf).Trim('\0').Contains("\r\n") == true))
                    ret = true;
            }
            catch (Exception e)
            {
                Log.Write("8265 init fail: " + e.Message, MsgType.Information);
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
                    Log.Write("8265 open fail", MsgType.Information);
                    return ret;
                }
                uart.mSerialPort.ReadTimeout = 1000;
                uart.Send("READ?\r\n");
                rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                if(rlen > 4)
                {
                    // Decodes the whole 50-byte buffer rather than only the rlen bytes received.
                    string str = Encoding.Default.GetString(mRespBuf).Trim('\0');
                    string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                    Log.Write(dispStr, MsgType.Information);
                    // Without CR LF the reply is treated as incomplete, leaving ret false and
                    // current 0.
                    if (str.Contains("\r\n"))
                    {
                        string[] items = str.Split(new Char[] { ',' });
                        if (items.Count() >= 1)
                        {
                            // For example, 4.5E-03 followed by CR LF parses to 0.0045 and is
                            // scaled to 4.5.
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
                    Log.Write("8265 read error data", MsgType.Information);
                }
            }
            catch (Exception e)
            {
                Log.Write("8265 read fail: " + e.Message, MsgType.Information);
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
