/*
 * Drives pressure generators over a serial link through a static dispatcher that picks a per-model
 * command class from an integer type code. Each PressureGen entry point first returns a simulated
 * success when the pressure-generator debug flag is set or the type is manual. In that mode the
 * last requested pressure is kept in memory and echoed back on reads. Otherwise the call must take
 * a one-slot semaphore within 1 s, forward to the model class, and then release it, so device
 * exchanges made through the dispatcher are serialised. Each model method opens the port, sends
 * newline-terminated text commands with fixed sleeps between them, often confirms by reading back
 * a query, turns any exception in its try block into a false result, and closes the port. The CPC
 * 4000, 6000 and 6050 types share most of PresGen_CPC, and the 6050 class adds its own start-up,
 * vent handling and channel commands.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using MathNet.Numerics.LinearAlgebra;
using DevExpress.XtraEditors;
using NationalInstruments.UI.WindowsForms;

namespace FenvoVel
{
    /// <summary>
    /// All members are static, so every caller shares one semaphore and one simulated setpoint.
    /// Each public method returns false on a semaphore timeout, on an unknown type code, on an
    /// operation the chosen model does not handle here, or on a device failure.
    /// </summary>
    public class PressureGen
    { 
        /// <summary>
        /// Integer type codes passed as the type argument of every dispatcher method. 0 selects
        /// manual operation, which never touches the serial port. With debug off, any other value
        /// outside 0 to 7 falls to the default branches and yields false.
        /// </summary>
        public const int PRE_GEN_MANUAL = 0;
        public const int PRE_GEN_CPC4000 = 1;
        public const int PRE_GEN_CPC6000 = 2;
        public const int PRE_GEN_CPC6050 = 3;
        public const int PRE_GEN_BEAMEX_POC8 = 4;
        public const int PRE_GEN_CONST82X = 5;
        public const int PRE_GEN_PACE5000 = 6;
        public const int PRE_GEN_CONST860 = 7;

        /// <summary>
        /// One-slot lock held for the whole device exchange of each dispatched call. A Semaphore is
        /// not re-entrant, so a method that holds it cannot call another dispatcher method without
        /// that call waiting out its 1 s timeout.
        /// </summary>
        private static Semaphore mSem = new Semaphore(1, 1);
        /// <summary>
        /// Simulated setpoint used only on the debug or manual path. SetPressure stores the
        /// request, SetVentMode resets it to 0, and GetPressure returns it. For example,
        /// SetPressure with 5.0f followed by GetPressure reports 5.0 after a 100 ms pause.
        /// </summary>
        private static float mSetPressure;
        /// <summary>
        /// Runs the model-specific start-up step. For CPC4000 and CPC6000 this is a no-op that
        /// returns true, while CPC6050 sends its autorange command.
        /// </summary>
        public static bool InitConfig(Uart uart, int type)
        {
            bool ret = false;

            // Debug mode or a manual generator skips both the lock and the port and reports
            // success without any hardware I/O.
            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                return true;
            }

            // Waits at most 1000 ms for the lock. On timeout nothing is sent, false is returned,
            // and Release is not reached. Releasing a slot that was never taken would let a second
            // caller in alongside the current holder.
            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }


            // Routes by type code. A type with no case here leaves ret false but still releases
            // the lock below.
            switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.Init(uart);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.Init(uart);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC6050.Init(uart);
                    break;
                case PRE_GEN_BEAMEX_POC8:
                    ret = PresGen_BeamexPOC8.Init(uart);
                    break;
                case PRE_GEN_CONST82X:
                    ret = PresGen_ConST82X.Init(uart);
                    break;
                case PRE_GEN_PACE5000:
                    ret = PresGen_PACE5000.Init(uart);
                    break;
                case PRE_GEN_CONST860:
                    ret = PresGen_ConST860.Init(uart);
                    break;
                default:
                    break;
            }

            // Reached on every path that passed WaitOne, so the next dispatched call can proceed.
            mSem.Release();

            return ret;
        }


        /// <summary>
        /// Starts an auto-zero. All three CPC types use the PresGen_CPC sequence, including
        /// CPC6050.
        /// </summary>
        public static bool StartZero(Uart uart, int type)
        {
            bool ret = false;

            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }


            switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.StartZero(uart);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.StartZero(uart);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC.StartZero(uart);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    ret = PresGen_BeamexPOC8.StartZero(uart);
                    break;

                case PRE_GEN_CONST82X:
                    ret = PresGen_ConST82X.StartZero(uart);
                    break;

                case PRE_GEN_PACE5000:
                    ret = PresGen_PACE5000.StartZero(uart);
                    break;

                case PRE_GEN_CONST860:
                    ret = PresGen_ConST860.StartZero(uart);
                    break;

                default:                   
                    break;
            }

            mSem.Release();

            return ret;
        }

        /// <summary>
        /// Only the three CPC types run a leak test. For the other models the lock is taken and
        /// released with no I/O, and false is returned. The four floats reach
        /// PresGen_CPC.StartLeakTest unchanged.
        /// </summary>
        public static bool StartLeakTest(Uart uart, int type, float fLeakVal, float fLeakDiff, float fLeakDelay, float fLeakTime)
        {
            bool ret = false;

            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }

            switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.StartLeakTest(uart, fLeakVal, fLeakDiff, fLeakDelay, fLeakTime);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.StartLeakTest(uart, fLeakVal, fLeakDiff, fLeakDelay, fLeakTime);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC.StartLeakTest(uart, fLeakVal, fLeakDiff, fLeakDelay, fLeakTime);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    break;

                case PRE_GEN_CONST82X:
                    break;

                case PRE_GEN_PACE5000:
                    break;

                case PRE_GEN_CONST860:
                    break;

                default:
                    break;
            }

            mSem.Release();

            return ret;
        }

        /// <summary>
        /// Yields two flags: the return value says a reply was obtained, and result says whether
        /// the test passed. result is cleared first, so every failure path, including a lock
        /// timeout, reports a fail. The debug or manual path sets both to true.
        /// </summary>
        public static bool GetLeakTestResult(Uart uart, int type, out bool result)
        {
            bool ret = false;
            result = false;
            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                result = true;
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }

            switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.GetLeakTestResult(uart, out result);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.GetLeakTestResult(uart, out result);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC.GetLeakTestResult(uart, out result);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    break;

                case PRE_GEN_CONST82X:
                    break;

                case PRE_GEN_PACE5000:
                    break;

                case PRE_GEN_CONST860:
                    break;

                default:
                    break;
            }

            mSem.Release();

            return ret;
        }

        /// <summary>
        /// Only CPC6050 handles channel selection here. Every other model, including CPC4000 and
        /// CPC6000, returns false after taking and releasing the lock.
        /// </summary>
        public static bool SetChannel(Uart uart, int type, string chName)
        {
            bool ret = false;

            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }


            switch (type)
            {
                case PRE_GEN_CPC4000:
                    break;

                case PRE_GEN_CPC6000:
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC6050.SetChannel(uart, chName);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    break;

                case PRE_GEN_CONST82X:
                    break;

                case PRE_GEN_PACE5000:
                    break;

                case PRE_GEN_CONST860:
                    break;

                default:
                    break;
            }

            mSem.Release();

            return ret;
        }

        public static bool SetVentMode(Uart uart, int type)
        {
            bool ret = false;

            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                // In simulation, venting resets the stored setpoint, so a following GetPressure
                // reads 0. The call still pauses 100 ms.
                mSetPressure = 0; 
                Common.COM_Sleep(100);
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }

             // CPC6050 is routed to PresGen_CPC6050.SetVentMode, the member that hides the base
             // version. Naming PresGen_CPC here would run the base method with its longer timeout
             // instead.
             switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.SetVentMode(uart);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.SetVentMode(uart);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC6050.SetVentMode(uart);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    ret = PresGen_BeamexPOC8.SetVentMode(uart);
                    break;

                case PRE_GEN_CONST82X:
                    ret = PresGen_ConST82X.SetVentMode(uart);
                    break;

                case PRE_GEN_PACE5000:
                    ret = PresGen_PACE5000.SetVentMode(uart);
                    break;

                case PRE_GEN_CONST860:
                    ret = PresGen_ConST860.SetVentMode(uart);
                    break;

                default:
                    break;
            }

            mSem.Release();

            return ret;
        }

        /// <summary>
        /// Switches to active control. All CPC types, including CPC6050, use the base PresGen_CPC
        /// sequence, which turns autorange on before changing mode.
        /// </summary>
        public static bool SetControlMode(Uart uart, int type)
        {
            bool ret = false;

            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                Common.COM_Sleep(100);
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }


            switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.SetControlMode(uart);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.SetControlMode(uart);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC.SetControlMode(uart);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    ret = PresGen_BeamexPOC8.SetControlMode(uart);
                    break;

                case PRE_GEN_CONST82X:
                    ret = PresGen_ConST82X.SetControlMode(uart);
                    break;
                    
                case PRE_GEN_PACE5000:
                    ret = PresGen_PACE5000.SetControlMode(uart);
                    break;

                case PRE_GEN_CONST860:
                    ret = PresGen_ConST860.SetControlMode(uart);
                    break;

                default:
                    break;
            }

            mSem.Release();

            return ret;
        }

        /// <summary>
        /// Switches to measure-only mode. Unlike vent and control, the debug or manual path here
        /// returns at once with no sleep.
        /// </summary>
        public static bool SetMeasureMode(Uart uart, int type)
        {
            bool ret = false;

            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }


             switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.SetMeasureMode(uart);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.SetMeasureMode(uart);
                    break;

                case PRE_GEN_CPC6050: 
                    ret = PresGen_CPC.SetMeasureMode(uart);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    ret = PresGen_BeamexPOC8.SetMeasureMode(uart);
                    break;

                case PRE_GEN_CONST82X:
                    ret = PresGen_ConST82X.SetMeasureMode(uart);
                    break;

                case PRE_GEN_PACE5000:
                    ret = PresGen_PACE5000.SetMeasureMode(uart);
                    break;

                case PRE_GEN_CONST860:
                    ret = PresGen_ConST860.SetMeasureMode(uart);
                    break;

                default:
                    break;
                 
            }

            mSem.Release();

            return ret;
        }

        /// <summary>
        /// Commands a setpoint and reports whether the device's read-back matches it.
        /// </summary>
        public static bool SetPressure(Uart uart, int type, float pressure)
        {
            bool ret = false;


            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                // No zero-to-vent conversion applies on this path, so a request of 0 is simply
                // stored.
                mSetPressure = pressure;
                return true;
            }


            // A zero setpoint is handled as a vent for every model except PACE5000, which receives
            // 0 as a normal setpoint. This check comes before WaitOne because SetVentMode takes
            // the lock itself. Taking it here first would make that inner wait time out after 1 s
            // and fail.
            if (pressure == 0.0f && type != PRE_GEN_PACE5000) {
                return SetVentMode(uart, type);
            }
 

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }
            
            switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.SetPressure(uart, pressure);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.SetPressure(uart, pressure);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC.SetPressure(uart, pressure);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    ret = PresGen_BeamexPOC8.SetPressure(uart, pressure);
                    break;

               case PRE_GEN_CONST82X:
                    ret = PresGen_ConST82X.SetPressure(uart, pressure);
                    break;

                case PRE_GEN_PACE5000:
                    ret = PresGen_PACE5000.SetPressure(uart, pressure);
                    break;
               
                case PRE_GEN_CONST860:
                    ret = PresGen_ConST860.SetPressure(uart, pressure);
                    break;

                default:
                    break;
            }

            mSem.Release();

            return ret;
        }

        /// <summary>
        /// Reads the current pressure into the out value. pressure starts at 0, so every false
        /// return, including a lock timeout, leaves it at 0.
        /// </summary>
        public static bool GetPressure(Uart uart, int type, out float pressure)
        {
            bool ret = false;
            pressure = 0.0f;


            if (PubData.DebugEn.bPresGen || type == PRE_GEN_MANUAL)
            {
                // Simulated reads pause 100 ms and return the last stored setpoint rather than a
                // measurement.
                Common.COM_Sleep(100);
                pressure = mSetPressure;
                
                return true;
            }

            if (mSem.WaitOne(1000) == false)
            {
                return ret;
            }

            switch (type)
            {
                case PRE_GEN_CPC4000:
                    ret = PresGen_CPC.GetPressure(uart, out pressure);
                    break;

                case PRE_GEN_CPC6000:
                    ret = PresGen_CPC.GetPressure(uart, out pressure);
                    break;

                case PRE_GEN_CPC6050:
                    ret = PresGen_CPC.GetPressure(uart, out pressure);
                    break;

                case PRE_GEN_BEAMEX_POC8:
                    ret = PresGen_BeamexPOC8.GetPressure(uart, out pressure);
                    break;

                case PRE_GEN_CONST82X:
                    ret = PresGen_ConST82X.GetPressure(uart, out pressure);
                    break;

                case PRE_GEN_PACE5000:
                    ret = PresGen_PACE5000.GetPressure(uart, out pressure);
                    break;

                case PRE_GEN_CONST860:
                    ret = PresGen_ConST860.GetPressure(uart, out pressure);
                    break;

                default:
                    break;
            }

            mSem.Release();

            return ret;
        }

    }

    /// <summary>
    /// Command set shared by CPC4000, CPC6000 and, for most operations, CPC6050. Each method opens
    /// the port itself and closes it before returning, so callers do not manage the connection. An
    /// exception inside the try block is swallowed and becomes a false result.
    /// </summary>
    public class PresGen_CPC
    {
        /// <summary>
        /// Reply buffer reused by every method of this class. Methods decode only the first recvLen
        /// bytes, so leftovers from a longer earlier reply are not read. Calls made through
        /// PressureGen are serialised by its semaphore, which keeps two exchanges from filling the
        /// buffer at once.
        /// </summary>
        private static byte[] mRespBuf = new byte[50];

        /// <summary>
        /// These models need no configuration, so Init succeeds without opening the port.
        /// </summary>
        public static bool Init(Uart uart)
        {
            return true;
        }

        /// <summary>
        /// Writes the two commands 50 ms apart and reads no reply. true therefore means only that
        /// both sends finished without an exception, not that zeroing is complete.
        /// </summary>
        public static bool StartZero(Uart uart)
        {
            bool ret = false;

            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {

                string[] cmdList = new string[2];
               

                cmdList[0] = "Caldisable=NO\r\n";
                cmdList[1] = "Autozero\r\n";
 

                for (int i = 0; i < cmdList.Count(); i++)
                {
                    uart.Send(cmdList[i]);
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
        /// Loads the leak-test parameters and then starts the test, pausing 500 ms after each
        /// command, about 2.5 s in all. Values are formatted with the invariant culture, so the
        /// separator is always a dot. For example, fLeakDelay 5 gives "Leak_Pre_Dwell 5.0" and
        /// fLeakDiff 0.01 gives "Leak_Delta_Limit 0.010".
        /// </summary>
        public static bool StartLeakTest(Uart uart, float fLeakVal, float fLeakDiff,float fLeakDelay, float fLeakTime)
        {
            bool ret = false;

            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {

                string[] cmdList = new string[5];
                cmdList[0] = "Leak_Pre_Dwell " + fLeakDelay.ToString("F1", CultureInfo.InvariantCulture) + "\r\n"; ;
                cmdList[1] = "Leak_Dwell " + fLeakTime.ToString("F1", CultureInfo.InvariantCulture) + "\r\n";
                cmdList[2] = "Leak_Delta_Limit " + fLeakDiff.ToString("F3", CultureInfo.InvariantCulture) + "\r\n";
                cmdList[3] = "Leak_Setpt " + fLeakVal.ToString("F3", CultureInfo.InvariantCulture) + "\r\n";
                // The start command goes last, so the test runs with the parameters written just
                // before it.
                cmdList[4] = "Leak_Start\r\n";
                for (int i = 0; i < cmdList.Count(); i++)
                {
                    uart.Send(cmdList[i]);
                    Common.COM_Sleep(500);
                }

                ret = true;
            }
            catch
            { }

            uart.Close();

            return ret;
        }

        /// <summary>
        /// Queries pass or fail once with a 500 ms read timeout and does not wait for a test to
        /// finish. It returns true once a reply of more than 2 bytes arrives, whatever that reply
        /// says.
        /// </summary>
        public static bool GetLeakTestResult(Uart uart, out bool result)
        {
            bool ret = false;
            int recvLen = 0;
            result = false;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Leak_Pass?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 2)
                {
                     // Only the received bytes are decoded and trailing NULs are trimmed. The
                     // match is a substring test, so any YES anywhere in the reply counts.
                     string strRx = Encoding.Default.GetString(mRespBuf, 0, recvLen).Trim('\0');
                     if (strRx.Contains("YES"))
                    {
                        result = true;
                    }

                    ret = true;
                }


            }
            catch
            { }

            uart.Close();

            return ret;
        }

        /// <summary>
        /// Sends the mode change, waits 100 ms, then asks for the mode and confirms it from the
        /// reply rather than relying on the write.
        /// </summary>
        public static bool SetVentMode(Uart uart)
        {
            bool ret = false;
            int recvLen = 0;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Mode VENT\r\n");
                Common.COM_Sleep(100);
                uart.Send("Mode?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                // The reply must exceed 4 bytes before it is checked. Decoding starts at byte 1,
                // so the first received byte is dropped. For example, a 7-byte reply yields a
                // 6-character string, which must contain VENT.
                if (recvLen > 4)
                {
                    string resp = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    Log.Write("Set Vent Resp:" + resp, MsgType.Information);
                    if (resp.Contains("VENT"))
                    {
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
        /// Turns autorange on and waits 300 ms before requesting control mode. It then confirms
        /// from the Mode? reply in the same way as SetVentMode.
        /// </summary>
        public static bool SetControlMode(Uart uart)
        {
            bool ret = false;
            int recvLen = 0;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Autorange ON\r\n");
                Common.COM_Sleep(300);
                uart.Send("Mode CONTROL\r\n");
                Common.COM_Sleep(100);
                uart.Send("Mode?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 4)
                {
                    string resp = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    Log.Write("Set Control Resp:" + resp, MsgType.Information);
                    if (resp.Contains("CONTROL"))
                    {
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
        /// Uses the same write, wait and query pattern as SetVentMode, and succeeds only if the
        /// reply contains MEASURE.
        /// </summary>
        public static bool SetMeasureMode(Uart uart)
        {
            bool ret = false;
            int recvLen = 0;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Mode MEASURE\r\n");
                Common.COM_Sleep(100);
                uart.Send("Mode?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 4)
                {
                    string resp = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    Log.Write("Set Measure Resp:" + resp, MsgType.Information);
                    if (resp.Contains("MEASURE"))
                    {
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
        /// Puts the device in control mode, writes the setpoint and reads it back with Setpt?. It
        /// succeeds only if the echoed value is within PubData.Check.pressDeviation of the request.
        /// Three 300 ms pauses come before the read, so a call takes about a second.
        /// </summary>
        public static bool SetPressure(Uart uart, float pressure)
        {
            bool ret = false;
            int recvLen = 0;
            float pressureRead = 0.0f;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                // F5 sends five decimals, so 12.3 goes out as "12.30000", always with a dot.
                string strSetPress = pressure.ToString("F5", CultureInfo.InvariantCulture);
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Autorange ON\r\n");
                Common.COM_Sleep(300);
                uart.Send("Mode CONTROL\r\n");
                Common.COM_Sleep(300);
                uart.Send("Setpt " + strSetPress + "\r\n");
                Common.COM_Sleep(300);
                uart.Send("Setpt?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                // The reply must exceed 6 bytes and contain CR LF. Splitting on CR keeps the text
                // before it, so a decoded "12.30000\r\n" splits into "12.30000" and "\n".
                if (recvLen > 6)
                {
                    string recvData = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    if (recvData.Contains("\r\n"))
                    {
                        string[] singleData = recvData.Split('\r');

                        if (singleData.Count() > 1)
                        {
                            // A failed parse leaves pressureRead at 0, so the tolerance test then
                            // compares the request against 0.
                            float.TryParse(singleData[0], NumberStyles.Float, CultureInfo.InvariantCulture, out pressureRead);
                            // A tolerance of 0 is replaced by 0.02 and written back to the shared
                            // setting, so it stays 0.02 for later calls. With 0.02, a request of
                            // 12.3 read back as 12.31 passes (difference 0.01), while 12.35 fails.
                            if (PubData.Check.pressDeviation == 0)
                            {
                                PubData.Check.pressDeviation = 0.02f;
                            }
                            if (Math.Abs(pressure - pressureRead) <= PubData.Check.pressDeviation)
                            {
                                ret = true;
                            }
                        }
                    }
                }
            }
            catch
            { }

            uart.Close();

            return ret;


        }

        /// <summary>
        /// Sends the bare ? query with a 500 ms read timeout and parses the first CR-terminated
        /// field of the reply as the pressure.
        /// </summary>
        public static bool GetPressure(Uart uart, out float pressure)
        {
            bool ret = false;
            int recvLen = 0;
            pressure = 0.0f;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 6)
                {                  
                    string recvData = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    // Each raw reply is logged with a millisecond timestamp before parsing, so
                    // reads that fail to parse still leave a trace.
                    string strlog = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: CPC=" + recvData + "\r\n";
                    Log.Write(strlog, MsgType.Information);

                    if (recvData.Contains("\r\n"))
                    {
                        string[] singleData = recvData.Split('\r');

                        if (singleData.Count() > 1)
                        {
                            // A reply that has a CR but no parsable number returns false, with
                            // pressure left at 0.
                            ret = float.TryParse(singleData[0], NumberStyles.Float, CultureInfo.InvariantCulture, out pressure);
                        }
                    }
                }
            }
            catch
            { }

            uart.Close();

            return ret;
        }
    }

    /// <summary>
    /// Empty subclass that inherits the static members of PresGen_CPC. The dispatcher calls
    /// PresGen_CPC directly for this type.
    /// </summary>
    public class PresGen_CPC4000 : PresGen_CPC
    {


    }

    /// <summary>
    /// Empty like PresGen_CPC4000, and the dispatcher also routes this type to PresGen_CPC.
    /// </summary>
    public class PresGen_CPC6000 : PresGen_CPC
    {


    }

    /// <summary>
    /// Adds CPC6050 steps on top of PresGen_CPC: its Init and SetVentMode hide the base ones with
    /// new, and it adds channel commands. These are static and hidden, not overridden, so the
    /// version that runs depends only on the class named in the call.
    /// </summary>
    public class PresGen_CPC6050 : PresGen_CPC
    {
        /// <summary>
        /// Channel name last read by GetChannel. It is cleared at the start of each GetChannel call
        /// and stays empty when that call fails.
        /// </summary>
        private static string mCurChName = "";
        /// <summary>
        /// Separate reply buffer that hides the base field, so methods of this class never share a
        /// buffer with PresGen_CPC methods.
        /// </summary>
        private static byte[] mRespBuf = new byte[50];
        
        /// <summary>
        /// Turns autorange on with a 200 ms read timeout and discards any reply. The result depends
        /// only on whether the exchange threw.
        /// </summary>
        public new static bool Init(Uart uart)
        {
            bool ret = false;
                     
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 200;

                uart.Send("Autorange ON\r\n");
                uart.Receive(mRespBuf, mRespBuf.Length);

                ret = true;
            }
            catch
            { }

            uart.Close();

            return ret;
        }

        /// <summary>
        /// Same sequence as the base SetVentMode, but with a 200 ms read timeout and this class's
        /// buffer.
        /// </summary>
        public new static  bool SetVentMode(Uart uart)
        {
            bool ret = false;
            int recvLen = 0;

            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 200;
                uart.Send("Mode VENT\r\n");
                Common.COM_Sleep(100);
                uart.Send("Mode?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);

                if (recvLen > 4)
                {
                    string resp = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    Log.Write("Set Vent Resp:" + resp, MsgType.Information);
                    if (resp.Contains("VENT"))
                    {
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
        /// Asks for the active channel and stores the text before the first CR in mCurChName. It
        /// returns true only when the reply contains CR LF.
        /// </summary>
        public static bool GetChannel(Uart uart, string chName)
        {
            bool ret = false;
            int recvLen = 0;
            mCurChName = "";

            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 200;
                uart.Send("Chan?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                // With recvLen 0 the count here is -1, so GetString throws and the catch returns
                // false. With recvLen 1 the string is empty and the CR LF test below fails.
                string recvData = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                if (recvData.Contains("\r\n"))
                {
                    string[] singleData = recvData.Split('\r');

                    if (singleData.Count() > 1)
                    {
                        mCurChName = singleData[0];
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
        /// Sends the channel name as given after "Chan " and reads one reply without checking it.
        /// true means only that the exchange did not throw.
        /// </summary>
        public static bool SetChannel(Uart uart, string chName)
        {
            bool ret = false;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 200;
                uart.Send("Chan " + chName + "\r\n");
                uart.Receive(mRespBuf, mRespBuf.Length);

                ret = true;
            }
            catch
            { }

            uart.Close();

            return ret;
        }



        /// <summary>
        /// Chooses channel A or B from the requested pressure and the configured range limits,
        /// leaves the other channel in measure mode, and selects the chosen one. When auto-channel
        /// is disabled it returns true with no I/O.
        /// </summary>
        public static bool AutoChannel(Uart uart, float pressure)
        {
            bool ret = false;
            int viewType = -1; //0:a 1:b
            

            if (PubData.Check.autoChEn == false)
            {
                return true;
            }

            // The read timeout is set on the underlying SerialPort before Open. No reply is read
            // anywhere in this method.
            uart.mSerialPort.ReadTimeout = 200;

            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                // If B's range lies inside A's, B is chosen whenever the pressure falls within it;
                // otherwise A is chosen when the pressure lies in A. With A 0 to 1000 and B 0 to
                // 100, 50 selects B and 500 selects A. With A 0 to 100 and B 0 to 1000, 50 selects
                // A and 500 selects B.
                if (PubData.Check.chBLRV >= PubData.Check.chALRV && PubData.Check.chBURV <= PubData.Check.chAURV)
                {
                    if (pressure >= PubData.Check.chBLRV && pressure <= PubData.Check.chBURV)
                    {
                        viewType = 1;
                    }
                    else 
                    {
                        viewType = 0;
                    }
                } else
                {
                    if (pressure >= PubData.Check.chALRV && pressure <= PubData.Check.chAURV)
                    {
                        viewType = 0;
                    }
                    else
                    {
                        viewType = 1;
                    }
                }
                

                // For A, channel B is selected first and set to measure, then A is selected last
                // so it remains the active channel. Each step waits 200 ms, about 0.6 s in all.
                if (viewType == 0)
                {
                    uart.Send("Chan B\r\n");
                    Common.COM_Sleep(200);
                    uart.Send("Mode MEASURE\r\n");
                    Common.COM_Sleep(200);
                    uart.Send("Chan A\r\n");
                    Common.COM_Sleep(200);
                }
                else if (viewType == 1)
                {
                    // Mirror of the A case: A is put into measure mode before B is selected.
                    uart.Send("Chan A\r\n");
                    Common.COM_Sleep(200);
                    uart.Send("Mode MEASURE\r\n");
                    Common.COM_Sleep(200);
                    uart.Send("Chan B\r\n");
                    Common.COM_Sleep(200);

                }

                ret = true;
            }
            catch
            { }

            uart.Close();


            return ret;
        }

    }

    /// <summary>
    /// Uses the same command strings, pauses and reply checks as PresGen_CPC, but as a separate
    /// class with its own buffer. It has no leak-test or channel methods, so the dispatcher returns
    /// false for those operations on this type.
    /// </summary>
    public class PresGen_BeamexPOC8
    {
        /// <summary>
        /// Reply buffer private to this class. Calls for this model are serialised only through the
        /// dispatcher's semaphore.
        /// </summary>
        private static byte[] mRespBuf = new byte[50];

        /// <summary>
        /// No start-up exchange is needed, so Init succeeds without opening the port.
        /// </summary>
        public static bool Init(Uart uart)
        {           
            return true;    
        }

        /// <summary>
        /// Writes the same two zeroing commands as the CPC version, 50 ms apart, with no reply
        /// read.
        /// </summary>
        public static bool StartZero(Uart uart)
        {
            bool ret = false;

            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {

                string[] cmdList = new string[2];


                cmdList[0] = "Caldisable=NO\r\n";
                cmdList[1] = "Autozero\r\n";


                for (int i = 0; i < cmdList.Count(); i++)
                {
                    uart.Send(cmdList[i]);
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
        /// Confirms vent mode by reading back Mode? and requiring VENT in a reply longer than 4
        /// bytes, after dropping the first byte.
        /// </summary>
        public static bool SetVentMode(Uart uart)
        {
            bool ret = false;
            int recvLen = 0;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Mode VENT\r\n");
                Common.COM_Sleep(100);
                uart.Send("Mode?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 4)
                {
                    string resp = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    Log.Write("Set Vent Resp:" + resp, MsgType.Information);
                    if (resp.Contains("VENT"))
                    {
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
        /// Turns autorange on, waits 300 ms, requests control mode, then checks the Mode? reply for
        /// CONTROL.
        /// </summary>
        public static bool SetControlMode(Uart uart)
        {
            bool ret = false;
            int recvLen = 0;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Autorange ON\r\n");
                Common.COM_Sleep(300);
                uart.Send("Mode CONTROL\r\n");
                Common.COM_Sleep(100);
                uart.Send("Mode?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 4)
                {
                    string resp = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    Log.Write("Set Control Resp:" + resp, MsgType.Information);
                    if (resp.Contains("CONTROL"))
                    {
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
        /// Succeeds only when the Mode? reply, minus its first byte, contains MEASURE.
        /// </summary>
        public static bool SetMeasureMode(Uart uart)
        {
            bool ret = false;
            int recvLen = 0;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Mode MEASURE\r\n");
                Common.COM_Sleep(100);
                uart.Send("Mode?\r\n");

                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 4)
                {
                    string resp = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    Log.Write("Set Measure Resp:" + resp, MsgType.Information);
                    if (resp.Contains("MEASURE"))
                    {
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
        /// Writes the setpoint and reads it back. It shares the tolerance in
        /// PubData.Check.pressDeviation with the CPC version, including the reset of 0 to 0.02.
        /// </summary>
        public static bool SetPressure(Uart uart, float pressure)
        {
            bool ret = false;
            int recvLen = 0;
            float pressureRead = 0.0f;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                string strSetPress = pressure.ToString("F5", CultureInfo.InvariantCulture);
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("Autorange ON\r\n");
                Common.COM_Sleep(300);
                uart.Send("Mode CONTROL\r\n");
                Common.COM_Sleep(300);
                uart.Send("Setpt " + strSetPress + "\r\n");
                Common.COM_Sleep(300);
                uart.Send("Setpt?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 6)
                {
                    string recvData = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    if (recvData.Contains("\r\n"))
                    {
                        string[] singleData = recvData.Split('\r');

                        if (singleData.Count() > 1)
                        {
                            float.TryParse(singleData[0], NumberStyles.Float, CultureInfo.InvariantCulture, out pressureRead);
                            if (PubData.Check.pressDeviation == 0)
                            {
                                PubData.Check.pressDeviation = 0.02f;
                            }
                            if (Math.Abs(pressure - pressureRead) <= PubData.Check.pressDeviation)
                            {
                                ret = true;
                            }
                        }
                    }
                }
            }
            catch
            { }

            uart.Close();

            return ret;


        }

        /// <summary>
        /// Logs the raw reply to ? with a timestamp, then parses the text before the first CR as
        /// the pressure, which stays 0 on any failure.
        /// </summary>
        public static bool GetPressure(Uart uart, out float pressure)
        {
            bool ret = false;
            int recvLen = 0;
            pressure = 0.0f;
            if (uart.Open() == false)
            {
                return ret;
            }

            try
            {
                uart.mSerialPort.ReadTimeout = 500;
                uart.Send("?\r\n");
                recvLen = uart.Receive(mRespBuf, mRespBuf.Length);
                if (recvLen > 6)
                {
                    string recvData = Encoding.Default.GetString(mRespBuf, 1, recvLen - 1).Trim('\0');
                    string strlog = "[" + DateTime.Now.ToString("MM/dd HH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "]: CPC=" + recvData + "\r\n";
                    Log.Write(strlog, MsgType.Information);

                    if (recvData.Contains("\r\n"))
                    {
                        string[] singleData = recvData.Split('\r');

                        if (singleData.Count() > 1)
                        {
                            ret = float.TryParse(singleData[0], NumberStyles.Float, CultureInfo.InvariantCulture, out pressure);
                        }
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
