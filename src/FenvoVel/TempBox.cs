/*
 * Controls temperature chambers over a Uart: TempBox chooses a driver class by an integer type
 * code, and TempBox_HS implements one such driver over Modbus RTU. Outside debug mode, each
 * TempBox method takes a one-slot semaphore, sets the serial port's baud rate to the chosen
 * driver's BAUD_RATE and calls that driver. This serializes calls from several threads and
 * switches the port to the driver's speed before each exchange. When PubData.DebugEn.bTempBox is
 * set, no device is touched: each call returns true, and GetTemperature reports the last value
 * passed to SetTemperature. TempBox_HS methods other than Init return false until Init has created
 * the Modbus master they use.
 */
using System.Threading;
using static FenvoVel.PubData;
using Modbus;
using Modbus.Device;


namespace FenvoVel
{
    public class TempBox
    {
        /// <summary>
        /// Type codes accepted by the dispatch methods; 0 and any unlisted value reach the default
        /// branch and return false.
        /// </summary>
        public const int TEMP_BOX_MANUAL = 0;
        public const int TEMP_BOX_CC08T = 1;
        public const int TEMP_BOX_CC09T = 2;
        public const int TEMP_BOX_CC10T = 3;
        public const int TEMP_BOX_JIANHENG = 4;
        public const int TEMP_BOX_QINGSHENG = 5;
        public const int TEMP_BOX_CC11T = 6;
        public const int TEMP_BOX_ESPEC_A = 7;

        /// <summary>
        /// Holds the last setpoint for the debug path only, where GetTemperature returns it as the
        /// reading.
        /// </summary>
        private static float mSetTemp;

        /// <summary>
        /// Initial and maximum count of 1, so at most one dispatch runs at a time; the debug path
        /// returns before taking it.
        /// </summary>
        private static Semaphore mSem = new Semaphore(1, 1);

        /// <summary>
        /// Sets the baud rate for the chosen type and runs that driver's Init, returning its
        /// result.
        /// </summary>
        public static bool InitConfig(Uart uart, int type)
        {
            bool ret = false;

            if (PubData.DebugEn.bTempBox)
            {
                return true;
            }
            mSem.WaitOne();
            switch (type)
            {
                case TEMP_BOX_CC08T:
                    // Each case sets the port's baud rate to its driver's value before calling it,
                    // so the exchange uses that speed whatever an earlier call left on the port.
                    uart.mSerialPort.BaudRate = TempBox_HS.BAUD_RATE;
                    ret = TempBox_HS.Init(uart);
                    break;

                case TEMP_BOX_CC09T:
                    uart.mSerialPort.BaudRate = TempBox_HS2.BAUD_RATE;
                    ret = TempBox_HS2.Init(uart);
                    break;

                case TEMP_BOX_CC10T:
                    uart.mSerialPort.BaudRate = TempBox_HS3.BAUD_RATE;
                    ret = TempBox_HS3.Init(uart);
                    break;

                case TEMP_BOX_CC11T:
                    uart.mSerialPort.BaudRate = TempBox_HS4.BAUD_RATE;
                    ret = TempBox_HS4.Init(uart);
                    break;

                case TEMP_BOX_JIANHENG:
                    uart.mSerialPort.BaudRate = TempBox_JH.BAUD_RATE;
                    ret = TempBox_JH.Init(uart);
                    break;

                case TEMP_BOX_QINGSHENG:
                    uart.mSerialPort.BaudRate = TempBox_QS.BAUD_RATE;
                    ret = TempBox_QS.Init(uart);
                    break;

                case TEMP_BOX_ESPEC_A:
                    uart.mSerialPort.BaudRate = TempBox_ESPEC.BAUD_RATE;
                    ret = TempBox_ESPEC.Init(uart);
                    break;
                default:
                    break;
            }

            mSem.Release();
            return ret;
        }

