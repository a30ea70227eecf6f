/*
 * Wraps device commands as static methods that each build a payload and pass it to Hart.DoCommand
 * on the shared port PubData.DevUart.device, returning DoCommand's success flag unchanged.
 * Commands with nothing to send pass null and length 0. Commands taking data and len pass the
 * caller's array straight through. The rest write their scalar arguments into the static 250-byte
 * mDataBuf with Hart.HART_PutFloat, HART_PutInt16 or HART_PutInt32 and send its leading bytes.
 * Because every such method reuses mDataBuf, one command's payload must be sent before another
 * method here refills the buffer. Two methods pick a different command number when the second
 * address byte is 0x2B.
 */
using DevExpress.XtraEditors;
using MathNet.Numerics.LinearAlgebra;
using Modbus;
using System.IO.Ports;
using System.Management;
using VLink;

namespace FenvoVel
{
    /// <summary>
    /// 控制器对生产模块的接口方法
    /// </summary>
    public class HartCmd
    {
        /// <summary>
        /// g命令功用的数据buffer
        /// </summary>
        static byte[] mDataBuf = new byte[250];

        /// <summary>
        /// Cmd0,读取设备识别码
        /// </summary>
        /// <param name="pollAddr"></param>
        /// <returns></returns>
        public static bool Cmd0_Scan(byte pollAddr = 0x00)
        {
            // Set to false and then replaced by DoCommand's result, so the value returned is
            // whatever DoCommand reports.
            bool bReVal = false;
            // Uses the DoCommand form that takes a single poll address byte instead of an address
            // array, with no payload. The default 0x00 targets the device at poll address zero.
            // The final argument is 1 here, as in Cmd172_ReadRawVal; every other method passes 2.
            bReVal = Hart.DoCommand(PubData.DevUart.device, pollAddr, (byte)HART_CMD.HART_CMD_0, null, 0, 1);
            return bReVal;
        }

