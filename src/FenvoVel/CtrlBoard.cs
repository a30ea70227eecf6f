/*
 * Sends relay-box commands over Modbus RTU, dispatching each call by an integer box type to one of
 * two handler classes that share the same coil map and logic. The outer methods report success
 * without touching hardware when the control-board debug flag is set or the type is CTRL_BOX_NONE.
 * The valve call is also bypassed when valves are disabled. Each handler keeps a static Modbus
 * master that its InitConfig builds on uart.mSerialPort, so InitConfig must run before that
 * handler's other calls. Those calls open the Uart, write one block of coils, log and swallow any
 * exception, and close the Uart again.
 */
using System;

namespace FenvoVel
{
    /*
    控制板
    */
    public class CtrlBoard
    {
        /// <summary>
        /// Values for the type parameter of the CtrlBoard methods. Any other value matches no case,
        /// so InitConfig, SwitchDevChannel and SwitchValveMode return false for it unless a bypass
        /// condition applies.
        /// </summary>
        public const int CTRL_BOX_NONE = 0;
        public const int CTRL_BOX_CC08C = 1;
        public const int CTRL_BOX_CC09C = 2;

        /*
         * 返回值: true  成功
         *         false 失败
         */
        public static bool InitConfig(Uart uart, int type)
        {
            bool res = false;

            // With the control-board debug flag set or no box fitted, no Modbus master is created
            // and success is reported, so using a real type later needs another InitConfig call.
            if (PubData.DebugEn.bCtrlBoard || type == CTRL_BOX_NONE)
            {
                return true;
            }

            // Dispatches to the handler for the box type; res stays false for an unrecognized
            // type.
            switch (type)
            {
                case CTRL_BOX_CC08C:
                    res = CtrlBox_CC08C.InitConfig(uart);
                    break;

                case CTRL_BOX_CC09C:
                    res = CtrlBox_CC09C.InitConfig(uart);
                    break;
            }

            return res;
        }

        /*
         * 参数:
         *    channelNo   通道号
         *
         * 返回值: true  成功
         *         false 失败
         */
        public static bool SwitchDevChannel(Uart uart, int type, int channelNo, int channelNum = SW_CMD_TYPE.SW_CH)
        {
            bool res = false;

            if (PubData.DebugEn.bCtrlBoard || type == CTRL_BOX_NONE)
            {
                // The bypass path still waits 100 ms before reporting success, though nothing is
                // sent on the serial line.
                Common.COM_Sleep(100);
                return true;
            }

            switch (type)
            {
                case CTRL_BOX_CC08C:
                    // channelNum is passed through unchanged and sets how many coils the handler
                    // writes.
                    res = CtrlBox_CC08C.SwitchDevChannel(uart, channelNo, channelNum);
                    break;

                case CTRL_BOX_CC09C:
                    res = CtrlBox_CC09C.SwitchDevChannel(uart, channelNo, channelNum);
                    break;
            }

            return res;
        }

        /*
         * 参数:
         *    presMode   压力设备输出状态
         *
         * 返回值: true  成功
         *         false 失败
         */
        public static bool SwitchValveMode(Uart uart, int type, int presMode)
        {
            bool res = false;

            // Valve commands are also bypassed when PubData.bValveEn is false, while channel
            // switching in that case still reaches the box.
            if (PubData.DebugEn.bCtrlBoard || type == CTRL_BOX_NONE || !PubData.bValveEn)
            {
                Common.COM_Sleep(100);
                return true;
            }

            switch (type)
            {
                case CTRL_BOX_CC08C:
                    res = CtrlBox_CC08C.SwitchValveMode(uart, presMode);
                    break;

                case CTRL_BOX_CC09C:
                    res = CtrlBox_CC09C.SwitchValveMode(uart, presMode);
                    break;
            }

            return res;
        }

