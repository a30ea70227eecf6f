/*
 * Drives a meter over a serial Uart with SCPI text commands ending in CR LF. Init sends a setup
 * sequence and DeInit sends a restore sequence; both read a reply after each command without
 * checking it. ReadCurrent sends READ? once and takes the second comma-separated field of a reply
 * that contains a line feed. Each method opens the port itself and closes it before returning,
 * except when Open fails. All calls share one static 50-byte reply buffer.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_34970A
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
                string[] cmds = { "SYST:REM\r\n", "CONF:CURR:DC\r\n", "CURR:RANG 0.100000\r\n", "CURR:NPLC 10\r\n" };
                // Set before the commands are sent, and the replies are not examined, so true
                // means only that the port opened and nothing threw.
                ret = true;
                // Init and DeInit allow 200 ms per reply, while ReadCurrent allows 1000 ms.
                uart.mSerialPort.ReadTimeout = 200;
                uart.mSerialPort.DtrEnable = true;
                for (int i = 0; i < cmds.Count(); i++)
                {
                    uart.Send(cmds[i]);
                    rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                }
            }
            catch (Exception e)
            {
                Log.Write("34970A init fail: " + e.Message, MsgType.Information);
            }
            uart.Close();
            return ret; 
        }

        public static bool DeInit(Uart uart)
        {
            bool ret = false;
            int rlen = 0;
            try
            {
                if (uart.Open() == false)
                {
                    return ret;
                }
                string[] cmds = { "DISP ON\r\n", "DISP:TEXT:CLE;:SYST:LOC\r\n" };
                // An exception thrown after this line is swallowed by the empty catch, so DeInit
                // still returns true.
                ret = true;
                uart.mSerialPort.ReadTimeout = 200;
                uart.mSerialPort.DtrEnable = true;
                for (int i = 0; i < cmds.Count(); i++)
                {
                    uart.Send(cmds[i]);
                    rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                }
            }
            catch
            {
            }
            uart.Close();
            return ret;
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
                    Log.Write("34970A open fail", MsgType.Information);
                    return ret;
                }
                uart.mSerialPort.ReadTimeout = 1000;
                uart.mSerialPort.DtrEnable = true;
                // The loop body runs once; break only skips the rest of the loop after a two-field
                // reply.
                for (int k = 0; k < 1; k++)
                {
                    uart.Send("READ?\r\n");
                    rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                    if (rlen > 0)
                    {
                        string str = Encoding.Default.GetString(mRespBuf, 0, rlen).Trim('\0');
                        string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                        Log.Write(dispStr, MsgType.Information);
                        // A reply without a line feed counts as incomplete and leaves ret false
                        // and current 0.
                        if (str.Contains("\n"))
                        {
                            string[] items = str.Split(new Char[] { ',' });
                            // The value is the second field. If the second of two fields is
                            // 2.5E-03 followed by a line feed, it parses to 0.0025 and is scaled
                            // to 2.5. A reply with a single field fails.
                            if (items.Count() >= 2)
                            {
                                if (float.TryParse(items[1], NumberStyles.Float, CultureInfo.InvariantCulture, out current))
                                {
                                    current *= 1000;
                                    ret = true;
                                }
                                break;
                            }
                        }
                    }
                    else
                    {
                        Log.Write("34970A read error data", MsgType.Information);
                    }
                }
            }
            catch(Exception e)
            {
                Log.Write("34970A init fail: " + e.Message, MsgType.Information);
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
