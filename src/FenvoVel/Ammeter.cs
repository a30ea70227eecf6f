/*
 * Dispatches ammeter setup, teardown and current reads to one driver class per meter type, chosen
 * by the integer type codes at the bottom of the class. Each public method first checks the debug
 * flag and the manual type, and both of these skip the serial port entirely. Otherwise it sets the
 * port to 9600 baud and passes the Uart to the matching driver, which opens and closes the port
 * itself. The VC8265 case raises the rate to 115200 before its driver runs. All three methods use
 * the same switch layout, so a new meter type needs a case in each of them.
 */
namespace FenvoVel
{
    public class Ammeter
    {
        public static bool InitConfig(Uart uart, int type)
        {
            bool res = false;
            // With ammeter debugging enabled or the manual type selected, no device is touched:
            // the call waits 100 ms and reports success.
            if (PubData.DebugEn.bAmmeter || type == AMMETER_MANUAL)
            {
                Common.COM_Sleep(100);
                return true;
            }
            // The rate is set here, before the driver calls Open, so every driver except VC8265
            // runs at 9600 baud.
            uart.mSerialPort.BaudRate = 9600;
            // A type code with no matching case leaves res false, so an unknown meter reports
            // failure.
            switch (type)
            {
                case AMMETER_8808A:
                    res = Ammeter_8808A.Init(uart);
                    break;
                case AMMETER_DM3058:
                    res = Ammeter_DM3058.Init(uart);
                    break;
                case AMMETER_34401A:
                    res = Ammeter_34401A.Init(uart);
                    break;
                case AMMETER_VC8246B:
                    res = Ammeter_8246B.Init(uart);
                    break;
                case AMMETER_34970A:
                    res = Ammeter_34970A.Init(uart);
                    break;
                case AMMETER_VC8155:
                    res = Ammeter_8155.Init(uart);
                    break;
                case AMMETER_VC8265:
                    // Overrides the 9600 set above for this meter only; the same override appears
                    // in the other two switches.
                    uart.mSerialPort.BaudRate = 115200;
                    res = Ammeter_8265.Init(uart);
                    break;
                case AMMETER_VC8165:
                    res = Ammeter_8165.Init(uart);
                    break;
            }
            return res;
        }

        public static bool DeInit(Uart uart, int type)
        {
            // Six of the eight driver DeInit methods return true without opening the port; only
            // 34401A and 34970A send anything.
            bool res = false;
            if (PubData.DebugEn.bAmmeter || type == AMMETER_MANUAL)
            {
                Common.COM_Sleep(100);
                return true;
            }
            uart.mSerialPort.BaudRate = 9600;
            switch (type)
            {
                case AMMETER_8808A:
                    res = Ammeter_8808A.DeInit(uart);
                    break;
                case AMMETER_DM3058:
                    res = Ammeter_DM3058.DeInit(uart);
                    break;
                case AMMETER_34401A:
                    res = Ammeter_34401A.DeInit(uart);
                    break;
                case AMMETER_VC8246B:
                    res = Ammeter_8246B.DeInit(uart);
                    break;
                case AMMETER_34970A:
                    res = Ammeter_34970A.DeInit(uart);
                    break;
                case AMMETER_VC8155:
                    res = Ammeter_8155.DeInit(uart);
                    break;
                case AMMETER_VC8265:
                    uart.mSerialPort.BaudRate = 115200;
                    res = Ammeter_8265.DeInit(uart);
                    break;
                case AMMETER_VC8165:
                    res = Ammeter_8165.DeInit(uart);
                    break;
            }
            return res;
        }

        public static bool ReadCurrent(Uart uart, int type, out float current)
        {
            bool res = false;
            // Starting at 0 means an unmatched type returns false with a reading of 0.
            current = 0;
            if(PubData.DebugEn.bAmmeter || type == AMMETER_MANUAL)
            {
                Common.COM_Sleep(100);
                // In debug or manual mode the reading is the fixed value 4, returned after a 100
                // ms wait.
                current = 4;
                return true;
            }
            uart.mSerialPort.BaudRate = 9600;
            switch (type)
            {
                case AMMETER_8808A:
                    res = Ammeter_8808A.ReadCurrent(uart, out current);
                    break;
                case AMMETER_DM3058:
                    res = Ammeter_DM3058.ReadCurrent(uart, out current);
                    break;
                case AMMETER_34401A:
                    res = Ammeter_34401A.ReadCurrent(uart, out current);
                    break;
                case AMMETER_VC8246B:
                    res = Ammeter_8246B.ReadCurrent(uart, out current);
                    break;
                case AMMETER_34970A:
                    res = Ammeter_34970A.ReadCurrent(uart, out current);
                    break;
                case AMMETER_VC8155:
                    res = Ammeter_8155.ReadCurrent(uart, out current);
                    break;
                case AMMETER_VC8265:
                    uart.mSerialPort.BaudRate = 115200;
                    res = Ammeter_8265.ReadCurrent(uart, out current);
                    break;
                case AMMETER_VC8165:
                    res = Ammeter_8165.ReadCurrent(uart, out current);
                    break;
            }
            return res;
        }

        /// <summary>
        /// These codes are the values accepted as the type argument; 0 bypasses the hardware the
        /// same way the debug flag does.
        /// </summary>
        public const int AMMETER_MANUAL = 0;
        public const int AMMETER_8808A = 1;
        public const int AMMETER_DM3058 = 2;
        public const int AMMETER_34401A = 3;
        public const int AMMETER_VC8246B = 4;
        public const int AMMETER_34970A = 5;
        public const int AMMETER_VC8155 = 6;
        public const int AMMETER_VC8265 = 7;
        public const int AMMETER_VC8165 = 8;
    }
}
