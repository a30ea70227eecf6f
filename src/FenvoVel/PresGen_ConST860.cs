/*
 * Drives a second pressure generator with the same open, send, read and close pattern: every
 * public method opens the Uart, works inside a try whose exceptions become a false result, and
 * closes the port afterwards. Init and StartZero only send commands with fixed pauses. The three
 * mode setters send a control command and confirm it by query with one retry. SetPressure and
 * GetPressure parse the first comma-separated field of a CRLF-terminated reply. All methods share
 * one static 50-byte reply buffer, and SetPressure reads the tolerance in PubData.Check and may
 * set it.
 */
using System;
using static FenvoVel.PubData;


namespace FenvoVel
{
    public class PresGen_ConST860
    {
        /// <summary>
        /// Static reply buffer reused by every call; its length is passed to Receive as the most
        /// bytes to read.
        /// </summary>
        private static byte[] mRespBuf = new byte[50];

        /// <summary>
        /// Sends two setup commands 100 ms apart, the first carrying a kPa unit and the second a
        /// range mode. No reply is checked, so true means only that both sends returned without
        /// throwing.
        /// </summary>
        public static bool Init(Uart uart)
        {
            bool ret = false;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                string[] cmdS =
                {
                    "PRESsure:MODule:UNIT 1,kPa\r\n",
                    "PRESsure:RANGe:MODE 1\r\n",
                };

                for (int j = 0; j < cmdS.Length; j++)
                {
                    uart.Send(cmdS[j]);
                    Common.COM_Sleep(100);
                }
                ret = true;
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Sends one zero command and pauses 50 ms; nothing is read back, so true reports only that
        /// the port opened and Send did not throw.
        /// </summary>
        public static bool StartZero(Uart uart)
        {
            bool ret = false;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                string[] cmdS =
                {
                    "PRESsure:MODule:ZERO 1\r\n",
                };

                for (int j = 0; j < cmdS.Length; j++)
                {
                    uart.Send(cmdS[j]);
                    Common.COM_Sleep(50);
                }
                ret = true;
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Makes up to two attempts, each sending the vent command, waiting 500 ms and querying the
        /// control state; the method succeeds when the reply holds VENT.
        /// </summary>
        public static bool SetVentMode(Uart uart)
        {
            bool ret = false;
            int length = 0;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                // Each read on the serial port waits at most 300 ms.
                uart.mSerialPort.ReadTimeout = 300;

                for (int i = 0; i < 2; i++)
                {
                    uart.Send(@"PRESsure:MODule:CONTrol VENT" + "\r\n");
                    Common.COM_Sleep(500);

                    uart.Send(@"PRESsure:MODule:CONTrol?" + "\r\n");
                    length = uart.Receive(mRespBuf, mRespBuf.Length);
                    // Fewer than 4 bytes gives no usable answer, so the loop tries again; after
                    // the second miss ret stays false.
                    if (length < 4)
                    {
                        continue;
                    }
                    var mode = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    if (mode.Contains("VENT"))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Here both the command and the expected reply use upper-case CONTROL, and the ordinal
        /// Contains means the case must match.
        /// </summary>
        public static bool SetControlMode(Uart uart)
        {
            bool ret = false;
            int length = 0;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 300;

                for (int i = 0; i < 2; i++)
                {
                    uart.Send(@"PRESsure:MODule:CONTrol CONTROL" + "\r\n");
                    Common.COM_Sleep(500);

                    uart.Send(@"PRESsure:MODule:CONTrol?" + "\r\n");
                    length = uart.Receive(mRespBuf, mRespBuf.Length);
                    if (length < 4)
                    {
                        continue;
                    }
                    var mode = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    if (mode.Contains("CONTROL"))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Uses the same set-then-query loop, expecting MEASURE in upper case.
        /// </summary>
        public static bool SetMeasureMode(Uart uart)
        {
            bool ret = false;
            int length = 0;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 300;

                for (int i = 0; i < 2; i++)
                {
                    uart.Send(@"PRESsure:MODule:CONTrol MEASURE" + "\r\n");
                    Common.COM_Sleep(500);

                    uart.Send(@"PRESsure:MODule:CONTrol?" + "\r\n");
                    length = uart.Receive(mRespBuf, mRespBuf.Length);
                    if (length < 4)
                    {
                        continue;
                    }

                    var mode = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    if (mode.Contains("MEASURE"))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Switches to control, sets the target with five invariant-culture decimals, queries the
        /// target, and compares the first reply field with the request within
        /// PubData.Check.pressDeviation.
        /// </summary>
        public static bool SetPressure(Uart uart, float pressure)
        {
            bool ret = false;
            int length = 0;
            float press = 0;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                var pressStr = pressure.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);

                uart.mSerialPort.ReadTimeout = 500;

                // The control command and the target command are each followed by 300 ms before
                // the next send, and the query comes last.
                uart.Send(@"PRESsure:MODule:CONTrol CONTROL" + "\r\n");
                Common.COM_Sleep(300);

                uart.Send(@"PRESsure:TARGet " + pressStr + "\r\n");
                Common.COM_Sleep(300);

                uart.Send("PRESsure:TARGet?\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                // Needs more than 2 bytes, a CRLF and at least one comma; a reply without a comma
                // yields one field, so ret stays false.
                if (length > 2)
                {
                    var resp = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    if (resp.Contains("\r\n"))
                    {
                        var values = resp.Split(',');
                        if (values.Length > 1)
                        {
                            // When parsing fails press is 0, and the comparison below is made
                            // against 0.
                            float.TryParse(values[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out press);
                            // A zero tolerance becomes 0.02 in shared state, so from then on it
                            // applies to every class that reads PubData.Check.pressDeviation.
                            if (PubData.Check.pressDeviation == 0)
                            {
                                PubData.Check.pressDeviation = 0.02f;
                            }

                            // For example, requesting 50.0 with a read-back of 50.03 gives a
                            // difference of 0.03, above the 0.02 default, so the call returns
                            // false.
                            if (Math.Abs(pressure - press) <= PubData.Check.pressDeviation)
                                ret = true;
                        }
                    }
                }
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Queries the present pressure; on any failure the out value stays 0.
        /// </summary>
        public static bool GetPressure(Uart uart, out float pressure)
        {
            bool ret = false;
            int length = 0;
            pressure = 0;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send(@"PRESsure?" + "\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                if (length > 2)
                {
                    var resp = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    // Logs the reply with an invariant month/day time stamp to the millisecond.
                    string responseText = $"[{DateTime.Now.ToString("MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo)}]" + ": CPC=" + resp + "\r\n";
                    Log.Write(responseText, MsgType.Information);
                    if (resp.Contains("\r\n"))
                    {
                        var values = resp.Split(',');
                        // Requires at least two comma-separated fields; the first, parsed with the
                        // invariant culture, becomes the result and decides the return value.
                        if (values.Length > 1)
                        {
                            ret = float.TryParse(values[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pressure);
                        }
                    }
                }
            }
            catch
            { }

            uart.Close();
            return ret;
        }
    }
}
