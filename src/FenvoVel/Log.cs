/*
 * Appends messages to one UTF-8 text file per day, named by the date, in a Log folder under the
 * program's base directory. Write does its check, reopen and write under one lock, so concurrent
 * callers never interleave lines. Dispose closes the writer under the same lock, and the next
 * Write opens it again.
 */
using System;
using System.IO;
using System.Text;

namespace FenvoVel
{
    public enum MsgType
    {
        Information,
    }

    /// <summary>
    /// Plain text log, one file a day in the Log folder beside the program.
    /// </summary>
    public static class Log
    {
        private static readonly object mLock = new object();
        private static StreamWriter mWriter;
        private static string mDate;

        public static void Write(string msg, MsgType type)
        {
            lock (mLock)
            {
                try
                {
                    string date = DateTime.Now.ToString("yyyy-MM-dd");
                    // The writer is reopened when none is open or the date has changed, so each
                    // day's lines go to that day's file. Appending keeps earlier lines of the same
                    // day.
                    if (mWriter == null || mDate != date)
                    {
                        // Dispose takes mLock again; C# locks are reentrant for the same thread,
                        // so this does not deadlock.
                        Dispose();
                        string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                        Directory.CreateDirectory(dir);
                        mWriter = new StreamWriter(Path.Combine(dir, date + ".log"), true, Encoding.UTF8);
                        mWriter.AutoFlush = true;
                        mDate = date;
                    }
                    // Text already ending in "\n" is written as it is; other text gets CRLF. Only
                    // IOException is swallowed.
                    mWriter.Write(msg.EndsWith("\n") ? msg : msg + "\r\n");
                }
                catch (IOException)
                {
                }
            }
        }

        public static void Write(byte[] buf, int len, MsgType type)
        {
            // len is clamped to 0..buf.Length, so len 300 on a 256-byte buffer decodes 256 bytes.
            Write(Encoding.ASCII.GetString(buf, 0, Math.Max(0, Math.Min(len, buf.Length))), type);
        }

        public static void Dispose()
        {
            lock (mLock)
            {
                if (mWriter != null)
                {
                    mWriter.Dispose();
                    mWriter = null;
                }
            }
        }
    }
}
