/*
 * Controls a Modbus RTU chamber at slave address 1 through a static master that Init creates over
 * the Uart's serial port without opening it, so Init must be called before any other method. Start
 * and Stop write a run command to one holding register and confirm it by reading a separate status
 * register. SetTemp writes and re-reads the setpoint register, and GetTemp reads the current
 * temperature. Start, Stop, SetTemp and GetTemp each open and close the port themselves and log
 * any exception message before returning false. Temperatures travel as signed tenths of a degree
 * in a single 16-bit register.
 */
using System;

namespace FenvoVel
{
    public class TempBox_HS3
    {
        public static int BAUD_RATE = 9600;                      //波特率
        private static byte SLAVE_ADDRESS = 1;                   //从机地址，即modbus地址
        /// <summary>
        /// Command register, written 1 to run and 0 to stop; the result is read from RUN_STATUS,
        /// not from this register.
        /// </summary>
        private static ushort BTN_ON_OFF_ADDR = 63;
        /// <summary>
        /// Read back after each command: 1 confirms running and 0 confirms stopped.
        /// </summary>
        private static ushort RUN_STATUS = 31;
        private static ushort TEMP_VALUE_ADDR = 10;             //读温度寄存器
        private static ushort TEMP_SET_ADDR = 60;               //设定温度寄存器

        private static Modbus.Device.IModbusMaster mRtuMaster;   //用来存储一个主机
        private static ushort[] mRegisterBuffer;                 //暂存modbus读出的数据

        /// <summary>
        /// Performs no I/O and always returns true; calling it again replaces the shared master.
        /// </summary>
        public static bool Init(Uart uart)
        {
            bool bRet = true;

            mRtuMaster = Modbus.Device.ModbusSerialMaster.CreateRtu(uart.mSerialPort);
            mRtuMaster.Transport.Retries = 2;
            mRtuMaster.Transport.ReadTimeout = 500;

            return bRet;
        }

        //状态跳转到运行
        public static bool Start(Uart uart)
        {
            bool bRet = false;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // Each attempt writes the command once and then checks the status twice, 500 ms
                // apart, so up to three writes and six reads happen before false is returned.
                for (int i = 0; i < 3; i++)
                {
                    //开始
                    mRtuMaster.WriteSingleRegister(SLAVE_ADDRESS, BTN_ON_OFF_ADDR, 1);
                    Common.COM_Sleep(500);

                    //读取当前状态
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, RUN_STATUS, 1);
                    // A status other than 1 lets the loop go on to the second check or the next
                    // write.
                    if (mRegisterBuffer != null && mRegisterBuffer[0] == 1)
                    {
                        bRet = true;
                        break;
                    }
                    Common.COM_Sleep(500);
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, RUN_STATUS, 1);
                    if (mRegisterBuffer != null && mRegisterBuffer[0] == 1)
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends every remaining attempt; its message is logged and false is
                // returned.
                Log.Write("tempbox start fail: " + e.Message, MsgType.Information);
            }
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
                // Follows the same write-then-double-check pattern as Start, but writes 0 and
                // waits for status 0.
                for (int i = 0; i < 3; i++)
                {
                    //停止
                    mRtuMaster.WriteSingleRegister(SLAVE_ADDRESS, BTN_ON_OFF_ADDR, 0);
                    Common.COM_Sleep(500);

                    //读取当前状态
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, RUN_STATUS, 1);
                    if (mRegisterBuffer != null && mRegisterBuffer[0] == 0)
                    {
                        bRet = true;
                        break;
                    }
                    Common.COM_Sleep(500);
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, RUN_STATUS, 1);
                    if (mRegisterBuffer != null && mRegisterBuffer[0] == 0)
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("tempbox stop fail: " + e.Message, MsgType.Information);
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
                // Scales to signed tenths of a degree: the value is multiplied by one million,
                // nudged 0.1 away from zero, divided by 100000 and truncated. Example: 25.35 gives
                // 253, and -5.0 gives -50, stored as 0xFFCE.
                temp *= 1000000.0f;
                temp += (temp < 0.0f) ? -0.1f : 0.1f;
                ushort usTemp = (ushort)(short)(temp / 100000.0f);

                // Each of the four attempts rewrites the register, waits 300 ms and compares the
                // read-back with the exact pattern written.
                for (int i = 0; i < 4; i++)
                {
                    mRtuMaster.WriteSingleRegister(SLAVE_ADDRESS, TEMP_SET_ADDR, usTemp);
                    Common.COM_Sleep(300);
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, TEMP_SET_ADDR, 1);
                    if (mRegisterBuffer != null && mRegisterBuffer[0] == usTemp)
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("tempbox set fail: " + e.Message, MsgType.Information);
            }
            uart.Close();

            return bRet;
        }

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
                // Only a null result is retried, with up to four reads 300 ms apart; an exception
                // stops the loop at once.
                for (int i = 0; i < 4; i++)
                {
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, TEMP_VALUE_ADDR, 1);
                    if (mRegisterBuffer != null)
                    {
                        // Signed tenths: 253 reads as 25.3, and the full short range maps to
                        // -3276.8 through 3276.7 degrees.
                        short shTemp = (short)mRegisterBuffer[0];
                        temp = shTemp / 10.0f;
                        bRet = true;
                        break;
                    }
                    Common.COM_Sleep(300);
                }
            }
            catch (Exception e)
            {
                Log.Write("tempbox get fail: " + e.Message, MsgType.Information);
            }
            uart.Close();

            return bRet;
        }
    }
}
