/*
 * Drives a pressure generator over a text command link. Apart from Init, which does nothing and
 * returns true, each public static method opens the Uart, sends CRLF-terminated commands, may read
 * one reply into a shared 50-byte buffer, and closes the port before returning. The mode setters
 * send a mode command, query it back and retry once. SetPressure selects control mode, sends a
 * five-decimal target and checks the read-back value against a shared tolerance, while GetPressure
 * queries a measurement and parses its first comma-separated field. Exceptions inside a method are
 * swallowed and reported as false, and once Open succeeds the port is closed on every path.
 */
using System;
using static FenvoVel.PubData;


namespace FenvoVel
{
    public class PresGen_ConST82X
    {
        /// <summary>
        /// Reply buffer shared by every method of the class; each Receive call overwrites it and is
        /// given its full length as the maximum to read.
        /// </summary>
        private static byte[] mRespBuf = new byte[50];

        /// <summary>
        /// This device needs no setup here, so the method returns true without opening the port.
        /// </summary>
        public static bool Init(Uart uart)
        {
            return true;
        }

        /// <summary>
        /// Sends the zero command and nothing more; since no reply is read, true means only that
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
                    "SENSe:ZERO\r\n",
                };

                for (int j = 0; j < cmdS.Length; j++)
                {
                    uart.Send(cmdS[j]);
                    // Pauses 50 ms after each command in the list; with one entry the pause runs
                    // once.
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
        /// Makes up to two attempts, each sending the vent command, waiting 500 ms, then querying
        /// the mode and looking for VENT in the reply.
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
                // Limits each read on the underlying serial port to 300 ms.
                uart.mSerialPort.ReadTimeout = 300;

                for (int i = 0; i < 2; i++)
                {
                    uart.Send(@"OUTPut:MODE VENT" + "\r\n");
                    Common.COM_Sleep(500);

                    uart.Send(@"OUTPut:MODE?"+"\r\n");
                    length = uart.Receive(mRespBuf, mRespBuf.Length);
                    Log.Write(mRespBuf, length, MsgType.Information);
                    // A reply shorter than 4 bytes counts as a failed attempt and goes straight to
                    // the next one; after two such misses ret stays false.
                    if (length < 4)
                    {
                        continue;
                    }
                    // Trailing NUL bytes are trimmed before the substring test, and Contains
                    // compares ordinally, so case must match.
                    var mode = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    Log.Write(mode, MsgType.Information);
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
        /// Uses the same two-attempt set-and-verify loop as SetVentMode, but the reply must contain
        /// the mixed-case text CONTrol exactly.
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
                    uart.Send(@"OUTPut:MODE CONTrol" + "\r\n");
                    Common.COM_Sleep(500);

                    uart.Send(@"OUTPut:MODE?"+"\r\n");
                    length = uart.Receive(mRespBuf, mRespBuf.Length);
                    Log.Write(mRespBuf, length, MsgType.Information);
                    if (length < 4)
                    {
                        continue;
                    }
                    var mode = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    Log.Write(mode, MsgType.Information);
                    if (mode.Contains("CONTrol"))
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
        /// Uses the same loop for measure mode; success needs MEASure in the reply, with matching
        /// case.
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
                    uart.Send(@"OUTPut:MODE MEASure"+ "\r\n");
                    Common.COM_Sleep(500);

                    uart.Send(@"OUTPut:MODE?"+"\r\n");
                    length = uart.Receive(mRespBuf, mRespBuf.Length);
                    Log.Write(mRespBuf, length, MsgType.Information);
                    if (length < 4)
                    {
                        continue;
                    }
                    var mode = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    Log.Write(mode, MsgType.Information);
                    if (mode.Contains("MEASure"))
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
        /// Puts the device in control mode, writes the target and reads it back. Returns true only
        /// when the read-back value lies within PubData.Check.pressDeviation of the request.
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
                // Formats with five fixed decimals in the invariant culture, so the separator is
                // always a dot: 12.5 is sent as 12.50000.
                var pressStr = pressure.ToString("F5", System.Globalization.CultureInfo.InvariantCulture);
                
                uart.mSerialPort.ReadTimeout = 500;

                // The mode command goes out before the target, and each is followed by a 300 ms
                // pause before the next send.
                uart.Send(@"OUTPut:MODE CONTrol" + "\r\n");
                Common.COM_Sleep(300);

                uart.Send(@"PRESsure " + pressStr + "\r\n");
                Common.COM_Sleep(300);

                uart.Send("PRESsure?\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                // The reply must be longer than 2 bytes, contain CRLF and split into at least two
                // comma-separated fields; otherwise ret stays false.
                if (length > 2)
                {
                    var resp = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    if (resp.Contains("\r\n"))
                    {
                        var values = resp.Split(',');
                        if (values.Length > 1)
                        {
                            // When the first field does not parse, press is 0, so the check below
                            // compares the target with 0.
                            float.TryParse(values[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out press);
                            // A zero tolerance is replaced by 0.02 in the shared PubData.Check, so
                            // the value persists for later calls here and in the other pressure
                            // classes that read it.
                            if (PubData.Check.pressDeviation == 0)
                            {
                                PubData.Check.pressDeviation = 0.02f;
                            }

                            // For example, a target of 100.0 and a read-back of 99.985 differ by
                            // 0.015, which is within the 0.02 default, so the call succeeds.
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
        /// Reads the measured pressure; whenever the method returns false the out value is 0.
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

                uart.Send(@"MEASure:PRESsure1?" + "\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                if (length > 2)
                {
                    var resp = System.Text.Encoding.Default.GetString(mRespBuf, 0, length).Trim('\0');
                    // Logs the raw reply behind a month/day time stamp to the millisecond,
                    // formatted with the invariant culture.
                    string responseText = $"[{DateTime.Now.ToString("MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo)}]" + ": CPC=" + resp + "\r\n";
                    Log.Write(responseText, MsgType.Information);
                    if (resp.Contains("\r\n"))
                    {
                        // A reply such as "101.3,1\r\n" splits into "101.3" and "1\r\n", and only
                        // the first field becomes the result.
                        var values = resp.Split(',');
                        if (values.Length > 1)
                        {
                            // A field that fails to parse returns false, with pressure 0.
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