        /*
        * 参数:
        *    type       设备类型
        *    bRed       是否点燃红色警报灯
        *    bYellow    是否点燃黄色警报灯
        *    bGreen     是否点燃绿色警报灯
        *    bBeeper    是否工作蜂鸣器
        *
        * 返回值: true  成功
        *         false 失败
    */
        public static bool SetAlarmLedStatus(Uart uart, int type, bool bRed, bool bYellow, bool bGreen, bool bBeeper)
        {
            bool res = true;
            return res;
        }

        /// <summary>
        /// Drives the CC08C box. Each operation is one Modbus WriteMultipleCoils call between
        /// opening and closing the Uart, with exceptions caught, logged and turned into false.
        /// </summary>
        public class CtrlBox_CC08C
        {
            /// <summary>
            /// Shared by all calls of this class and null until InitConfig runs. A write attempted
            /// before then throws inside the try, is logged, and the call returns false.
            /// </summary>
            private static Modbus.Device.IModbusMaster mRtuMster;
            /// <summary>
            /// Base slave address: channel switching adds channelNo / 32 to it, while valve and
            /// alarm writes always use it as is.
            /// </summary>
            private static byte SLAVE_ADDRESS = 0x01;   //设备地址0x1

            /// <summary>
            /// These are used as starting coil addresses. The valve block covers coils 0x20 to 0x23
            /// and the alarm block 0x24 to 0x27, so the two four-coil blocks sit next to each
            /// other.
            /// </summary>
            private static ushort DEVICE_CHANNEL_REG = 0x00;   // 通道切换寄存器
            private static ushort PRESSURE_VALVE_REG = 0x20;  // 压力控制阀门寄存器
            private static ushort ALARM_LED_REG = 0x24;  // 警报指示灯寄存器

            public static bool InitConfig(Uart uart)
            {
                // Each call replaces the shared master with a new one bound to the Uart's
                // SerialPort.
                mRtuMster = Modbus.Device.ModbusSerialMaster.CreateRtu(uart.mSerialPort);
                // No retries: a missing or bad reply makes the single write attempt throw, which
                // the calling method catches.
                mRtuMster.Transport.Retries = 0;
                mRtuMster.Transport.ReadTimeout = 300;//等待发送完之后，延迟300ms才开始等待应答帧

                // Always reports success; communication problems only show up on later writes.
                return true;
            }

            /*
             * 参数:
             *    channelNo  通道号
             *
             * 返回值:
             *         true  成功
             *         false 失败
             */
            public static bool SwitchDevChannel(Uart uart, int channelNo, int channelNum = SW_CMD_TYPE.SW_CH)
            {
                bool res = false;
                bool[] SendBuf;

                // Channels are grouped 32 per slave. channelNo 37 gives reg 1 and bit 5, so coil 5
                // is set on slave 0x02, while channelNo 5 sets coil 5 on slave 0x01.
                int reg = channelNo / 32;
                channelNo = channelNo % 32;

                // An open failure returns false at once, with no log entry, no Close and no relay
                // delay.
                if (!uart.Open())
                {
                    return res;
                }

                try
                {
                    // Exactly one coil among channelNum coils starting at DEVICE_CHANNEL_REG is
                    // set, so selecting a channel also clears every other channel on that slave.
                    // When channelNum is not greater than channelNo % 32, every written coil is
                    // false.
                    SendBuf = new bool[channelNum];

                    for (int i = 0; i < channelNum; i++)
                    {
                        if (i == channelNo)
                        {
                            SendBuf[i] = true;
                        }
                        else
                        {
                            SendBuf[i] = false;
                        }
                    }

                    mRtuMster.WriteMultipleCoils((byte)(SLAVE_ADDRESS + reg), DEVICE_CHANNEL_REG, SendBuf);//HART----0 地址0x01, 电压电流----1 地址0x02

                    res = true;
                }
                catch (Exception ex)
                {
                    // The exception is only logged; the caller sees false.
                    Log.Write("switch ch fail: " + ex.Message, MsgType.Information);
                }

                // Reached whether the write succeeded or threw.
                uart.Close();

                // This delay is spent after a failed write as well.
                Common.COM_Sleep(500);//等待继电器切换

                return res;
            }