        /// <summary>
        /// Starts the chamber of the given type and returns the driver's Start result, or false for
        /// an unknown type.
        /// </summary>
        public static bool TempboxStart(Uart uart, int type)
        {
            bool ret = false;

            if (PubData.DebugEn.bTempBox)
            {
                return true;
            }
            mSem.WaitOne();
            switch (type)
            {
                case TEMP_BOX_CC08T:
                    uart.mSerialPort.BaudRate = TempBox_HS.BAUD_RATE;
                    ret = TempBox_HS.Start(uart);
                    break;

                case TEMP_BOX_CC09T:
                    uart.mSerialPort.BaudRate = TempBox_HS2.BAUD_RATE;
                    ret = TempBox_HS2.Start(uart);
                    break;

                case TEMP_BOX_CC10T:
                    uart.mSerialPort.BaudRate = TempBox_HS3.BAUD_RATE;
                    ret = TempBox_HS3.Start(uart);
                    break;

                case TEMP_BOX_CC11T:
                    uart.mSerialPort.BaudRate = TempBox_HS4.BAUD_RATE;
                    ret = TempBox_HS4.Start(uart);
                    break;

                case TEMP_BOX_JIANHENG:
                    uart.mSerialPort.BaudRate = TempBox_JH.BAUD_RATE;
                    ret = TempBox_JH.Start(uart);
                    break;

                case TEMP_BOX_QINGSHENG:
                    uart.mSerialPort.BaudRate = TempBox_QS.BAUD_RATE;
                    ret = TempBox_QS.Start(uart);
                    break;

                case TEMP_BOX_ESPEC_A:
                    uart.mSerialPort.BaudRate = TempBox_ESPEC.BAUD_RATE;
                    ret = TempBox_ESPEC.Start(uart);
                    break;
                default:
                    break;
            }
            mSem.Release();
            return ret;
        }

        /// <summary>
        /// Stops the chamber through the chosen driver, with the same locking and baud-rate
        /// handling.
        /// </summary>
        public static bool TempboxStop(Uart uart, int type)
        {
            bool ret = false;

            if (PubData.DebugEn.bTempBox)
            {
                return true;
            }
            mSem.WaitOne();
            switch (type)
            {
                case TEMP_BOX_CC08T:
                    uart.mSerialPort.BaudRate = TempBox_HS.BAUD_RATE;
                    ret = TempBox_HS.Stop(uart);
                    break;

                case TEMP_BOX_CC09T:
                    uart.mSerialPort.BaudRate = TempBox_HS2.BAUD_RATE;
                    ret = TempBox_HS2.Stop(uart);
                    break;

                case TEMP_BOX_CC10T:
                    uart.mSerialPort.BaudRate = TempBox_HS3.BAUD_RATE;
                    ret = TempBox_HS3.Stop(uart);
                    break;

                case TEMP_BOX_CC11T:
                    uart.mSerialPort.BaudRate = TempBox_HS4.BAUD_RATE;
                    ret = TempBox_HS4.Stop(uart);
                    break;

                case TEMP_BOX_JIANHENG:
                    uart.mSerialPort.BaudRate = TempBox_JH.BAUD_RATE;
                    ret = TempBox_JH.Stop(uart);
                    break;

                case TEMP_BOX_QINGSHENG:
                    uart.mSerialPort.BaudRate = TempBox_QS.BAUD_RATE;
                    ret = TempBox_QS.Stop(uart);
                    break;

                case TEMP_BOX_ESPEC_A:
                    uart.mSerialPort.BaudRate = TempBox_ESPEC.BAUD_RATE;
                    ret = TempBox_ESPEC.Stop(uart);
                    break;
                default:
                    break;
            }
            mSem.Release();
            return ret;
        }

