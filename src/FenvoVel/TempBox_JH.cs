/*
 * Drives a chamber over a serial port with '#'-separated ASCII frames: "S01#99#A" requests a
 * binary status block, and "E01#..." frames issue commands. GetRunData decodes that block into the
 * shared static fields bStatus, fCurTemp and fSetTemp; Start, Stop and SetTemp send their command
 * and then call it to confirm the outcome. GetTemp and GetSetTemp send the same query but decode
 * only one value themselves. Start, Stop, SetWorkMode, GetTemp, GetSetTemp and SetTemp open and
 * close the port around their exchange and swallow exceptions as false. GetRunData works on a port
 * its caller has already opened.
 */
namespace FenvoVel
{
    public class TempBox_JH
    {
        public static int BAUD_RATE = 9600;                  //波特率
        /// <summary>
        /// Shared receive buffer for every exchange; GetRunData, GetTemp and GetSetTemp read fixed
        /// byte offsets from it.
        /// </summary>
        public static byte[] mRecvBuf = new byte[1024];         //接收数据
        /// <summary>
        /// Current temperature, setpoint and status byte as last decoded by GetRunData; they are
        /// left unchanged when a reply is too short.
        /// </summary>
        public static float fCurTemp;
        public static float fSetTemp;
        public static byte bStatus;

        public static bool Init(Uart uart)
        {
            return true;
        }

        /// <summary>
        /// Neither opens nor closes the port, so it is called only from methods that already did;
        /// it waits 200 ms before sending the query.
        /// </summary>
        public static bool GetRunData(Uart uart)
        {
            bool bRet = false;

            try
            {
                Common.COM_Sleep(200);
                uart.Send("S01#99#A");
                int iLen = uart.Receive(TempBox_JH.mRecvBuf, TempBox_JH.mRecvBuf.Length);
                // Replies of 20 bytes or fewer are rejected. Byte 2 is the status, and bytes 3 to
                // 6 and 7 to 10 are 32-bit little-endian values in hundredths; for example, bytes
                // E2 09 00 00 give 2530, read as 25.30.
                if (iLen > 20)
                {
                    bStatus = mRecvBuf[2];

                    // Shifting byte 6 into the top 8 bits keeps the sign: bytes 9C FF FF FF give
                    // -100, read as -1.00.
                    int data = (mRecvBuf[6] << 24) | (mRecvBuf[5] << 16) | (mRecvBuf[4] << 8) | mRecvBuf[3];
                    fCurTemp = data / 100.0f;

                    data = (mRecvBuf[10] << 24) | (mRecvBuf[9] << 16) | (mRecvBuf[8] << 8) | mRecvBuf[7];
                    fSetTemp = data / 100.0f;
                    bRet = true;

                }
            }
            catch
            {
            }

            return bRet;
        }

        //获取温度
        public static bool GetTemp(Uart uart, out float temp)
        {
            bool bRet = false;
            temp = 0.0f;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send("S01#99#A");
                int iLen = uart.Receive(TempBox_JH.mRecvBuf, TempBox_JH.mRecvBuf.Length);
                // Same length rule and offsets as GetRunData, but the value goes only to temp and
                // not to the shared fields.
                if (iLen > 20)
                {
                    int data = (mRecvBuf[6] << 24) | (mRecvBuf[5] << 16) | (mRecvBuf[4] << 8) | mRecvBuf[3];
                    temp = data / 100.0f;
                    bRet = true;

                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        //启动
        public static bool Start(Uart uart)
        {
            bool bRet = false;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // Two attempts, each sending the start frame and reading the status block. Only a
                // status byte of 3 counts; otherwise bRet is reset, so a readable block with
                // another status still returns false.
                for (int i = 0; i < 2; i++)
                {
                    uart.mSerialPort.ReadTimeout = 500;

                    // No reply to this frame is read on its own; the next Receive happens inside
                    // GetRunData.
                    uart.Send("E01#99#1#A");

                    bRet = GetRunData(uart);
                    if (bRet && bStatus == 3)
                    {
                        break;
                    }

                    bRet = false;
                    Common.COM_Sleep(100);
                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        //停止
        public static bool Stop(Uart uart)
        {
            bool bRet = false;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // Mirrors Start with "E01#99#2#A" and requires status 2.
                for (int i = 0; i < 2; i++)
                {
                    uart.mSerialPort.ReadTimeout = 500;

                    uart.Send("E01#99#2#A");

                    bRet = GetRunData(uart);
                    if (bRet && bStatus == 2)
                    {
                        break;
                    }

                    bRet = false;
                    Common.COM_Sleep(100);
                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        //设置为混合调控
        public static bool SetWorkMode(Uart uart)
        {
            bool bRet = false;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // The loop has no break, so the frame is always sent twice; any non-empty reply in
                // either pass makes the result true.
                for (int i = 0; i < 2; i++)
                {
                    uart.mSerialPort.ReadTimeout = 500;

                    uart.Send("E01#600#0#1#A");
                    int iLen = uart.Receive(TempBox_JH.mRecvBuf, TempBox_JH.mRecvBuf.Length);
                    if (iLen > 0)
                    {
                        bRet = true;
                    }
                    Common.COM_Sleep(100);
                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        //获取设定温度
        public static bool GetSetTemp(Uart uart, out float temp)
        {
            bool bRet = false;
            temp = 0.0f;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                uart.Send("S01#99#A");
                int iLen = uart.Receive(TempBox_JH.mRecvBuf, TempBox_JH.mRecvBuf.Length);
                if (iLen > 20)
                {
                    // Bytes 7 to 10 hold the setpoint, decoded as in GetRunData.
                    int data = (mRecvBuf[10] << 24) | (mRecvBuf[9] << 16) | (mRecvBuf[8] << 8) | mRecvBuf[7];
                    temp = data / 100.0f;
                    bRet = true;
                }
            }
            catch
            {
            }
            uart.Close();

            return bRet;
        }

        //设置温度
        public static bool SetTemp(Uart uart, float fTemp)
        {
            bool bRet = false;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;

                // F2 in the invariant culture sends two decimals with a dot, for example "25.30"
                // for 25.3.
                uart.Send("E01#62#01#02#" + fTemp.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) + "#A");


                bRet = GetRunData(uart);

                // Success needs the setpoint read back to equal fTemp exactly as floats. 2530
                // hundredths gives 25.3f and matches an input of 25.3, while an input such as
                // 25.305 is sent rounded and cannot match.
                if (bRet && fSetTemp == fTemp)
                {

                }
                else
                {
                    bRet = false;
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