            /*
             * 参数:
             *    presMode   压力设备输出状态
             *
             * 返回值:
             *         true  成功
             *         false 失败
             */
            public static bool SwitchValveMode(Uart uart, int presMode)
            {
                bool res = false;

                if (!uart.Open())
                {
                    return res;
                }

                try
                {
                    // Each case keeps coils 0 and 1 opposite and coils 2 and 3 opposite. For
                    // example, presMode 2 writes true, false, false, true to coils 0x20 to 0x23.
                    bool[] SendBuf = new bool[4];

                    if (presMode == 1)
                    {
                        // 加压
                        SendBuf[0] = false;
                        SendBuf[1] = true;
                        SendBuf[2] = false;
                        SendBuf[3] = true;
                    }
                    else if (presMode == -1)
                    {
                        // 减压
                        SendBuf[0] = true;
                        SendBuf[1] = false;
                        SendBuf[2] = true;
                        SendBuf[3] = false;
                    }
                    else if (presMode == 2)
                    {
                        // 泄压
                        SendBuf[0] = true;
                        SendBuf[1] = false;
                        SendBuf[2] = false;
                        SendBuf[3] = true;
                    }
                    else
                    {
                        // Any presMode other than 1, -1 or 2, including 0, writes this pattern.
                        SendBuf[0] = false;
                        SendBuf[1] = true;
                        SendBuf[2] = true;
                        SendBuf[3] = false;
                    }

                    // Always sent to the base slave; unlike channel switching, no relay delay
                    // follows.
                    mRtuMster.WriteMultipleCoils(SLAVE_ADDRESS, PRESSURE_VALVE_REG, SendBuf);

                    res = true;
                }
                catch (Exception ex)
                {
                    Log.Write("switch vavel fail: " + ex.Message, MsgType.Information);
                }

                uart.Close();

                return res;
            }

            /*
            * 参数:
            *    bRed       是否点燃红色警报灯
            *    bYellow    是否点燃黄色警报灯
            *    bGreen     是否点燃绿色警报灯
            *    bBeeper    是否工作蜂鸣器
            *
            * 返回值: true  成功
            *         false 失败
	        */
            public static bool SetAlarmLedStatus(Uart uart, bool bRed, bool bYellow, bool bGreen, bool bBeeper)
            {
                bool res = false;
                // Coils 0x24 to 0x27 take red, yellow, green and beeper in that order.
                bool[] SendBuf = new bool[4];

                if (!uart.Open())
                    return res;

                try
                {
                    SendBuf[0] = bRed;
                    SendBuf[1] = bYellow;
                    SendBuf[2] = bGreen;
                    SendBuf[3] = bBeeper;
                    mRtuMster.WriteMultipleCoils(SLAVE_ADDRESS, ALARM_LED_REG, SendBuf);

                    res = true;
                }
                catch (Exception ex)
                {
                    Log.Write("set led fail: " + ex.Message, MsgType.Information);
                }

                uart.Close();

                return res;
            }
        }


        /// <summary>
        /// Same slave address, coil map and logic as CtrlBox_CC08C but with its own static master,
        /// so each box type needs its own InitConfig call.
        /// </summary>
        public class CtrlBox_CC09C
        {
            private static Modbus.Device.IModbusMaster mRtuMster;
            private static byte SLAVE_ADDRESS = 0x01;   //设备地址0x1

            private static ushort DEVICE_CHANNEL_REG = 0x00;   // 通道切换寄存器
            private static ushort PRESSURE_VALVE_REG = 0x20;  // 压力控制阀门寄存器
            private static ushort ALARM_LED_REG = 0x24;  // 警报指示灯寄存器

            public static bool InitConfig(Uart uart)
            {
                // Replaces this class's master only; the CC08C master is untouched.
                mRtuMster = Modbus.Device.ModbusSerialMaster.CreateRtu(uart.mSerialPort);
                mRtuMster.Transport.Retries = 0;
                mRtuMster.Transport.ReadTimeout = 300;//等待发送完之后，延迟300ms才开始等待应答帧

                return true;
            }