        /// <summary>
        /// Writes a setpoint through the chosen driver; in debug mode it only stores the value in
        /// mSetTemp for GetTemperature.
        /// </summary>
        public static bool SetTemperature(Uart uart, int type, float temp)
        {
            bool ret = false;
            float getTemp = 0;

            if (PubData.DebugEn.bTempBox)
            {
                mSetTemp = temp;
                return true;
            }
            mSem.WaitOne();
            switch (type)
            {
                case TEMP_BOX_CC08T:
                    uart.mSerialPort.BaudRate = TempBox_HS.BAUD_RATE;
                    ret = TempBox_HS.SetTemp(uart, temp);
                    break;

                case TEMP_BOX_CC09T:
                    uart.mSerialPort.BaudRate = TempBox_HS2.BAUD_RATE;
                    ret = TempBox_HS2.SetTemp(uart, temp);
                    break;

                case TEMP_BOX_CC10T:
                    uart.mSerialPort.BaudRate = TempBox_HS3.BAUD_RATE;
                    ret = TempBox_HS3.SetTemp(uart, temp);
                    break;

                case TEMP_BOX_CC11T:
                    uart.mSerialPort.BaudRate = TempBox_HS4.BAUD_RATE;
                    ret = TempBox_HS4.SetTemp(uart, temp);
                    break;

                case TEMP_BOX_JIANHENG:
                    uart.mSerialPort.BaudRate = TempBox_JH.BAUD_RATE;
                    // This type is verified here rather than in its driver: up to 5 rounds of
                    // writing the setpoint and reading it back, succeeding on exact float
                    // equality.
                    for (int i = 0; i < 5; i++)
                    {
                        if (TempBox_JH.SetTemp(uart, temp)
                            && TempBox_JH.GetSetTemp(uart, out getTemp))
                        {
                            // For example, writing 25.0 and reading back 25.0 succeeds at once,
                            // while a read-back of 24.9 waits 100 ms and writes again; five
                            // mismatches leave ret false.
                            if (temp == getTemp)
                            {
                                ret = true;
                                break;
                            }
                            Common.COM_Sleep(100);
                        }
                        else
                        {
                            // A failed write or read ends the loop at once with ret false; only
                            // mismatches are retried.
                            break;
                        }
                    }
                    break;

                case TEMP_BOX_QINGSHENG:
                    uart.mSerialPort.BaudRate = TempBox_QS.BAUD_RATE;
                    ret = TempBox_QS.SetTemp(uart, temp);
                    break;
                case TEMP_BOX_ESPEC_A:
                    uart.mSerialPort.BaudRate = TempBox_ESPEC.BAUD_RATE;
                    ret = TempBox_ESPEC.SetTemp(uart, temp);
                    break;
                default:
                    break;
            }

            mSem.Release();
            return ret;
        }

        /// <summary>
        /// Reads the current temperature through the driver; temp is 0 for an unknown type, and in
        /// debug mode it is the last setpoint.
        /// </summary>
        public static bool GetTemperature(Uart uart, int type, out float temp)
        {
            bool ret = false;
            temp = 0;

            if (PubData.DebugEn.bTempBox)
            {
                temp = mSetTemp;
                return true;
            }
            mSem.WaitOne();
            switch (type)
            {
                case TEMP_BOX_CC08T:
                    uart.mSerialPort.BaudRate = TempBox_HS.BAUD_RATE;
                    ret = TempBox_HS.GetTemp(uart, out temp);
                    break;

                case TEMP_BOX_CC09T:
                    uart.mSerialPort.BaudRate = TempBox_HS2.BAUD_RATE;
                    ret = TempBox_HS2.GetTemp(uart, out temp);
                    break;

                case TEMP_BOX_CC10T:
                    uart.mSerialPort.BaudRate = TempBox_HS3.BAUD_RATE;
                    ret = TempBox_HS3.GetTemp(uart, out temp);
                    break;

                case TEMP_BOX_CC11T:
                    uart.mSerialPort.BaudRate = TempBox_HS4.BAUD_RATE;
                    ret = TempBox_HS4.GetTemp(uart, out temp);
                    break;

                case TEMP_BOX_JIANHENG:
                    uart.mSerialPort.BaudRate = TempBox_JH.BAUD_RATE;
                    ret = TempBox_JH.GetTemp(uart, out temp);
                    break;

                case TEMP_BOX_QINGSHENG:
                    uart.mSerialPort.BaudRate = TempBox_QS.BAUD_RATE;
                    ret = TempBox_QS.GetTemp(uart, out temp);
                    break;
                case TEMP_BOX_ESPEC_A:
                    uart.mSerialPort.BaudRate = TempBox_ESPEC.BAUD_RATE;
                    ret = TempBox_ESPEC.GetTemp(uart, out temp);
                    break;
                default:
                    break;
            }
            mSem.Release();
            return ret;
        }
    }

    /// <summary>
    /// Modbus RTU driver that addresses slave 1 through static state: the master created in Init
    /// and a register buffer that each read replaces.
    /// </summary>
    public class TempBox_HS
    {
        /// <summary>
        /// Public so TempBox can set the port speed before each call.
        /// </summary>
        public static int BAUD_RATE = 9600;

        private static byte SLAVE_ADDRESS = 1;
        private static ushort BTN_START_ADDR = 8000;
        private static ushort BTN_STOP_ADDR = 8001;
        private static ushort CONTROL_TYPE_ADDR = 8107;
        private static ushort RUN_STATUS_ADDR = 7990;
        private static ushort TEMP_VALUE_ADDR = 7991;
        private static ushort TEMP_SET_ADDR = 8100;

