/*
 * Drives a chamber over a serial port with ASCII line commands, each prefixed "01," and ended with
 * CR LF. Start, Stop, SetTemp and GetTemp each open the port, set a 500 ms read timeout, send one
 * command, read one reply into the shared static mRecvBuf and close the port again, so overlapping
 * calls would share one buffer and one port. Start, Stop and SetTemp succeed when the reply
 * contains "OK:", and GetTemp parses a number from the comma-separated reply. Any exception is
 * swallowed and reported as false.
 */
using System;

namespace FenvoVel
{
    public class TempBox_ESPEC
    {
        public static int BAUD_RATE = 9600;           //波特率
        /// <summary>
        /// Shared by every method as the receive buffer and not cleared between calls; replies are
        /// decoded from the whole array with trailing NULs trimmed.
        /// </summary>
        public static byte[] mRecvBuf = new byte[1024];      //接收数据

        /// <summary>
        /// Does no I/O and always returns true; the port is opened only inside each command.
        /// </summary>
        public static bool Init(Uart uart)
        {
            bool bRet = true;

            return bRet;
        }

        //状态跳转到运行
        public static bool Start(Uart uart)
        {
            bool bRet = false;

            // If the port cannot be opened, false is returned at once without calling Close.
            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send("01,MODE,CONSTANT\r\n");
                string str;
                // A reply of 4 bytes or fewer is treated as failure without being decoded.
                int iLen = uart.Receive(TempBox_ESPEC.mRecvBuf, TempBox_ESPEC.mRecvBuf.Length);
                if (iLen > 4)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_ESPEC.mRecvBuf).Trim('\0');
                    // Acceptance is a substring test, so "OK:" anywhere in the decoded text
                    // counts.
                    if (str.Contains("OK:"))
                    {
                        bRet = true;
                    }
                }
            }
            catch
            {
            }
            // Reached after success, failure or a swallowed exception, so the port is closed on
            // every path that opened it.
            uart.Close();

            return bRet;
        }

        //状态跳转到停止
        public static bool Stop(Uart uart)
        {
            bool bRet = false;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                // Same exchange as Start; only the requested mode word differs.
                uart.Send("01,MODE,STANDBY\r\n");
                string str;
                int iLen = uart.Receive(TempBox_ESPEC.mRecvBuf, TempBox_ESPEC.mRecvBuf.Length);
                if (iLen > 4)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_ESPEC.mRecvBuf).Trim('\0');
                    if (str.Contains("OK:"))
                    {
                        bRet = true;
                    }
                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        public static bool SetTemp(Uart uart, float temp)
        {
            bool bRet = false;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                // The setpoint is sent with one decimal in the invariant culture's format.
                uart.Send("01,TEMP,S" + temp.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + "\r\n");
                string str;

                // With "F1", 25.34 goes out as "S25.3" and -5 as "S-5.0"; the reply is then
                // checked for "OK:" as in Start.
                int iLen = uart.Receive(TempBox_ESPEC.mRecvBuf, TempBox_ESPEC.mRecvBuf.Length);
                if (iLen > 4)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_ESPEC.mRecvBuf).Trim('\0');
                    if (str.Contains("OK:"))
                    {
                        bRet = true;
                    }
                }

            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        public static bool GetTemp(Uart uart, out float temp)
        {
            bool bRet = false;
            // temp is 0 on every false return, including when the port cannot be opened.
            temp = 0.0f;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send("01,TEMP?\r\n");
                string str;

                int iLen = uart.Receive(TempBox_ESPEC.mRecvBuf, TempBox_ESPEC.mRecvBuf.Length);
                // Needs more than 16 bytes and at least three comma fields; field 1 is read as the
                // current temperature. A parse failure returns false with 0.
                if (iLen > 16)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_ESPEC.mRecvBuf).Trim('\0');
                    string[] strList = str.Split(',');
                    if (strList.Length > 2)
                    {
                        bRet = float.TryParse(strList[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out temp);
                    }
                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }
    }
}