            /*
             * 参数:
             *    channelNo  通道号
             *
             * 返回值:
             *         true  成功
             *         false 失败
             */
            public static bool SwitchDevChannel(Uart uart, int channelNo, int channelNum = SW_CMD_TYPE.SW_CH)
            {
                bool res = false;
                bool[] SendBuf;

                // Same grouping as the CC08C handler: channelNo 40 selects coil 8 on slave 0x02.
                int reg = channelNo / 32;
                channelNo = channelNo % 32;

                if (!uart.Open())
                {
                    return res;
                }

                try
                {
                    SendBuf = new bool[channelNum];

                    for (int i = 0; i < channelNum; i++)
                    {
                        if (i == channelNo)
                        {
                            SendBuf[i] = true;
                        }
                        else
                        {
                            SendBuf[i] = false;
                        }
                    }

                    mRtuMster.WriteMultipleCoils((byte)(SLAVE_ADDRESS + reg), DEVICE_CHANNEL_REG, SendBuf);

                    res = true;
                }
                catch (Exception ex)
                {
                    Log.Write("switch ch fail: " + ex.Message, MsgType.Information);
                }

                uart.Close();

                Common.COM_Sleep(500);//等待继电器切换

                return res;
            }

            /*
             * 参数:
             *    presMode   压力设备输出状态
             *
             * 返回值:
             *         true  成功
             *         false 失败
             */
            public static bool SwitchValveMode(Uart uart, int presMode)
            {
                bool res = false;

                    if (!uart.Open())
                    {
                        return res;
                    }

                try
                    {
                        bool[] SendBuf = new bool[4];

                        if (presMode == 1)
                        {
                            // 加压
                            SendBuf[0] = false;
                            SendBuf[1] = true;
                            SendBuf[2] = false;
                            SendBuf[3] = true;
                        }
                        else if (presMode == -1)
                        {
                            // 减压
                            SendBuf[0] = true;
                            SendBuf[1] = false;
                            SendBuf[2] = true;
                            SendBuf[3] = false;
                        }
                        else if (presMode == 2)
                        {
                            // 泄压
                            SendBuf[0] = true;
                            SendBuf[1] = false;
                            SendBuf[2] = false;
                            SendBuf[3] = true;
                        }
                        else
                        {
                            SendBuf[0] = false;
                            SendBuf[1] = true;
                            SendBuf[2] = true;
                            SendBuf[3] = false;
                        }

                        // Same four-coil patterns as the CC08C handler, written to the base slave.
                        mRtuMster.WriteMultipleCoils(SLAVE_ADDRESS, PRESSURE_VALVE_REG, SendBuf);

                        res = true;
                    }
                    catch (Exception ex)
                    {
                        Log.Write("switch vavel fail: " + ex.Message, MsgType.Information);
                    }

                    uart.Close();
         
                return res;
            }

            /*
            * 参数:
            *    bRed       是否点燃红色警报灯
            *    bYellow    是否点燃黄色警报灯
            *    bGreen     是否点燃绿色警报灯
            *    bBeeper    是否工作蜂鸣器
            *
            * 返回值: true  成功
            *         false 失败
	        */
            public static bool SetAlarmLedStatus(Uart uart, bool bRed, bool bYellow, bool bGreen, bool bBeeper)
            {
                bool res = false;
                bool[] SendBuf = new bool[4];

                if (!uart.Open())
                    return res;

                try
                {
                    SendBuf[0] = bRed;
                    SendBuf[1] = bYellow;
                    SendBuf[2] = bGreen;
                    SendBuf[3] = bBeeper;
                    // Red, yellow, green and beeper map to coils 0x24 to 0x27.
                    mRtuMster.WriteMultipleCoils(SLAVE_ADDRESS, ALARM_LED_REG, SendBuf);

                    res = true;
                }
                catch (Exception ex)
                {
                    Log.Write("set led fail: " + ex.Message, MsgType.Information);
                }

                uart.Close();

                return res;
            }
        }
    }
}
