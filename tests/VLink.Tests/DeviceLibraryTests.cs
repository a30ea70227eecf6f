/*
 * Tests the HART frame building, checksum and parsing helpers and the calibration math helpers,
 * calling them directly with no form or device. Requests are checked byte for byte. Responses are
 * built by a local helper whose checksum comes from the library's own checksum call, and then
 * parsed back, including a corrupt frame and a corrupt frame followed by a good one. The math
 * tests trace the running mean, the piecewise-linear lookup with extrapolation, and the start
 * index for a three-point fit.
 */
using System.Linq;
using FenvoVel;
using Xunit;

namespace VLink.Tests
{
    public class HartFramingTests
    {
        /// <summary>
        /// Builds a response with three 0xFF preamble bytes, the delimiter, a one-byte address, the
        /// command and count n, then the response code, the data and the checksum. The last byte
        /// stays 0. The checksum covers 4+n bytes from the delimiter. With a 2-byte code and 4 data
        /// bytes, n is 6 and the frame is 15 bytes.
        /// </summary>
        private static byte[] Response(byte delimiter, byte address, byte cmd, byte[] respCode, byte[] data)
        {
            int n = respCode.Length + data.Length;
            byte[] f = new byte[9 + n];
            f[0] = 0xFF; f[1] = 0xFF; f[2] = 0xFF;
            f[3] = delimiter; f[4] = address; f[5] = cmd; f[6] = (byte)n;
            respCode.CopyTo(f, 7);
            data.CopyTo(f, 7 + respCode.Length);
            f[f.Length - 2] = Hart.HART_CalcCheckSum(f, 3, f.Length - 5);
            return f;
        }

        [Fact]
        public void ShortAndLongRequestsAreFramedWithChecksumAfterPreamble()
        {
            byte[] buf = new byte[64];
            // Short frame with five preamble bytes: the given address 0x41 appears as 0x01 after
            // delimiter 0x02. The checksum is the XOR of every byte from the delimiter through the
            // data.
            int len = Hart.HART_BuildRequest(buf, 5, (byte)0x41, (byte)HART_CMD.HART_CMD_1, new byte[] { 0xAA }, 1);
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x02, 0x01, 0x01, 0x01, 0xAA, 0x02 ^ 0x01 ^ 0x01 ^ 0x01 ^ 0xAA }, buf.Take(len));

            // Long frame: 2 preamble bytes, then delimiter, 5 address bytes, command, count and
            // checksum make 11 bytes. The delimiter is 0x82, the first address byte 0xFA is
            // written as 0x3A, and the checksum over 8 bytes from index 2 lands at index 10.
            len = Hart.HART_BuildRequest(buf, 2, new byte[] { 0xFA, 1, 2, 3, 4 }, 17, null, 0);
            Assert.Equal(11, len);
            Assert.Equal(0x82, buf[2]);
            Assert.Equal(0x3A, buf[3]);
            Assert.Equal(Hart.HART_CalcCheckSum(buf, 2, 8), buf[10]);
        }

        [Fact]
        public void ResponseIsParsedIntoFrameFields()
        {
            byte[] data = new byte[4];
            Hart.HART_PutFloat(data, 0, 12.5f);
            // The count 6 is 2 response-code bytes plus the 4 bytes holding 12.5f, which must read
            // back exactly.
            byte[] f = Response(0x06, 0x80, 1, new byte[] { 0, 0x40 }, data);
            HartFrame frame = new HartFrame();
            Assert.True(Hart.HART_ParseFrame(frame, f, f.Length));
            Assert.Equal(1, frame.commandNo);
            Assert.Equal(6, frame.byteCount);
            Assert.Equal(0x40, frame.respCode[1]);
            Assert.Equal(12.5f, Hart.HART_PickFloat(frame.data, 0));
        }

        [Fact]
        public void BadChecksumFailsAndALaterGoodFrameIsStillFound()
        {
            byte[] good = Response(0x06, 0x80, 3, new byte[] { 0, 0 }, new byte[] { 1, 2, 3 });
            byte[] bad = (byte[])good.Clone();
            // XOR with 0x55 always changes the checksum byte.
            bad[bad.Length - 2] ^= 0x55;
            Assert.False(Hart.HART_ParseFrame(new HartFrame(), bad, bad.Length));

            // The parser has to get past the bad frame and take every field from the good one
            // behind it.
            byte[] both = bad.Concat(good).ToArray();
            HartFrame frame = new HartFrame();
            Assert.True(Hart.HART_ParseFrame(frame, both, both.Length));
            Assert.Equal(3, frame.data[2]);
        }

        [Fact]
        public void CommandOnAPortThatCannotOpenReportsUartError()
        {
            // The shared debug flag is cleared so the command tries the real port, and it is
            // restored in finally.
            bool sim = PubData.DebugEn.bHart;
            PubData.DebugEn.bHart = false;
            try
            {
                Assert.False(Hart.DoCommand(new Uart("/dev/no-such-port", 1200), 0, 0, null, 0));
                Assert.Equal(Hart.ERROR_UART_BAD, Hart.mHartErrorType);
            }
            finally
            {
                PubData.DebugEn.bHart = sim;
            }
        }
    }

    public class CalibrationMathTests
    {
        [Fact]
        public void RunningMeanRestartsAtFirstSample()
        {
            // The mean is updated from the previous average and the sample count: 4, 8, 12 give 4,
            // then 6, then 8. With n = 1 the old average is ignored (100 with sample 7 gives 7);
            // with n = 2, 100 and 200 give 150.
            float avg = 0;
            float[] samples = { 4f, 8f, 12f };
            for (int n = 1; n <= samples.Length; n++)
            {
                avg = Common.COM_CalAvg(avg, samples[n - 1], n);
            }
            Assert.Equal(8f, avg);
            Assert.Equal(7, Common.COM_CalAvg(100, 7, 1));
            Assert.Equal(150, Common.COM_CalAvg(100, 200, 2));
        }

        [Fact]
        public void PiecewiseLinearLookupInterpolatesAndExtendsEndSegments()
        {
            // 150 lies midway between 100 and 200, giving 500, and 300 gives 1500. Outside the
            // table the end segments are extended: 500 uses slope 5 from the last pair, 2000 + 500
            // = 2500. 0 uses slope 10 from the first pair, 0 − 1000 = −1000.
            int[] adc = { 100, 200, 400 };
            int[] press = { 0, 1000, 2000 };
            Assert.Equal(500, Common.COMM_Linear(150, adc, press, 3), 6);
            Assert.Equal(1500, Common.COMM_Linear(300, adc, press, 3), 6);
            Assert.Equal(2500, Common.COMM_Linear(500, adc, press, 3), 6);
            Assert.Equal(-1000, Common.COMM_Linear(0, adc, press, 3), 6);
        }

        [Fact]
        public void StartPositionLeavesTwoPointsForTheParabola()
        {
            // The result is the index of the lower neighbour, capped at count − 3 so that two
            // points follow it. 25 gives 1, the index of 20; 45 would give 3 and is capped to 2,
            // as is 99; 5, below the table, gives 0.
            int[] table = { 10, 20, 30, 40, 50 };
            Assert.Equal(0, Common.COMM_GetStartPos(5, table, 5));
            Assert.Equal(1, Common.COMM_GetStartPos(25, table, 5));
            Assert.Equal(2, Common.COMM_GetStartPos(45, table, 5));
            Assert.Equal(2, Common.COMM_GetStartPos(99, table, 5));
        }
    }
}
