/*
 * Builds HART request frames, sends them over a Uart and scans the reply for a frame whose
 * checksum matches. DoCommand assembles a short- or long-address request into the static
 * mRequestBuf, and _doCommand sends it with retries. RecvResp polls the port into mRespBuf and
 * re-runs HART_ParseFrame over the growing buffer, which fills the static mHartFrame before the
 * two response codes are copied into PubData. Because the buffers, lengths, frame and error code
 * are static, one command runs at a time and each overwrites the last. The Put and Pick helpers
 * move values between host order and most-significant-first frame order.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace FenvoVel
{
    /*
    HART
    */
    public class Hart
    {
        /// <summary>
        /// Ten 0xFF preamble bytes precede every request sent by DoCommand, so a long-address
        /// request with no data is 19 bytes long and a short-address one is 15.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        private static byte PREAMBLE_NUM = 10;     //请求报文前的前导字节个数

        public static HartFrame mHartFrame = new HartFrame();
        /// <summary>
        /// The largest request, 10 preambles plus 9 header and checksum bytes plus 255 data bytes,
        /// is 274 bytes and fits here.
        /// </summary>
        public static byte[] mRequestBuf = new byte[300];        //请求buf
        /// <summary>
        /// Reply bytes accumulate here across polls in RecvResp and are re-parsed from the start
        /// after each chunk.
        /// </summary>
        public static byte[] mRespBuf = new byte[300];           //应答buf
        /// <summary>
        /// Reset to ERROR_NONE by DoCommand and set to ERROR_UART_BAD or ERROR_DEVICE_BAD by
        /// _doCommand when a command fails.
        /// </summary>
        public static byte mHartErrorType = 0;
        /* 电流波形状态机 */
        private const byte HART_IO_IDLE = 0;
        /// <summary>
        /// Parser states, visited in the order listed for a complete frame; the response-code and
        /// data states are skipped when the byte count is 0.
        /// </summary>
        private const byte HART_WAIT_NEXT_PREAMBLE = 1;
        private const byte HART_WAIT_DELIMETER = 2;
        private const byte HART_WAIT_ADDRESS = 3;
        private const byte HART_WAIT_CMD_NO = 4;
        private const byte HART_WAIT_LEN = 5;
        private const byte HART_WAIT_RESP_CODE = 6;
        private const byte HART_WAIT_DATA = 7;
        private const byte HART_WAIT_CHK = 8;

        public const byte ERROR_NONE = 0;
        public const byte ERROR_UART_BAD = 1;
        public const byte ERROR_DEVICE_BAD = 2;

        /// <summary>
        /// Set by DoCommand and read by _doCommand, which sends the first mRequestLen bytes of
        /// mRequestBuf on every attempt.
        /// </summary>
        public static int mRequestLen; 
        /// <summary>
        /// Reset to 0 at the start of each RecvResp and grown by each received chunk.
        /// </summary>
        public static int mRespLen; 

        private static Boolean hartIsValidDelimeter(byte c)
        {
            // Accepts the short-address delimiters 1, 2 and 6 and their long-address forms with
            // bit 7 set.
            if (c == 1 || c == 2 || c == 6 || c == 0x81 || c == 0x82 || c == 0x86)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void HART_PutInt8(byte[] mem, int offset, byte value)
        {
            mem[offset] = value;
        }

        /// <summary>
        /// BitConverter gives the least significant byte first on little-endian machines, so
        /// copying in reverse stores the value most significant byte first: 0x1234 becomes 0x12,
        /// 0x34.
        /// </summary>
        public static void HART_PutInt16(byte[] mem, int offset, Int16 value)
        {
            byte[] data = BitConverter.GetBytes(value);

            mem[offset + 0] = data[1];
            mem[offset + 1] = data[0];
        }

        public static void HART_PutInt24(byte[] mem, int offset, Int32 value)
        {
            // Only the low three bytes are stored, most significant first, so 0x00ABCDEF becomes
            // 0xAB, 0xCD, 0xEF and the top byte is dropped.
            byte[] data = BitConverter.GetBytes(value);

            mem[offset + 0] = data[2];
            mem[offset + 1] = data[1];
            mem[offset + 2] = data[0];
        }

        public static void HART_PutInt32(byte[] mem, int offset, Int32 value)
        {
            byte[] data = BitConverter.GetBytes(value);

            mem[offset + 0] = data[3];
            mem[offset + 1] = data[2];
            mem[offset + 2] = data[1];
            mem[offset + 3] = data[0];
        }

        public static void HART_PutFloat(byte[] mem, int offset, float value)
        {
            // The float's four bytes go out in reverse of BitConverter's order, the same layout
            // HART_PutInt32 uses.
            byte[] data = BitConverter.GetBytes(value);

            mem[offset + 0] = data[3];
            mem[offset + 1] = data[2];
            mem[offset + 2] = data[1];
            mem[offset + 3] = data[0];
        }

        public static void HART_PutDate(byte[] mem, int offset, string value)
        {
            // Text split on '-' is read as year, month and day; day is stored first, month second
            // and year minus 1900 third. Text that does not split into exactly three parts leaves
            // mem unchanged, and a day or month that fails to parse is stored as 0.
            string[] dateList = value.Split('-');
            if ((dateList != null) && (dateList.Length == 3))
            {
                byte.TryParse(dateList[2], out mem[offset + 0]);
                byte.TryParse(dateList[1], out mem[offset + 1]);

                int year;
                int.TryParse(dateList[0], out year);
                mem[offset + 2] = (byte)(year - 1900);
            }
        }

        public static int HART_PutPackedASCII(byte[] mem, int offset, string src, int packedLen)
        {
            int i = 0;
            int j = 0;
            byte[] byteArr = new byte[4];
            byte[] outBuf = new byte[3];
            // Upper-cases the text and takes at most four characters per three output bytes, so
            // packedLen 6 keeps 8 characters.
            byte[] srcBuf = Encoding.Default.GetBytes(src.ToUpper());
            int len = Math.Min(srcBuf.Length, (packedLen / 3) * 4);

			for (i = 0; i < packedLen; i++)
			{
				mem[offset + i] = 0xFF;
			}

            i = 0;
            for (j = 0; j < packedLen; j += 3)
            {
                // Spaces pad the last group and any groups past the end of the text.
                byteArr[0] = 0x20;
                byteArr[1] = 0x20;
                byteArr[2] = 0x20;
                byteArr[3] = 0x20;

                if (i < len) 
                {
                    Array.Copy(srcBuf, i, byteArr, 0, Math.Min(4, (len - i)));
                    i += 4;
                }

                // Keeping the low six bits of each character packs four of them into 24 bits. "AB"
                // with packedLen 3 gives 0x01, 0x02, 0x20, 0x20 and packs to 0x04, 0x28, 0x20.
                byteArr[0] &= 0x3f;
                byteArr[1] &= 0x3f;
                byteArr[2] &= 0x3f;
                byteArr[3] &= 0x3f;

                outBuf[0] = (byte)((byteArr[0] << 2) | (byteArr[1] >> 4));
                outBuf[1] = (byte)((byteArr[1] << 4) | (byteArr[2] >> 2));
                outBuf[2] = (byte)((byteArr[2] << 6) | (byteArr[3] ));
                // A packedLen that is not a multiple of 3 keeps only the leading bytes of the
                // final group.
                Array.Copy(outBuf, 0, mem, offset + j, Math.Min(3, (packedLen - j)));
            }

            return 0;
        }

        public static byte HART_PickInt8(byte[] mem, int offset)
        {
            return mem[offset];
        }

        public static Int16 HART_PickInt16(byte[] mem, int offset)
        {
            Int16 res = 0;

            // Swaps the two bytes inside mem itself before reading, so the buffer is left reversed
            // and a second pick at the same offset returns the byte-swapped value.
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 1]);
            mem[offset + 1] = (byte)(mem[offset + 0] ^ mem[offset + 1]);
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 1]);

            res = BitConverter.ToInt16(mem, offset);

            return res;
        }

        public static Int32 HART_PickInt24(byte[] mem, int offset)
        {
            Int32 res = 0;
            byte[] data = new byte[4];

            // Swaps the outer bytes in place, then reads them with a zero top byte, so the result
            // is unsigned. 0x01, 0x02, 0x03 gives 0x010203, and 0xFF, 0xFF, 0xFF gives 16777215
            // rather than -1.
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 2]);
            mem[offset + 2] = (byte)(mem[offset + 0] ^ mem[offset + 2]);
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 2]);

            data[0] = mem[offset + 0];
            data[1] = mem[offset + 1];
            data[2] = mem[offset + 2];
            data[3] = 0;

            res = BitConverter.ToInt32(data, 0);

            return res;
        }

        public static Int32 HART_PickInt32(byte[] mem, int offset)
        {
            // Reverses all four bytes in place, as HART_PickInt16 does with two, before reading
            // the value.
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 3]);
            mem[offset + 3] = (byte)(mem[offset + 0] ^ mem[offset + 3]);
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 3]);

            mem[offset + 1] = (byte)(mem[offset + 1] ^ mem[offset + 2]);
            mem[offset + 2] = (byte)(mem[offset + 1] ^ mem[offset + 2]);
            mem[offset + 1] = (byte)(mem[offset + 1] ^ mem[offset + 2]);

            Int32 res = BitConverter.ToInt32(mem, offset);

            return res;
        }

        public static float HART_PickFloat(byte[] mem, int offset)
        {
            // Same in-place reversal as HART_PickInt32, read as a float.
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 3]);
            mem[offset + 3] = (byte)(mem[offset + 0] ^ mem[offset + 3]);
            mem[offset + 0] = (byte)(mem[offset + 0] ^ mem[offset + 3]);

            mem[offset + 1] = (byte)(mem[offset + 1] ^ mem[offset + 2]);
            mem[offset + 2] = (byte)(mem[offset + 1] ^ mem[offset + 2]);
            mem[offset + 1] = (byte)(mem[offset + 1] ^ mem[offset + 2]);

            float res = BitConverter.ToSingle(mem, offset);

            return res;
        }

        public static string HART_PickDate(byte[] mem, int offset)
        {
            // Reads the layout HART_PutDate writes and formats it as a four-digit year, then
            // two-digit month and day, separated by '-'.
            int day = mem[offset + 0];
            int month = mem[offset + 1];
            int year = mem[offset + 2] + 1900;

            return string.Format("{0:D4}-{1:D2}-{2:D2}", year, month, day);
        }

        public static string HART_PickASCII(byte[] mem, int offset, int len)
        {
            byte[] data = new byte[len];
            Array.Copy(mem, offset, data, 0, len);
            string str = Encoding.Default.GetString(data);
            // Only trailing NUL characters are removed; trailing spaces remain.
            return str.TrimEnd('\0');
        }

        public static string HART_PickPackedASCII(byte[] mem, int offset, int packedLen)
        {
            // Each three input bytes yield four characters.
            byte[] data = new byte[packedLen / 3 * 4];
            byte[] inBuf = new byte[3];
            byte[] outBuf = new byte[4];
            int i = 0;
            int j = 0;
            int k = 0;

            for (i = 0; i < packedLen; i += 3)
            {
                // Defaults for a short final group; these bytes unpack to four spaces, which the
                // trimming below removes.
                inBuf[0] = 0x82;
                inBuf[1] = 0x08;
                inBuf[2] = 0x20;

                Array.Copy(mem, offset + i, inBuf, 0, Math.Min(3, (packedLen - i)));

                outBuf[0] = (byte)(inBuf[0] >> 2);
                outBuf[1] = (byte)(((inBuf[0] & 0x3) << 4) + (inBuf[1] >> 4));
                outBuf[2] = (byte)(((inBuf[1] & 0xf) << 2) + (inBuf[2] >> 6));
                outBuf[3] = (byte)(inBuf[2] & 0x3f);
                // Six-bit codes 0x00 to 0x1F become 0x40 to 0x5F, and 0x20 to 0x3F pass unchanged,
                // so 0x04, 0x28, 0x20 unpacks to "AB" followed by two spaces.
                for (j = 0; j < 4; j++)
                {
                    if (outBuf[j] < 0x20)
                    {
                        outBuf[j] += 0x40;
                    }
                }

                Array.Copy(outBuf, 0, data, k, 4);
                k += 4;
            }

            // Trailing spaces become NULs and are trimmed, giving "AB" in that example. The loop
            // stops before index 0, so an all-space field returns one space.
            i = k - 1;
            while ((i != 0) && (data[i] == 0x20))
            {
                data[i--] = 0;
            }
            string str = Encoding.Default.GetString(data);
            return str.TrimEnd('\0');
        }

        /// <summary>
        /// XOR of len bytes starting at offset; HART_ParseFrame rebuilds the same sum from the
        /// delimiter on.
        /// </summary>
        public static byte HART_CalcCheckSum(byte[] mem, int offset, int len)
        {
            byte chk = 0;
            int i = 0;

            for (i = 0; i < len; i++)
            {
                chk ^= mem[offset + i];
            }

            return chk;
        }

        /// <summary>
        /// Writes preambles, delimiter 0x82, five address bytes with the top two bits of the first
        /// cleared, command, byte count, data, and a checksum over everything after the preambles.
        /// Returns the total length, preambleNum plus 9 plus dataLen.
        /// </summary>
        public static int HART_BuildRequest(byte[] outBuf, byte preambleNum, byte[] address, byte cmd, byte[] data, byte dataLen)
        {
            int i = 0;
            int len = 0;

            for (i = 0; i < preambleNum; ++i)
            {
                outBuf[len++] = 0xFF;
            }
            outBuf[len++] = 0x82;
            outBuf[len++] = (byte)(address[0] & 0x3F);
            outBuf[len++] = address[1];
            outBuf[len++] = address[2];
            outBuf[len++] = address[3];
            outBuf[len++] = address[4];
            outBuf[len++] = cmd;
            outBuf[len++] = dataLen;

            if ((data != null) && (dataLen > 0))
            {
                Array.Copy(data, 0, outBuf, len, dataLen);
                len += dataLen;
            }

            outBuf[len] = HART_CalcCheckSum(outBuf, preambleNum, (len - preambleNum));
            len++;

            return len;
        }

        /// <summary>
        /// Short-address form with delimiter 2 and one address byte masked to its low six bits; the
        /// total length is preambleNum plus 5 plus dataLen. With address 0, command 0 and no data,
        /// the checksum is 0x02.
        /// </summary>
        public static int HART_BuildRequest(byte[] outBuf, byte preambleNum, byte address, byte cmd, byte[] data, byte dataLen)
        {
            int i = 0;
            int len = 0;

            for (i = 0; i < preambleNum; ++i)
            {
                outBuf[len++] = 0xFF;
            }
            outBuf[len++] = 2; 
            outBuf[len++] = (byte)(address & 0x3F);
            outBuf[len++] = cmd;
            outBuf[len++] = dataLen;

            if ((data != null) && (dataLen > 0))
            {
                Array.Copy(data, 0, outBuf, len, dataLen);
                len += dataLen;
            }

            outBuf[len] = HART_CalcCheckSum(outBuf, preambleNum, (len - preambleNum));
            len++;

            return len;
        }

        /*
        解析帧数据
        参数:
        frame 帧缓冲的指针
        buf   报文的数据缓冲区
        len   报文的数据长度

        返回值:
        1    成功
        0    失败
        */
        public static bool HART_ParseFrame(HartFrame frame, byte[] data, int dataLen)
        {
            // chk restarts at each delimiter, so a frame that fails partway does not spoil the
            // checksum of a later frame in the same buffer.
            byte state = 0;
            byte lenData = 0;
            byte index = 0;
            byte chk = 0;
            int i = 0;
            byte s;

            for (i = 0; i < dataLen; ++i)
            {
                s = data[i];
                switch (state)
                {
                    case HART_IO_IDLE:
                        {
                            // A frame needs at least two consecutive 0xFF bytes before its
                            // delimiter; a lone 0xFF followed by anything else sends the parser
                            // back to idle.
                            if (s == 0xFF)
                            {
                                state = HART_WAIT_NEXT_PREAMBLE;
                            }

                            break;
                        }
                    case HART_WAIT_NEXT_PREAMBLE:
                        {
                            if (s == 0xFF)
                            {
                                state = HART_WAIT_DELIMETER;
                            }
                            else
                            {
                                state = HART_IO_IDLE;
                            }

                            break;
                        }
                    case HART_WAIT_DELIMETER:
                        {
                            if (s == 0xFF)
                            {
                                //不跳转状态
                            }
                            else if (hartIsValidDelimeter(s))
                            {
                                if (((s & 0x3F) == 2) || ((s & 0x3F) == 6) || (s & 0x3F) == 1)
                                {
                                    state = HART_WAIT_ADDRESS;
                                    frame.delimeter = s;
                                    index = 0;
                                    chk = s;
                                }
                                else
                                {
                                    state = HART_IO_IDLE;
                                }
                            }
                            else
                            {
                                state = HART_IO_IDLE;
                            }

                            break;
                        }
                    case HART_WAIT_ADDRESS:
                        {
                            // Bit 7 of the delimiter selects five address bytes; otherwise only
                            // address[0] is written and the other four keep older values.
                            if ((frame.delimeter & 0x80) != 0)//长地址
                            {
                                frame.address[index++] = s;
                                chk ^= s;
                                if (index >= 5)
                                {
                                    state = HART_WAIT_CMD_NO;
                                    index = 0;
                                }
                            }
                            else
                            {
                                frame.address[0] = s;
                                chk ^= s;

                                state = HART_WAIT_CMD_NO;
                            }

                            break;
                        }
                    case HART_WAIT_CMD_NO:
                        {
                            frame.commandNo = s;
                            chk ^= s;

                            state = HART_WAIT_LEN;
                            break;
                        }
                    case HART_WAIT_LEN:
                        {
                            frame.byteCount = s;
                            chk ^= s;
							index = 0;

                            // A byte count of 0 goes straight to the checksum, leaving respCode
                            // and data as the shared frame last held them.
                            if (s == 0)
                            {
                                state = HART_WAIT_CHK;
                            }
                            else if ((frame.delimeter & 0x3F) == 0x06 || (frame.delimeter & 0x3F) == 0x01)//主机->从机（设备命令应答报文）
                            {
                                // For delimiters 1, 6, 0x81 and 0x86, the first two counted bytes
                                // are response codes, so lenData 2 makes data[] receive byteCount
                                // - 2 bytes. For 2 and 0x82, all counted bytes go to data.
                                state = HART_WAIT_RESP_CODE;
                                lenData = 2;
                            }
                            else
                            {
                                state = HART_WAIT_DATA;
                                lenData = 0;
                            }
                        
                            break;
                        }
                    case HART_WAIT_RESP_CODE:
                        {
                            frame.respCode[index++] = s;
                            chk ^= s;

                            if (index >= 2)
                            {
                                state = HART_WAIT_DATA;
								index = 0;
                                // A reply whose byte count is exactly 2 carries only the response
                                // codes and goes straight to the checksum.
                                if(frame.byteCount == 2)
                                {
                                    state = HART_WAIT_CHK;
                                }
                            }
                            
                            break;
                        }
                    case HART_WAIT_DATA:
                        {
                            frame.data[index++] = s;
                            chk ^= s;

                            // Example: byteCount 5 with response codes leaves 3 data bytes, and
                            // index reaching 3 ends the data state.
                            if ((index + lenData) >= frame.byteCount)
                            {
                                state = HART_WAIT_CHK;
                                index = 0;
                            }

                            break;
                        }
                    case HART_WAIT_CHK:
                        {//跳转到IDLE
                            /*
                             * 1)长地址方式
                             * N个0xff + 起始字节 + 地址(5B) + 命令（1B） + 数据长度（1B） + 数据区(NB) + 校验和(1B)
                             * 2)短地址方式
                             * N个0xff + 起始字节 + 地址(1B) + 命令（1B） + 数据长度（1B） + 数据区(NB) + 校验和(1B)
                             */
                            state = HART_IO_IDLE;
                            // A mismatching checksum returns to idle and scanning continues, so a
                            // later valid frame in the same buffer can still succeed; the frame
                            // fields keep partial values until overwritten.
                            if (chk == s)//校验是否成功
                            {
                                return true;
                            }

                            break;
                        }
                    default:
                        {
                            state = HART_IO_IDLE;
                            break;
                        }
                }

            }

            // Reached when no frame in the first dataLen bytes passes its checksum.
            return false;
        }

        /*
        接收应答
        
        返回值:
        1    成功接收到应答
        0    接收超时
        */
        public static bool RecvResp(Uart uart, byte cmd)
        {
            bool res = false;
            int i;
            int totalLen = 0;
            // Counts polls of the port; commands numbered 120 or more get 30 instead of 20.
            int tryTimes = 20;
            if (cmd >= 120)  //ESS240划刮电流值 //热电阻MTL4404上传量程
            {
                tryTimes = 30;
            }
            mRespLen = 0;

            while (tryTimes-- > 0)
            {
                i = uart.Receive(mRespBuf, totalLen, mRespBuf.Length);
                if (i > 0)
                {
                    // Each received chunk tops the remaining polls back up to at least 10, so the
                    // wait keeps extending while bytes keep arriving.
                    if (tryTimes < 10)
                    {
                        tryTimes = 10;
                    }
                    totalLen += i;
                    mRespLen += i;
                    // The whole buffer is re-parsed from the start each time, since a frame may
                    // span several chunks.
                    res = HART_ParseFrame(mHartFrame, mRespBuf, mRespLen);
                    if (res == true)
                    {
                        string respBuf = Common.COM_Bytes2String(mRespBuf, mRespLen);
                        string logMsg = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "]: " + respBuf + "\r\n";
                        Log.Write(logMsg, MsgType.Information);
                        // These copies feed the status check in _doCommand.
                        PubData.u8RespCode1 = mHartFrame.respCode[0];
                        PubData.u8RespCode2 = mHartFrame.respCode[1];
                        break;
                    }
                }
            }

            return res;
        }

        public static bool _doCommand(Uart uart, byte cmd, int tryTimes)
        {
            bool res = false;
            // No write timeout and a 50 ms read timeout are set on the SerialPort before opening.
            uart.mSerialPort.WriteTimeout = -1;
            uart.mSerialPort.ReadTimeout = 50;
            
            if (uart.Open())
            {
                // Stops at the first success; tryTimes 0 sends nothing yet still opens and closes
                // the port and reports ERROR_DEVICE_BAD.
                for (int i = 0; (i < tryTimes) && (!res); i++)
                {
                    string reqBuf = Common.COM_Bytes2String(mRequestBuf, mRequestLen);
                    string logMsg = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "]: " + reqBuf + "\r\n";
                    Log.Write(logMsg, MsgType.Information);

                    uart.Send(mRequestBuf, mRequestLen);
                    // The wait after sending is the request length times the Uart's per-byte
                    // delay, but never under 500 ms; command 0 skips the wait and starts polling
                    // at once.
                    int sleep = (int)(mRequestLen * uart.mByteDelay);
                    if (sleep < 500)
                    {
                        sleep = 500;
                    }
                    if(cmd != 0)
                    {
                        Common.COM_Sleep(sleep);//发送后，延迟N个字符时间接收应答
                    }
                    
                    res = RecvResp(uart, cmd);
                    // A valid reply with a non-zero first response code fails the command and ends
                    // the retries instead of resending.
                    if ((res == true) && (PubData.u8RespCode1 != 0))//上传状态位不为0
                    {
                        res = false;
                        break;
                    }
                }
                uart.Close();

                if (res == false)
                {
                    // Covers both timeouts and non-zero status.
                    mHartErrorType = Hart.ERROR_DEVICE_BAD;
                }
            }
            else
            {
                /* 串口打开失败 */
                string logMsg = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "]: " + "HART端口无法打开，请确认端口号正确且未被其他工具占用" + "\r\n";
                // An unopenable port is logged and flagged ERROR_UART_BAD, with no send and no
                // Close.
                Log.Write(logMsg, MsgType.Information);
                mHartErrorType = Hart.ERROR_UART_BAD;
            }
            return res;
        }

        /*
        执行1条HART命令
        参数:
           cmd       命令号
           address   地址
           data      命令数据
           dataLen   数据的长度
           tryTimes  执行的次数

        返回值:
        1    成功
        0    失败
        */
        public static bool DoCommand(Uart uart, byte address, byte cmd, byte[] data, byte dataLen, int tryTimes = 1)
        {
            bool res = false;
            mHartErrorType = Hart.ERROR_NONE;

            // With the HART debug flag set, no request is built or sent and the shared frame keeps
            // its earlier contents, yet the call reports success.
            if (PubData.DebugEn.bHart)
            {
                return true;
            }

            mRequestLen = HART_BuildRequest(mRequestBuf, Hart.PREAMBLE_NUM, address, cmd, data, dataLen);

            res = _doCommand(uart, cmd, tryTimes);

            return res;
        }

        /// <summary>
        /// Long-address variant; it differs from the short form only in the request layout and in
        /// defaulting to two attempts instead of one.
        /// </summary>
        public static bool DoCommand(Uart uart, byte[] address, byte cmd, byte[] data, byte dataLen, int tryTimes = 2)
        {
            bool res = false;
            mHartErrorType = Hart.ERROR_NONE;

            if (PubData.DebugEn.bHart)
            {
                return true;
            }

            mRequestLen = HART_BuildRequest(mRequestBuf, Hart.PREAMBLE_NUM, address, cmd, data, dataLen);

            res = _doCommand(uart, cmd, tryTimes);

            return res;
        }
	}
}
