using System;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace FenvoVel
{
    /// <summary>
    /// One serial port of an instrument. The drivers open it before each exchange and close it
    /// after, so the port is free between exchanges.
    /// </summary>
    public class Uart
    {
        public SerialPort mSerialPort;

        /// <summary>
        /// Milliseconds one byte takes on the line: 11 bits (start, 8 data, parity or stop, stop).
        /// </summary>
        public double mByteDelay
        {
            get { return 11000.0 / mSerialPort.BaudRate; }
        }

        public Uart(string portName, int baudRate)
        {
            mSerialPort = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);
            mSerialPort.ReadTimeout = 1000;
            mSerialPort.WriteTimeout = 1000;
        }

        public bool Open()
        {
            try
            {
                if (!mSerialPort.IsOpen)
                {
                    mSerialPort.Open();
                }
                mSerialPort.DiscardInBuffer();
                return true;
            }
            catch (Exception e)
            {
                Log.Write("串口" + mSerialPort.PortName + "打开失败: " + e.Message, MsgType.Information);
                return false;
            }
        }

        public void Close()
        {
            try
            {
                if (mSerialPort.IsOpen)
                {
                    mSerialPort.Close();
                }
            }
            catch (Exception e)
            {
                Log.Write("串口" + mSerialPort.PortName + "关闭失败: " + e.Message, MsgType.Information);
            }
        }

        public void Send(string text)
        {
            byte[] buf = Encoding.ASCII.GetBytes(text);
            Send(buf, buf.Length);
        }

        public void Send(byte[] buf, int len)
        {
            mSerialPort.DiscardInBuffer();
            mSerialPort.Write(buf, 0, len);
        }

        /// <summary>
        /// Clears buf, then waits for a reply and reads it until the line goes quiet. A missing
        /// reply throws TimeoutException, as SerialPort.Read does.
        /// </summary>
        public int Receive(byte[] buf, int len)
        {
            Array.Clear(buf, 0, Math.Min(len, buf.Length));
            int total = mSerialPort.Read(buf, 0, len);
            while (total < len)
            {
                // A gap of 20 byte times, and at least 20 ms, ends the reply.
                Thread.Sleep(Math.Max(20, (int)(20 * mByteDelay)));
                int n = Math.Min(mSerialPort.BytesToRead, len - total);
                if (n <= 0)
                {
                    break;
                }
                total += mSerialPort.Read(buf, total, n);
            }
            return total;
        }

        /// <summary>
        /// Reads what has arrived into buf at offset; count is clamped to the room left, since the
        /// HART reader passes the buffer length. Returns 0 when nothing came before the timeout.
        /// </summary>
        public int Receive(byte[] buf, int offset, int count)
        {
            count = Math.Min(count, buf.Length - offset);
            if (count <= 0)
            {
                return 0;
            }
            try
            {
                return mSerialPort.Read(buf, offset, count);
            }
            catch (TimeoutException)
            {
                return 0;
            }
        }
    }
}