        /// <summary>
        /// Created by Init on the Uart's serial port; while it is null, each other method throws
        /// inside its try and returns false.
        /// </summary>
        private static IModbusMaster mRtuMaster;
        private static ushort[] mRegisterBuffer;

        public static bool Init(Uart uart)
        {
            bool ret = false;

            // The master is created before the port is opened, with 2 retries and a 500 ms read
            // timeout per transaction.
            mRtuMaster = Modbus.Device.ModbusSerialMaster.CreateRtu(uart.mSerialPort);
            mRtuMaster.Transport.Retries = 2;
            mRtuMaster.Transport.ReadTimeout = 500;

            if (!uart.Open())
            {
                return ret;
            }
            try
            {

                // Writes two zero registers starting at CONTROL_TYPE_ADDR, that is 8107 and 8108.
                ushort[] ctrlType = new ushort[] { 0, 0 };
                mRtuMaster.WriteMultipleRegisters(SLAVE_ADDRESS, CONTROL_TYPE_ADDR, ctrlType);
                ret = true;
            }
            catch
            { }
            uart.Close();
            return ret;
        }

        /// <summary>
        /// Presses the start coil up to three times, waiting 1 s after each press and then reading
        /// the run-status register; a status of 1 ends the loop with success.
        /// </summary>
        public static bool Start(Uart uart)
        {
            bool ret = false;
            if (!uart.Open())
            {
                return ret;
            }
            try
            {
                for (int i = 0; i < 3; i++)
                {

                    mRtuMaster.WriteSingleCoil(SLAVE_ADDRESS, BTN_START_ADDR, true);
                    Common.COM_Sleep(1000);

                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, RUN_STATUS_ADDR, 1);
                    // The register is read as signed, and any value but 1 leads to another press.
                    if ((mRegisterBuffer != null) && ((short)mRegisterBuffer[0] == 1))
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
        /// Mirrors Start with the stop coil, succeeding when the run status reads 0.
        /// </summary>
        public static bool Stop(Uart uart)
        {
            bool ret = false;
            if (!uart.Open())
            {
                return ret;
            }
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    mRtuMaster.WriteSingleCoil(SLAVE_ADDRESS, BTN_STOP_ADDR, true);
                    Common.COM_Sleep(1000);

                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, RUN_STATUS_ADDR, 1);
                    // If the status never reads 0 within three presses, the method returns false.
                    if (mRegisterBuffer != null && (short)mRegisterBuffer[0] == 0)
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

        public static bool SetTemp(Uart uart, float temp)
        {
            bool ret = false;
            if (!uart.Open())
            {
                return ret;
            }
            try
            {
                // Scales to tenths of a degree with a small nudge away from zero so float error does
                // not truncate one step toward zero: 25.3 becomes 25300000.1, divided by 100000
                // gives 253.
                temp *= 1000000f;
                temp += (temp < 0.0f) ? -0.1f : 0.1f;
                // A negative temp gives a negative quotient, so it is cast through short to give
                // the signed register value for a sub-zero setpoint.
                ushort tempUint = (ushort)(short)(temp / 100000);

                // After the write, one of up to four reads 200 ms apart must return the same raw
                // value: for example, -5.0 becomes -50 and is written and compared as 65486.
                mRtuMaster.WriteSingleRegister(SLAVE_ADDRESS, TEMP_SET_ADDR, tempUint);
                for (int i = 0; i < 4; i++)
                {
                    Common.COM_Sleep(200);

                    mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, TEMP_SET_ADDR, 1);

                    if (mRegisterBuffer != null && (mRegisterBuffer[0] == tempUint))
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

        public static bool GetTemp(Uart uart, out float temp)
        {
            bool ret = false;
            temp = 0;

            if (!uart.Open())
            {
                return ret;
            }
            try
            {
                // Reads one holding register at TEMP_VALUE_ADDR, 7991; a null result leaves temp
                // at 0 and ret false.
                mRegisterBuffer = mRtuMaster.ReadHoldingRegisters(SLAVE_ADDRESS, TEMP_VALUE_ADDR, 1);
                if (mRegisterBuffer != null)
                {
                    // The raw value is signed tenths: 253 gives 25.3, and 65436 read as short is
                    // -100, which gives -10.0.
                    short tempInt = (short)mRegisterBuffer[0];
                    temp = tempInt / 10f;
                    ret = true;
                }
            }
            catch
            { }
            uart.Close();
            return ret;
        }
    }
}
