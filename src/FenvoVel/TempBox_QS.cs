/*
 * Drives a chamber over a serial port with comma-separated ASCII frames of the form
 * "STX,0,1,<letter>,...,END", one letter per command. A reply is accepted by finding
 * "STX,1,0,<letter>,END" in it. Replies go into the shared static mRecvBuf, and only the bytes
 * actually received are decoded. Start, GetTemp, DeleteProgram, Stop, SetTemp, JumpSegment and
 * LoadProgram each set a 500 ms read timeout, open the port, swallow exceptions as false and close
 * the port. The program commands after them neither open nor close the port nor catch exceptions,
 * so they run on whatever state the caller left the port in and let exceptions reach the caller.
 * SetTemp records its setpoint in mSetTemp so that Start can send it again.
 */
using System;
using System.Globalization;
using System.Text;

namespace FenvoVel
{
    public class TempBox_QS
    {
        public static int BAUD_RATE = 9600;           //波特率
        /// <summary>
        /// Shared receive buffer; each method decodes only the first iLen bytes of it.
        /// </summary>
        public static byte[] mRecvBuf = new byte[1024];      //接收数据
        /// <summary>
        /// The last setpoint given to SetTemp, which Start sends again; 25 until one is given.
        /// </summary>
        private static float mSetTemp = 25;

        /// <summary>
        /// No I/O; always returns true.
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

