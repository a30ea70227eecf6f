// Stand-in for the NModbus library (Modbus.Device / Modbus.IO), which no package registry serves
// here: a Modbus RTU master over a System.IO.Ports.SerialPort with the members the program calls.
using System;
using System.IO;
using System.IO.Ports;

namespace Modbus.IO
{
    public class ModbusTransport
    {
        public int Retries { get; set; } = 3;
        /// <summary>
        /// The timeout is kept on the transport and copied onto the port before each request,
        /// overriding whatever ReadTimeout the port was given, whereas in NModbus this property
        /// reads and writes the port's own ReadTimeout directly.
        /// </summary>
        public int ReadTimeout { get; set; } = 1000;
    }
}

namespace Modbus.Device
{
    using Modbus.IO;

    public interface IModbusMaster
    {
        ModbusTransport Transport { get; }
        bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value);
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
        void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data);
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
    }

    /// <summary>
    /// RTU framing with CRC-16 (polynomial 0xA001, low byte first). The port is used as it is at
    /// call time: the caller opens and closes it around each call. A bad, exception or missing
    /// reply throws once the retries are spent.
    /// </summary>
    public class ModbusSerialMaster : IModbusMaster
    {
        private readonly SerialPort mPort;

        public ModbusTransport Transport { get; } = new ModbusTransport();

        private ModbusSerialMaster(SerialPort port)
        {
            mPort = port;
        }

        public static ModbusSerialMaster CreateRtu(SerialPort serialPort)
        {
            return new ModbusSerialMaster(serialPort);
        }

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] resp = Exchange(slaveAddress, 1, Words(startAddress, numberOfPoints), 3 + (numberOfPoints + 7) / 8);
            bool[] coils = new bool[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                coils[i] = (resp[3 + i / 8] & (1 << (i % 8))) != 0;
            }
            return coils;
        }

        /// <summary>
        /// numberOfPoints is not checked in this stub, so zero or a count above the protocol limit
        /// is sent as given, while NModbus rejects such counts with an ArgumentException before
        /// anything is sent.
        /// </summary>
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] resp = Exchange(slaveAddress, 3, Words(startAddress, numberOfPoints), 3 + numberOfPoints * 2);
            ushort[] regs = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
            {
                regs[i] = (ushort)((resp[3 + i * 2] << 8) | resp[4 + i * 2]);
            }
            return regs;
        }

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
        {
            Exchange(slaveAddress, 5, Words(coilAddress, (ushort)(value ? 0xFF00 : 0)), 6);
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Exchange(slaveAddress, 6, Words(registerAddress, value), 6);
        }

        public void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data)
        {
            int n = (data.Length + 7) / 8;
            byte[] pdu = new byte[5 + n];
            Array.Copy(Words(startAddress, (ushort)data.Length), pdu, 4);
            pdu[4] = (byte)n;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i])
                {
                    pdu[5 + i / 8] |= (byte)(1 << (i % 8));
                }
            }
            Exchange(slaveAddress, 15, pdu, 6);
        }

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            byte[] pdu = new byte[5 + data.Length * 2];
            Array.Copy(Words(startAddress, (ushort)data.Length), pdu, 4);
            pdu[4] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                pdu[5 + i * 2] = (byte)(data[i] >> 8);
                pdu[6 + i * 2] = (byte)data[i];
            }
            Exchange(slaveAddress, 16, pdu, 6);
        }

        private static byte[] Words(ushort a, ushort b)
        {
            return new byte[] { (byte)(a >> 8), (byte)a, (byte)(b >> 8), (byte)b };
        }

        public static ushort Crc16(byte[] buf, int len)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= buf[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// Sends one request and returns the reply without its CRC; respLen is the expected reply
        /// length without the CRC (address, function and data).
        /// </summary>
        private byte[] Exchange(byte slave, byte function, byte[] data, int respLen)
        {
            byte[] req = new byte[data.Length + 4];
            req[0] = slave;
            req[1] = function;
            Array.Copy(data, 0, req, 2, data.Length);
            ushort crc = Crc16(req, req.Length - 2);
            req[req.Length - 2] = (byte)crc;
            req[req.Length - 1] = (byte)(crc >> 8);

            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    mPort.ReadTimeout = Transport.ReadTimeout;
                    mPort.DiscardInBuffer();
                    mPort.Write(req, 0, req.Length);
                    byte[] resp = new byte[respLen + 2];
                    int got = 0;
                    while (got < resp.Length)
                    {
                        got += mPort.Read(resp, got, resp.Length - got);
                        // An exception reply is 5 bytes: address, function | 0x80, code, CRC.
                        if (got >= 5 && (resp[1] & 0x80) != 0)
                        {
                            // This stub throws an IOException for an exception reply, and the
                            // catch below retries it like any other failure until Retries is
                            // spent, whereas NModbus reports an exception reply as a
                            // SlaveException.
                            throw new IOException("Modbus exception code " + resp[2] + " from slave " + slave);
                        }
                    }
                    ushort rc = Crc16(resp, respLen);
                    if (resp[0] != slave || resp[1] != function || resp[respLen] != (byte)rc || resp[respLen + 1] != (byte)(rc >> 8))
                    {
                        throw new IOException("Bad Modbus reply from slave " + slave);
                    }
                    return resp;
                }
                catch (Exception) when (attempt < Transport.Retries)
                {
                }
            }
        }
    }
}
