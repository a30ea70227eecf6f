/*
 * Controls a Modbus RTU chamber at slave address 1 whose registers hold temperature in signed
 * hundredths of a degree. A static master created by Init over the Uart's serial port, with two
 * retries and a 500 ms timeout, is shared by every later call, so Init must come first. Start and
 * Stop write a command register and confirm the result through a status register. SetTemp writes
 * and verifies the setpoint, and GetTemp reads the process value; each of these opens and closes
 * the port itself. Exceptions are logged with their message and turn into a false return.
 */
using System;

namespace FenvoVel
{
    public class TempBox_HS4
    {
        public static int BAUD_RATE = 9600;                     //波特率
        private static byte SLAVE_ADDRESS = 1;                  //从机地址，即modbus地址
        /// <summary>
        /// Command register, written 1 to run and 0 to stop, and confirmed through RUN_STATUS.
        /// </summary>
        private static ushort BTN_ON_OFF_ADDR = 105;
        /// <summary>
        /// Status register read after each command: 1 means the start took effect, and 0 means the
        /// stop did.
        /// </summary>
        private static ushort RUN_STATUS = 11;
        private static ushort TEMP_VALUE_ADDR = 12;            //读温度寄存器
        private static ushort TEMP_SET_ADDR = 100;               //设定温度寄存器

        private static Modbus.Device.IModbusMaster mRtuMaster;  //用来存储一个主机
        /// <summary>
        /// Overwritten by every read; only its first element is used.
        /// </summary>
        private static ushort[] mRegisterBuffer;                //暂存modbus读出的数据

        /// <summary>
        /// Builds the shared master without touching the port and always returns true.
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
                // Up to three attempts, each with one write and two status checks 500 ms apart;
                // the first matching status stops the loop with success.
                for (int i = 0; i < 3; i++)
                {
                    //开始
                    mRtuMaster.WriteSingleRegister(SLAVE_ADDRESS, BTN_ON_OFF_ADDR, 1);
                    Common.COM_Sleep(500);

                    //读取当前状态
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, RUN_STATUS, 1);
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
                // Same pattern as Start, but it writes 0 and waits for status 0.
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
                temp *= 1000000.0f;
                temp += 0.1f;
                // Divides by 10000, not 100000, so the register holds hundredths. Example: 25.3
                // gives 2530. Values are rounded and stored as signed hundredths, so -1.0 gives
                // 0xFF9C; anything outside -327.68 to 327.67 degrees wraps in the cast.
                ushort usTemp = (ushort)(short)Math.Round(temp / 10000.0f);

                // Each of the four attempts rewrites the setpoint, waits 300 ms and reads it back;
                // success needs the exact 16-bit pattern, for example 2530 for 25.3.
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
            // temp stays 0 on every false return.
            temp = 0.0f;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                // Only a null read is retried, up to four times 300 ms apart; any exception ends
                // the loop and is logged.
                for (int i = 0; i < 4; i++)
                {
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, TEMP_VALUE_ADDR, 1);
                    if (mRegisterBuffer != null)
                    {
                        short shTemp = (short)mRegisterBuffer[0];
                        // Hundredths: 2530 gives 25.3, and 0xFF9C (-100 as a short) gives -1.0,
                        // matching the scale SetTemp writes.
                        temp = shTemp / 100.0f;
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