            uart.mSerialPort.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // Start is the G (set) command with the setpoint last given to SetTemp, which sends
                // the same frame.
                uart.Send("STX,0,1,G," + mSetTemp.ToString("F1", CultureInfo.InvariantCulture) + ",0,0,0,3,0,0,0,0,0,END");
                string str;
                int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
                // 13 is the length of the shortest accepted reply, "STX,1,0,G,END"; anything
                // shorter cannot contain it.
                if (iLen >= 13)
                {
                    // Only the received bytes are decoded and trailing NULs trimmed.
                    str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                    // Spaces are stripped before matching, so a reply such as "STX, 1, 0, G, END"
                    // is also accepted.
                    if (str.Replace(" ", "").Contains("STX,1,0,G,END"))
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

        //获取温度
        public static bool GetTemp(Uart uart, out float temp)
        {
            bool bRet = false;
            temp = 0.0f;

            uart.mSerialPort.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.Send("STX,0,1,A,END");
                string str;
                int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
                // Here the reply must exceed 13 bytes and split into at least 13 comma fields
                // before field 6 is parsed.
                if (iLen > 13)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                    string[] strList = str.Split(',');
                    if (strList.Length >= 13)
                    {
                        // Field 6 of the comma-separated reply is the current temperature. A parse
                        // failure returns false.
                        if (float.TryParse(strList[6], NumberStyles.Float, CultureInfo.InvariantCulture, out temp))
                        {
                            bRet = true;
                        }
                    }
                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        //删除运行程序
        public static bool DeleteProgram(Uart uart, string name)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // The program name is inserted as given, so a name containing a comma adds fields
                // to the frame.
                uart.Send("STX,0,1,D," + name + ",END");
                string str;
                int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
                if (iLen >= 13)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                    // Spaces are not removed here, unlike in Start, Stop and SetTemp, so the
                    // acknowledgement must appear without them.
                    if (str.Contains("STX,1,0,D,END"))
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

        //停止当前运行程序
        public static bool Stop(Uart uart)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // Stops the running program with the E command; success is the E acknowledgement,
                // with spaces ignored.
                uart.Send("STX,0,1,E,END");
                string str;
                int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
                if (iLen >= 13)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                    if (str.Replace(" ", "").Contains("STX,1,0,E,END"))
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

        //设置温度
        public static bool SetTemp(Uart uart, float temp)
        {
            bool bRet = false;
            // Stored before the port is opened, so Start uses the new value even if this call then
            // fails.
            mSetTemp = temp;

            uart.mSerialPort.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // "F1" formats with the invariant culture, so a comma decimal separator cannot split
                // the value into two fields.
                uart.Send("STX,0,1,G," + temp.ToString("F1", CultureInfo.InvariantCulture) + ",0,0,0,3,0,0,0,0,0,END");
                string str;
                int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
                if (iLen >= 13)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                    if (str.Replace(" ", "").Contains("STX,1,0,G,END"))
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

        //跳转段
        public static bool JumpSegment(Uart uart, int seg)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // For seg = 3 the frame is "STX,0,1,J,3,END"; the acknowledgement must contain
                // "STX,1,0,J,END" with no spaces.
                uart.Send("STX,0,1,J," + seg.ToString() + ",END");
                string str;
                int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
                if (iLen >= 13)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                    if (str.Contains("STX,1,0,J,END"))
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

        //装入程序
        public static bool LoadProgram(Uart uart, string name)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // Loads the named program with L; as with D, the name is placed between commas as
                // given.
                uart.Send("STX,0,1,L," + name + ",END");
                string str;
                int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
                if (iLen >= 13)
                {
                    str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                    if (str.Contains("STX,1,0,L,END"))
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

        //改变程序名称
        public static bool ChangeProgramName(Uart uart, string oldName, string newName)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            // Both names go in one frame, for example "STX,0,1,N,A,B,END"; the port is neither
            // opened nor closed here, and an exception from Send or Receive reaches the caller.
            uart.Send("STX,0,1,N," + oldName + "," + newName + ",END");
            string str;
            int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
            if (iLen >= 13)
            {
                str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                if (str.Contains("STX,1,0,N,END"))
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        //读当前运行程序名称
        public static bool ReadProgramName(Uart uart)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            uart.Send("STX,0,1,O,END");
            int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
            // Only the reply length is checked; the name itself is left in mRecvBuf for the caller
            // to decode.
            if (iLen >= 13)
            {
                bRet = true;
            }

            return bRet;
        }

        //读程序参数
        public static bool ReadProgramData(Uart uart, string name)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            uart.Send("STX,0,1,R," + name + ",END");
            int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
            // As in ReadProgramName, 13 or more bytes counts as success, and the parameters stay
            // undecoded in mRecvBuf.
            if (iLen >= 13)
            {
                bRet = true;
            }

            return bRet;
        }

        //开始程序
        public static bool StartProgram(Uart uart)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            // Starts the loaded program with T; the acknowledgement is "STX,1,0,T,END".
            uart.Send("STX,0,1,T,END");
            string str;
            int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
            if (iLen >= 13)
            {
                str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                if (str.Contains("STX,1,0,T,END"))
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        //装入并启动程序
        public static bool LoadAndStartProgram(Uart uart, string name)
        {
            bool bRet = false;

            uart.mSerialPort.ReadTimeout = 500;

            // S loads and starts the named program in one frame; the acknowledgement is
            // "STX,1,0,S,END".
            uart.Send("STX,0,1,S," + name + ",END");
            string str;
            int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
            if (iLen >= 13)
            {
                str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                if (str.Contains("STX,1,0,S,END"))
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        //编辑并保存多段程序
        //为程序设置多个段温度
        public static bool SetMultiTempHumi(Uart uart, string name, float[] temp, float[] humi)
        {
            bool bRet = false;

            // temp is dereferenced here before anything is sent, so a null array throws to the
            // caller.
            int iSegCount = temp.Length;

            uart.mSerialPort.ReadTimeout = 500;

            // Only the W frame with the program name is sent, and the acknowledgement
            // "STX,1,0,W,END" decides the result.
            uart.Send("STX,0,1,W," + name + ",END");
            string str;
            int iLen = uart.Receive(TempBox_QS.mRecvBuf, TempBox_QS.mRecvBuf.Length);
            if (iLen >= 13)
            {
                str = System.Text.Encoding.Default.GetString(TempBox_QS.mRecvBuf, 0, iLen).Trim('\0');
                if (str.Contains("STX,1,0,W,END"))
                {
                    bRet = true;
                }
            }

            return bRet;
        }


    }
}
