/*
 * Drives a third pressure controller with colon-prefixed commands. Each method opens the Uart at
 * the start, closes it before returning, and turns any exception into false. Init selects kPa and
 * StartZero sends one zero command. The mode setters send their commands and read one reply, but
 * succeed whenever nothing throws, without looking at the reply. SetPressure and GetPressure drop
 * the first received byte, split the rest on spaces and parse the second field as the number, and
 * all methods share the static 50-byte reply buffer.
 */
using System;
using static FenvoVel.PubData;

namespace FenvoVel
{
    public class PresGen_PACE5000
    {
        private static byte[] mRespBuf = new byte[50];

        public static bool Init(Uart uart)
        {
            bool ret = false;

            if (!uart.Open())
            {
                return ret;
            }

            try
            {
                // Waits 400 ms after the unit command; no reply is read.
                uart.Send(":UNIT:PRES KPA\r\n");
                Common.COM_Sleep(400);
                ret = true;
            }
            catch
            { }

            uart.Close();
            return ret;
        }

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
                    ":CAL:ZERO:AUTO 1\r\n",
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
        /// Sends vent on and reads once; ret is true whenever Send and Receive return without
        /// throwing, whatever the reply holds.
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
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send(@":SOUR:VENT 1" + "\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                ret = true;
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Turns vent off, pauses 300 ms, then turns output on; the reply to the last command is
        /// read into the buffer but its content and length are not inspected.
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
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send(@":SOUR:VENT 0" + "\r\n");
                Common.COM_Sleep(300);

                uart.Send(@":OUTP:STAT 1" + "\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                ret = true;
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Clears vent in the same way, then sends the measure setting; as in SetControlMode,
        /// success reflects only the absence of exceptions.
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
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send(@":SOUR:VENT 0" + "\r\n");
                Common.COM_Sleep(300);

                uart.Send(@":SYST:SET MEAS" + "\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                ret = true;
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Sends vent off, output on and the target 400 ms apart, then queries the target and
        /// compares it with the request within PubData.Check.pressDeviation.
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

                uart.Send(@":SOUR:VENT 0" + "\r\n");
                Common.COM_Sleep(400);

                uart.Send(@":OUTP:STAT 1" + "\r\n");
                Common.COM_Sleep(400);

                uart.Send(@":SOUR:PRES " + pressStr + "\r\n");
                Common.COM_Sleep(400);

                uart.Send(":SOUR:PRES?\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);

                // More than 6 bytes are required; decoding starts at index 1, so the first
                // received byte is dropped and length - 1 bytes remain.
                if (length > 6)
                {
                    var response = System.Text.Encoding.Default.GetString(mRespBuf, 1, length - 1).Trim('\0');
                    // Splits on single spaces, so a decoded reply such as "ab 12.5" gives
                    // values[1] = "12.5", while consecutive spaces would produce an empty field.
                    var values = response.Split(' ');

                    if (values.Length > 1)
                    {
                        float.TryParse(values[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out press);
                        // A zero tolerance defaults to 0.02 and is written back to PubData.Check,
                        // so it persists for later calls.
                        if (PubData.Check.pressDeviation == 0)
                        {
                            PubData.Check.pressDeviation = 0.02f;
                        }

                        if (Math.Abs(pressure - press) <= PubData.Check.pressDeviation)
                            ret = true;
                    }
                }
            }
            catch
            { }

            uart.Close();
            return ret;
        }

        /// <summary>
        /// Reads the measured pressure with a 400 ms timeout; out is 0 on every false return.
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
                uart.mSerialPort.ReadTimeout = 400;
                uart.Send(":Sens?\r\n");
                length = uart.Receive(mRespBuf, mRespBuf.Length);
                // Uses the same framing as SetPressure's reply: more than 6 bytes, first byte
                // dropped, second space-separated field parsed.
                if (length > 6)
                {
                    var resp = System.Text.Encoding.Default.GetString(mRespBuf, 1, length - 1).Trim('\0');
                    string responseText = $"[{DateTime.Now.ToString("MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo)}]" + ": CPC=" + resp + "\r\n";
                    Log.Write(responseText, MsgType.Information);
                    var values = resp.Split(' ');

                    if (values.Length > 1)
                    {
                        // A second field that does not parse reports failure, with pressure 0.
                        ret = float.TryParse(values[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out pressure);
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
