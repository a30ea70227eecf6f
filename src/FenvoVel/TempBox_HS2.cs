/*
 * Controls a chamber as a Modbus RTU slave at address 1, through one static master that Init
 * builds over the Uart's serial port, so Init must run before Start, Stop, SetTemp or GetTemp,
 * which all use that master. Each call opens the port, performs its coil or register exchange and
 * closes it again, with exceptions swallowed as false. Start and Stop write a coil and read it
 * back for up to three attempts. SetTemp writes the setpoint once and polls it back, and GetTemp
 * reads the current value in signed tenths of a degree.
 */
namespace FenvoVel
{
    public class TempBox_HS2
    {
        public static int BAUD_RATE = 9600;                     //波特率
        private static byte SLAVE_ADDRESS = 1;                  //从机地址，即modbus地址
        /// <summary>
        /// Coil written true to run and false to stop; Start and Stop read this same coil back to
        /// confirm.
        /// </summary>
        private static ushort BTN_ON_OFF_ADDR = 1200;
        private static ushort CONTROL_TYPE_ADDR = 1204;
        private static ushort TEMP_VALUE_ADDR = 536;            //读温度寄存器
        private static ushort TEMP_SET_ADDR = 1870;             //设定温度寄存器

        /// <summary>
        /// Created by Init and shared by all methods; later calls take a Uart but talk through this
        /// master, which stays bound to the port given to Init.
        /// </summary>
        private static Modbus.Device.IModbusMaster mRtuMaster;  //用来存储一个主机
        /// <summary>
        /// Holds the result of the last register read and is overwritten by each read.
        /// </summary>
        private static ushort[] mRegisterBuffer;                //暂存modbus读出的数据
        private static bool[] mCoilBuffer;

        public static bool Init(Uart uart)
        {
            bool bRet = false;
            
            // The master is created and its two retries and 500 ms timeout are set before the port
            // is opened, so a false return for a failed Open still leaves it assigned.
            mRtuMaster = Modbus.Device.ModbusSerialMaster.CreateRtu(uart.mSerialPort);
            mRtuMaster.Transport.Retries = 2;
            mRtuMaster.Transport.ReadTimeout = 500;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                //默认温度控制方式
                mRtuMaster.WriteSingleCoil(SLAVE_ADDRESS, CONTROL_TYPE_ADDR, true);

                // Success here means only that the coil write raised no exception.
                bRet = true;
            }
            catch
            {
            }
            uart.Close();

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
                // Each attempt writes two coils, waits 500 ms after each and then reads the run
                // coil, so three failed attempts take at least about three seconds.
                for (int i = 0; i < 3; i++)
                {
                    //先切换到设置界面
                    mRtuMaster.WriteSingleCoil(SLAVE_ADDRESS, 212, true);
                    Common.COM_Sleep(500);

                    //开始
                    mRtuMaster.WriteSingleCoil(SLAVE_ADDRESS, BTN_ON_OFF_ADDR, true);
                    Common.COM_Sleep(500);

                    //读取当前状态
                    mCoilBuffer = mRtuMaster.ReadCoils(SLAVE_ADDRESS, BTN_ON_OFF_ADDR, 1);
                    // A true coil ends the loop with success, and a false one starts another
                    // attempt; an exception ends all attempts with false.
                    if (mCoilBuffer != null && mCoilBuffer[0] == true)
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            catch
            {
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
                // Mirrors Start with a different screen coil and the run coil written false;
                // success is a read of false.
                for (int i = 0; i < 3; i++)
                {
                    //先切换到设置界面
                    mRtuMaster.WriteSingleCoil(SLAVE_ADDRESS, 213, true);
                    Common.COM_Sleep(500);

                    //停止
                    mRtuMaster.WriteSingleCoil(SLAVE_ADDRESS, BTN_ON_OFF_ADDR, false);
                    Common.COM_Sleep(500);

                    //读取当前状态
                    mCoilBuffer = mRtuMaster.ReadCoils(SLAVE_ADDRESS, BTN_ON_OFF_ADDR, 1);
                    if (mCoilBuffer != null && mCoilBuffer[0] == false)
                    {
                        bRet = true;
                        break;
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
                // Scaled to tenths of a degree. Example: 25.3 becomes 25300000 plus 0.1, then
                // divided by 100000 and truncated to 253. Negative setpoints are nudged the other
                // way and stored as signed tenths.
                temp *= 1000000.0f;
                temp += (temp < 0.0f) ? -0.1f : 0.1f;
                ushort usTemp = (ushort)(short)(temp / 100000.0f);
                // The setpoint is written once; the loop below only reads it back.
                mRtuMaster.WriteSingleRegister(SLAVE_ADDRESS, TEMP_SET_ADDR, usTemp);

                // Up to four reads, 200 ms apart. Success needs the register to equal the exact
                // 16-bit pattern written, such as 0xFFCE for -5.0.
                for (int i = 0; i < 4; i++)
                {
                    Common.COM_Sleep(200);
                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, TEMP_SET_ADDR, 1);
                    if (mRegisterBuffer != null && mRegisterBuffer[0] == usTemp)
                    {
                        bRet = true;
                        break;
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
            // temp stays 0 on every false return.
            temp = 0.0f;

            if (!uart.Open())  //打开串口
            {
                return bRet;
            }

            try
            {
                mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, TEMP_VALUE_ADDR, 1);
                if (mRegisterBuffer != null)
                {
                    // The register holds signed tenths: 253 gives 25.3, and 0xFFF6 becomes -10 and
                    // then -1.0.
                    short shTemp = (short)mRegisterBuffer[0];
                    temp = shTemp / 10.0f;
                    bRet = true;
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
