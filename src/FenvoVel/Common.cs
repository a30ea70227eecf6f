using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace FenvoVel
{
    public class Common
    {
        private static readonly DateTime mEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static void COM_Sleep(int ms)
        {
            Thread.Sleep(ms);
        }

        public static uint GetTimeStampSeconds()
        {
            return (uint)(DateTime.UtcNow - mEpoch).TotalSeconds;
        }

        /// <summary>
        /// Running mean: n is the number of samples including the new one, so n == 1 starts over.
        /// </summary>
        public static float COM_CalAvg(float avg, float val, int n)
        {
            if (n <= 1)
            {
                return val;
            }
            return (avg * (n - 1) + val) / n;
        }

        public static int COM_CalAvg(int avg, int val, int n)
        {
            if (n <= 1)
            {
                return val;
            }
            return (int)(((long)avg * (n - 1) + val) / n);
        }

        public static float COM_ftof(float val, int digits)
        {
            return (float)Math.Round(val, digits, MidpointRounding.AwayFromZero);
        }

        public static int COM_ftoi(double val)
        {
            return (int)Math.Round(val, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Board serial of 11 characters like the default "24A01000000": year, "A", the
        /// ten-minute slot of the year and the channel.
        /// </summary>
        public static string COM_GenBoardSN(byte devIdx)
        {
            DateTime now = DateTime.Now;
            int slot = (int)(now - new DateTime(now.Year, 1, 1)).TotalMinutes / 10;
            return now.ToString("yy") + "A" + slot.ToString("D5") + (devIdx + 1).ToString("D3");
        }

        public static string COM_Bytes2String(byte[] buf, int len)
        {
            StringBuilder sb = new StringBuilder(len * 3);
            for (int i = 0; i < len && i < buf.Length; i++)
            {
                sb.Append(buf[i].ToString("X2")).Append(' ');
            }
            return sb.ToString().TrimEnd();
        }

        public static void COMM_RunProcess(string exe, string args)
        {
            if (!File.Exists(exe))
            {
                Log.Write("文件不存在: " + exe, MsgType.Information);
                return;
            }
            Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe) });
        }

        /// <summary>
        /// Index i of the ascending table with table[i] &lt;= x &lt; table[i + 1], kept within
        /// 0..n-3 so that the two points after it exist for a parabola.
        /// </summary>
        public static int COMM_GetStartPos(int x, int[] table, int n)
        {
            int pos = 0;
            while (pos < n - 1 && x >= table[pos + 1])
            {
                pos++;
            }
            return Math.Max(0, Math.Min(pos, n - 3));
        }

        /// <summary>
        /// Piecewise-linear lookup of x in xs (ascending) giving ys; beyond the ends the first or
        /// last segment is extended.
        /// </summary>
        public static double COMM_Linear(int x, int[] xs, int[] ys, int n)
        {
            int i = 0;
            while (i < n - 2 && x >= xs[i + 1])
            {
                i++;
            }
            return COMM_LinearInterp(xs[i], ys[i], xs[i + 1], ys[i + 1], x);
        }

        public static double COMM_LinearInterp(int x1, int y1, int x2, int y2, int x)
        {
            return y1 + (double)(y2 - y1) * (x - x1) / (x2 - x1);
        }
    }
}
