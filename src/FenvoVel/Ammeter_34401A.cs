/*
 * Drives a meter over a serial Uart with SCPI text commands, each ending in CR LF. Init sends a
 * fixed setup sequence and DeInit sends a restore sequence, and both read a reply after every
 * command. ReadCurrent sends READ? once and parses the first comma-separated field. Each method
 * opens the port itself and closes it before returning, even after a caught exception, except when
 * Open fails. All three methods share one static 50-byte reply buffer.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;

namespace FenvoVel
{
    public class Ammeter_34401A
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
                // Success is set before any command goes out, and the replies are read but never
                // checked, so true means only that the port opened and no call threw.
                ret = true;
                // This 300 ms timeout governs each Receive in the loop below.
                uart.mSerialPort.ReadTimeout = 300;
                uart.mSerialPort.DtrEnable = true;
                for (int i = 0; i < cmds.Count(); i++)
                {
                    uart.Send(cmds[i]);
                    rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                }
            }
            catch (Exception e)
            {
                Log.Write("34401A init fail: " + e.Message, MsgType.Information);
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
                // Set before sending, so an exception thrown later in the loop is swallowed by the
                // empty catch and DeInit still returns true.
                ret = true;
                uart.mSerialPort.ReadTimeout = 300;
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
                    Log.Write("34401A open fail", MsgType.Information);
                    return ret;
                }
                // The read waits up to 500 ms, longer than the 300 ms used by Init and DeInit.
                uart.mSerialPort.ReadTimeout = 500;
                uart.mSerialPort.DtrEnable = true;
                // The loop body runs once; break leaves it as soon as at least one field exists,
                // whether or not that field parsed.
                for (int k = 0; k < 1; k++)
                {
                    uart.Send("READ?\r\n");
                    rlen = uart.Receive(mRespBuf, mRespBuf.Length);
                    if (rlen > 0)
                    {
                        // Only the rlen received bytes are decoded, and zero bytes at either end
                        // are trimmed.
                        string str = Encoding.Default.GetString(mRespBuf, 0, rlen).Trim('\0');
                        string dispStr = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: " + str + "\r\n";
                        Log.Write(dispStr, MsgType.Information);
                        string[] items = str.Split(new Char[] { ',' });
                        if (items.Count() >= 1)
                        {
                            Log.Write(items[0], MsgType.Information);
                            // NumberStyles.Float with the invariant culture accepts a sign, an
                            // exponent and surrounding white space. A reply of 1.25E-03 followed
                            // by CR LF therefore parses to 0.00125, and the scaling below turns it
                            // into 1.25.
                            if (float.TryParse(items[0], NumberStyles.Float, CultureInfo.InvariantCulture, out current))
                            {
                                current *= 1000;
                                ret = true;
                            }
                            break;
                        }
                    }
                    else
                    {
                        Log.Write("34401A read error data", MsgType.Information);
                    }
                }
            }
            catch(Exception e)
            {
                Log.Write("34401A read fail: " + e.Message, MsgType.Information);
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