        /// <summary>
        /// Cmd1,读取PV值
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd1_ReadPV(byte[] address)
        {
            bool bReVal = false;
            // Read command with an empty payload (null, length 0) to the device named by the
            // address array. This method returns only DoCommand's success flag, not any value
            // read.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_1, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd3,读取当前值
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd3_ReadVars(byte[] address)
        {
            bool bReVal = false;
            // Same empty-payload read pattern as Cmd1_ReadPV; only the command number differs.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_3, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd6,修改短地址
        /// 支持0~15
        /// </summary>
        /// <param name="address"></param>
        /// <param name="pollAddr"></param>
        /// <param name="currentMode"></param>
        /// <returns></returns>
        public static bool Cmd6_WritePollAddr(byte[] address, byte pollAddr, byte currentMode)
        {
            bool bReVal = false;
            // Payload layout: byte 0 is the new poll address and byte 1 is currentMode, which is
            // why the length below is 2. The 0 to 15 range in the summary is not checked here, so
            // any byte value is sent as given.
            mDataBuf[0] = pollAddr;
            mDataBuf[1] = currentMode;

            // The length 2 limits the send to indices 0 and 1. Any bytes left at higher indices by
            // earlier commands are not part of this payload.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_6, mDataBuf, 0x02, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd13,读取标签
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd13_ReadTag(byte[] address)
        {
            bool bReVal = false;
            // Empty-payload read, same pattern as Cmd1_ReadPV with command 13.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_13, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd15,读取量程
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd15_ReadRange(byte[] address)
        {
            bool bReVal = false;
            // Empty-payload read through command 15. Cmd126_ReadRange further down reads a range
            // through command 126 instead.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_15, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd17,写描述符
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd17_WriteMsg(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // The caller's data array and len are handed on as the payload and its length, with no
            // copy into mDataBuf. Building the content and choosing len are left to the caller.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_17, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd18，写标签
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd18_WriteTag(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Same pass-through pattern as Cmd17_WriteMsg, with command 18.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_18, data, len, 2);
            return bReVal;
        }



        /// <summary>
        /// Cmd22,写长标签
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd22_WriteLongTag(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Same pass-through pattern, with command 22. Because len is a byte, the stated length
            // can be at most 255.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_22, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd35,修改量程
        /// </summary>
        /// <param name="address"></param>
        /// <param name="unit"></param>
        /// <param name="URV"></param>
        /// <param name="LRV"></param>
        /// <returns></returns>
        public static bool Cmd35_WriteRange(byte[] address, byte unit, float URV, float LRV)
        {
            bool bReVal = false;

            // Layout for command 35: byte 0 is the unit code, bytes 1 to 4 hold URV and bytes 5 to
            // 8 hold LRV.
            mDataBuf[0] = unit;
            Hart.HART_PutFloat(mDataBuf, 1, URV);
            // The upper value goes before the lower value. Swapping these two offsets would swap
            // the meaning on the receiving side.
            Hart.HART_PutFloat(mDataBuf, 5, LRV);

            // Length is sizeof(float) * 2 + 1 = 4 * 2 + 1 = 9. This covers exactly indices 0
            // through 8, as written above.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_35, mDataBuf, sizeof(float) * 2 + 1, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd39,恢复出厂设置
        /// </summary>
        /// <param name="address"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static bool Cmd39_BackUpRecover(byte[] address, byte flag)
        {
            bool bReVal = false;

            // One-byte payload carrying flag at index 0, with length sizeof(byte) = 1.
            mDataBuf[0] = flag;
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_39, mDataBuf, sizeof(byte), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd40,模拟AO
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fCurrent"></param>
        /// <returns></returns>
        public static bool Cmd40_FixedAO(byte[] address, float fCurrent)
        {
            bool bReVal = false;

            // The current value fills bytes 0 to 3, matching the length sizeof(float) = 4 below.
            Hart.HART_PutFloat(mDataBuf, 0, fCurrent);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_40, mDataBuf, sizeof(float), 2);
            return bReVal;
        }



        /// <summary>
        /// Cmd42,复位设备
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd42_Reset(byte[] address)
        {
            bool bReVal = false;
            // No payload; the command number alone is sent.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_42, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd43,零点调整
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd43_PVZero(byte[] address)
        {
            bool bReVal = false;
            // No payload; the command number alone is sent to the addressed device.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_43, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd45,4mA微调
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fCurrent"></param>
        /// <returns></returns>
        public static bool Cmd45_4mATrim(byte[] address, float fCurrent)
        {
            bool bReVal = false;
            // Same 4-byte float layout as Cmd40_FixedAO. Cmd46_20mATrim differs only in the
            // command number.
            Hart.HART_PutFloat(mDataBuf, 0, fCurrent);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_45, mDataBuf, sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd46,20mA微调
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fCurrent"></param>
        /// <returns></returns>
        public static bool Cmd46_20mATrim(byte[] address, float fCurrent)
        {
            bool bReVal = false;
            // Same 4-byte float layout as Cmd45_4mATrim, sent as command 46.
            Hart.HART_PutFloat(mDataBuf, 0, fCurrent);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_46, mDataBuf, sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd71,锁定
        /// </summary>
        /// <param name="address"></param>
        /// <param name="writeProtect"></param>
        /// <returns></returns>
        public static bool Cmd71_WriteProtect(byte[] address, byte writeProtect)
        {
            bool bReVal = false;
            // The writeProtect byte is sent as a one-byte payload at index 0, with no check on its
            // value.
            mDataBuf[0] = writeProtect;
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_71, mDataBuf, sizeof(byte), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd121 常用于变送器的工厂功能写
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd121_WriteMfr(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // address[1] is read directly, so address must hold at least two bytes. Otherwise an
            // IndexOutOfRangeException is thrown before anything is sent. When that byte equals
            // 0x2B, the same data and len go out as command 141 instead of 121.
            if (address[1] == 0x2B)
            {
                bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_141, data, len, 2);
            }
            else
            {
                // Every second-byte value other than 0x2B takes this branch and sends command 121.
                bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_121, data, len, 2);
            }
            return bReVal;
        }

        /// <summary>
        /// Cmd122, 读取参数
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd122_ReadParam(byte[] address)
        {
            bool bReVal = false;
            // Empty-payload read with command 122.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_122, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd123,写参数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd123_WriteParam(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Caller-built parameter bytes are passed through unchanged with len as their length.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_123, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd124, 读用户序列号
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd124_ReadUserSN(byte[] address)
        {
            bool bReVal = false;
            // Empty-payload read with command 124.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_124, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd125,写用户序列号
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd125_WriteUserSN(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through write with command 125; the layout of data is decided by the caller.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_125, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd126, 读量程
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd126_ReadRange(byte[] address)
        {
            bool bReVal = false;
            // Empty-payload read with command 126.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_126, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd127，写量程
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd127_WriteRange(byte[] address, byte[] data, byte len)
        {

            bool bReVal = false;
            // Same 0x2B test on the second address byte as Cmd121_WriteMfr. Here it selects
            // command 147 over 127, and the payload is identical in both branches.
            if (address[1] == 0x2B)
            {
                bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_147, data, len, 2);
            }
            else
            {
                bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_127, data, len, 2);
            }

            return bReVal;
        }

        /// <summary>
        /// 校准命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fPress"></param>
        /// <returns></returns>
        public static bool HartCmd130TrimHi(byte[] address, float fPress)
        {
            bool bReVal = false;
            // bDataLen acts as a write cursor and, at the end, as the payload length.
            byte bDataLen = 0;
            // The unit byte is always the kPa code from PubData.HartUnit, so fPress is labelled as
            // kPa whatever its real unit. The post-increment moves the cursor from 0 to 1.
            mDataBuf[bDataLen++] = (byte)PubData.HartUnit.UNIT_kPa;
            Hart.HART_PutFloat(mDataBuf, bDataLen, fPress);
            // The float occupies bytes 1 to 4. Adding 4 moves the cursor to 5, the total length of
            // unit plus value.
            bDataLen += 4;
            // Sends command 130 with this 5-byte payload. Cmd130_ReadDeviceSN sends the same
            // command number with no payload.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_130, mDataBuf, bDataLen, 2);
            return bReVal;
        }
        /// <summary>
        /// Mirrors HartCmd130TrimHi but sends command 131. The layout is the same: kPa unit byte at
        /// 0, pressure float at 1 to 4, length 5. Cmd131_WriteDeviceSN also uses command 131, but
        /// with caller-supplied bytes.
        /// </summary>
        public static bool HartCmd131TrimLo(byte[] address, float fPress)
        {
            bool bReVal = false;
            byte bDataLen = 0;
            mDataBuf[bDataLen++] = (byte)PubData.HartUnit.UNIT_kPa;
            Hart.HART_PutFloat(mDataBuf, bDataLen, fPress);
            // Cursor goes from 1 to 5 after the 4-byte float, giving the payload length.
            bDataLen += 4;
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_131, mDataBuf, bDataLen, 2);
            return bReVal;
        }
        /// <summary>
        /// Cmd130，读设备序列号
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd130_ReadDeviceSN(byte[] address)
        {
            bool bReVal = false;
            // Same command number as HartCmd130TrimHi but with an empty payload. The two calls
            // differ only in what is sent after the command number.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_130, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd131，写设备序列号
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd131_WriteDeviceSN(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Same command number as HartCmd131TrimLo, here carrying the caller's data and len
            // instead of a unit and pressure.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_131, data, len, 2);
            return bReVal;
        }


        /// <summary>
        /// Cmd136，写用户标定
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd136_WriteUserTrim(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through write of caller-built trim data with command 136.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_136, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd137，清除用户标定
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd137_DeleteUserTrim(byte[] address)
        {
            bool bReVal = false;
            // Empty payload; the command number alone is sent.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_137, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd142，读取校准精度
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd142_ReadAccuracy(byte[] address)
        {
            bool bReVal = false;
            // Empty-payload read with command 142.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_142, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd143，写入校准精度
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fAccuracy"></param>
        /// <returns></returns>
        public static bool Cmd143_WriteAccuracy(byte[] address, float fAccuracy)
        {
            bool bReVal = false;
            // The accuracy float fills bytes 0 to 3, and the length is 4.
            Hart.HART_PutFloat(mDataBuf, 0, fAccuracy);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_143, mDataBuf, sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd145，写滤波参数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="filterNum"></param>
        /// <param name="fFast"></param>
        /// <returns></returns>
        public static bool Cmd145_WriteFilterFast(byte[] address, byte filterNum, float fFast)
        {
            bool bReVal = false;
            // Layout: byte 0 is filterNum, then the float starts at offset sizeof(byte) = 1 and
            // fills bytes 1 to 4.
            mDataBuf[0] = filterNum;
            Hart.HART_PutFloat(mDataBuf, sizeof(byte), fFast);
            // Length is sizeof(byte) + sizeof(float) = 1 + 4 = 5, matching the bytes written
            // above.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_145, mDataBuf, sizeof(byte) + sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd150，写切除点
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fCutoffPercant"></param>
        /// <returns></returns>
        public static bool Cmd150_WriteCatoffPercent(byte[] address, float fCutoffPercant)
        {
            bool bReVal = false;
            // The cutoff percentage float fills bytes 0 to 3. No range check is made on its value
            // here.
            Hart.HART_PutFloat(mDataBuf, 0, fCutoffPercant);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_150, mDataBuf, sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd151，确定高点
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fTrimVal"></param>
        /// <returns></returns>
        public static bool Cmd151_HiTrim(byte[] address, float fTrimVal)
        {
            bool bReVal = false;
            // The trim value float fills bytes 0 to 3 and is sent as command 151.
            Hart.HART_PutFloat(mDataBuf, 0, fTrimVal);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_151, mDataBuf, sizeof(float), 2);
            return bReVal;
        }


        /// <summary>
        /// Cmd152，确定低点
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fTrimVal"></param>
        /// <returns></returns>
        public static bool Cmd152_LoTrim(byte[] address, float fTrimVal)
        {
            bool bReVal = false;
            // Same 4-byte layout as Cmd151_HiTrim, sent as command 152.
            Hart.HART_PutFloat(mDataBuf, 0, fTrimVal);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_152, mDataBuf, sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd156, 写入电流校准
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd156_WriteCurrentCalib(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through write of caller-built calibration data with command 156.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_156, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd160,退出AO微调
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd160_CancelAOTrim(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 160.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_160, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd161, 上限量程标定
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd161_UpperTrim(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 161.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_161, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd162，下限量程标定
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd162_LowerTrim(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 162.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_162, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// Cmd163，退出量程标定
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd163_CancelTrim(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 163.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_163, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 退出调零
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd164_CancelZero(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 164.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_164, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 数字标定AO
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fAo"></param>
        /// <returns></returns>
        public static bool Cmd169_UserCalibFixAo(byte[] address, float fAo)
        {
            bool bReVal = false;
            // The AO float fills bytes 0 to 3, with length 4.
            Hart.HART_PutFloat(mDataBuf, 0, fAo);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_169, mDataBuf, sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// 进入电流标定
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd170_EnterCalib(byte[] address, float fCurrent)
        {
            bool bReVal = false;
            // Byte 0 is set to 1 and the current float goes at bytes 1 to 4, giving length 1 + 4 =
            // 5. Cmd170_ExitCalib sends the same command with byte 0 set to 0.
            mDataBuf[0] = 1;
            Hart.HART_PutFloat(mDataBuf, 1, fCurrent);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_170, mDataBuf, sizeof(byte) + sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// Uses the same command 170 and 5-byte layout as Cmd170_EnterCalib. Byte 0 is 0 and the
        /// float slot holds a fixed 4.0f, so a full 5-byte payload is still sent.
        /// </summary>
        public static bool Cmd170_ExitCalib(byte[] address)
        {
            bool bReVal = false;
            mDataBuf[0] = 0;
            // Filling the float slot keeps the length at 5. It also replaces whatever value a
            // previous command left in bytes 1 to 4.
            Hart.HART_PutFloat(mDataBuf, 1, 4.0f);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_170, mDataBuf, sizeof(byte) + sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// 写入电流标定AO
        /// </summary>
        /// <param name="address"></param>
        /// <param name="fCurrent"></param>
        /// <returns></returns>
        public static bool Cmd171_WriteCalibAO(byte[] address, float fCurrent)
        {
            bool bReVal = false;
            // The current float fills bytes 0 to 3 and is sent as command 171.
            Hart.HART_PutFloat(mDataBuf, 0, fCurrent);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_171, mDataBuf, sizeof(float), 2);
            return bReVal;
        }

        /// <summary>
        /// 读取原始AD
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd172_ReadRawVal(byte[] address)
        {
            bool bReVal = false;
            // Empty payload. The final argument is 1, as in Cmd0_Scan, instead of the 2 used
            // elsewhere.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_172, null, 0, 1);
            return bReVal;
        }

        /// <summary>
        /// 写入增益
        /// </summary>
        /// <param name="address"></param>
        /// <param name="gain"></param>
        /// <returns></returns>
        public static bool Cmd173_WriteGain(byte[] address, short gain)
        {
            bool bReVal = false;
            // The gain is written as a 16-bit value at bytes 0 and 1, and the length is
            // sizeof(short) = 2. Any short value, negatives included, is passed on.
            Hart.HART_PutInt16(mDataBuf, 0, gain);
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_173, mDataBuf, sizeof(short), 2);
            return bReVal;
        }

        /// <summary>
        /// 自动增益
        /// </summary>
        /// <param name="address"></param>
        /// <param name="zeroAd"></param>
        /// <param name="spanAd"></param>
        /// <returns></returns>
        public static bool Cmd174_AutoGain(byte[] address, int zeroAd, int spanAd)
        {
            bool bReVal = false;
            // zeroAd fills bytes 0 to 3 and spanAd fills bytes 4 to 7.
            Hart.HART_PutInt32(mDataBuf, 0, zeroAd);
            Hart.HART_PutInt32(mDataBuf, 4, spanAd);
            // Length is sizeof(int) * 2 = 8, covering both 32-bit values written above.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_174, mDataBuf, sizeof(int) * 2, 2);
            return bReVal;
        }

        /// <summary>
        /// 写入温度补偿曲线A系数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd201_WriteATempComp(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through of caller-built coefficient bytes with command 201.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_201, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 写入温度补偿曲线B系数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd203_WriteATempComp(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Same pass-through as Cmd201_WriteATempComp; only the command number differs, here
            // 203.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_203, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 写入温度补偿曲线C系数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd205_WriteATempComp(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Same pass-through pattern, with command 205.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_205, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 清除温度补偿值
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd207_ClearATempComp(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 207.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_207, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 保存温度补偿值
        /// </summary>
        /// <param name="address"></param>
        /// <param name="userType"></param>
        /// <returns></returns>
        public static bool Cmd208_SaveATempComp(byte[] address, byte userType)
        {
            bool bReVal = false;
            // userType is sent as a one-byte payload at index 0, with length 1.
            mDataBuf[0] = userType;
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_208, mDataBuf, sizeof(byte), 2);
            return bReVal;
        }

        /// <summary>
        /// 读取压力补偿值
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd210_ReadPTempComp(byte[] address)
        {
            bool bReVal = false;
            // Empty-payload read with command 210.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_210, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 写入压力补偿值A系数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd211_WritePTempComp(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through of caller-built coefficient bytes with command 211.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_211, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 写入压力补偿值B系数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd213_WritePTempComp(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Same pass-through, with command 213.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_213, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 写入压力补偿值C系数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd215_WritePTempComp(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Same pass-through, with command 215.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_215, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 清除压力补偿值
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd217_ClearPTempComp(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 217.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_217, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 保存压力补偿值
        /// </summary>
        /// <param name="address"></param>
        /// <param name="userType"></param>
        /// <returns></returns>
        public static bool Cmd218_SavePTempComp(byte[] address, byte userType)
        {
            bool bReVal = false;
            // One-byte payload of userType, the same layout as Cmd208_SaveATempComp but with
            // command 218.
            mDataBuf[0] = userType;
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_218, mDataBuf, sizeof(byte), 2);
            return bReVal;
        }

        /// <summary>
        /// 直接写入温度系数
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd221_WriteALinear(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through of caller-built bytes with command 221.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_221, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 应用初始默认A线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd223_WriteALinear(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through with command 223; data and len come from the caller.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_223, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 应用保存的A线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd225_WriteALinear(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through with command 225.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_225, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 清除A线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd227_ClearALinear(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 227.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_227, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 保存A线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="userType"></param>
        /// <returns></returns>
        public static bool Cmd228_SaveALinear(byte[] address, byte userType)
        {
            bool bReVal = false;
            // One-byte userType payload with command 228.
            mDataBuf[0] = userType;
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_228, mDataBuf, sizeof(byte), 2);
            return bReVal;
        }

        /// <summary>
        /// 输入P线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd231_WritePLinear(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through of caller-built bytes with command 231.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_231, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 应用初始默认P线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd233_WritePLinear(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through with command 233.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_233, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 应用保存的P线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static bool Cmd235_WritePLinear(byte[] address, byte[] data, byte len)
        {
            bool bReVal = false;
            // Pass-through with command 235.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_235, data, len, 2);
            return bReVal;
        }

        /// <summary>
        /// 清除P线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd237_ClearPLinear(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 237.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_237, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 保存P线性值命令
        /// </summary>
        /// <param name="address"></param>
        /// <param name="userType"></param>
        /// <returns></returns>
        public static bool Cmd238_SavePLinear(byte[] address, byte userType)
        {
            bool bReVal = false;
            // One-byte userType payload with command 238.
            mDataBuf[0] = userType;
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_238, mDataBuf, sizeof(byte), 2);
            return bReVal;
        }


        /// <summary>
        /// 清除压力温度值
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd246_ClearPressTemp(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 246.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_246, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 清除运行时间
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static bool Cmd249_ClearRunTime(byte[] address)
        {
            bool bReVal = false;
            // Empty payload with command 249.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_249, null, 0, 2);
            return bReVal;
        }

        /// <summary>
        /// 写入压力跳变值
        /// </summary>
        /// <returns></returns>
        public static bool Cmd251_WriteJumpVal(byte[] address, float fJumpVal, byte calcType)
        {
            bool bReVal = false;
            // The float comes first here, at bytes 0 to 3, and the calcType byte follows at index
            // 4. This is the reverse of Cmd145_WriteFilterFast, where the byte precedes the float.
            Hart.HART_PutFloat(mDataBuf, 0, fJumpVal);
            mDataBuf[4] = calcType;
            // Length is sizeof(float) + sizeof(byte) = 4 + 1 = 5, covering indices 0 through 4.
            bReVal = Hart.DoCommand(PubData.DevUart.device, address, (byte)HART_CMD.HART_CMD_251, mDataBuf, sizeof(float) + sizeof(byte), 2);
            return bReVal;
        }



    }
}
