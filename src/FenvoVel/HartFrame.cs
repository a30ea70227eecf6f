/*
 * Holds one parsed HART reply, filled field by field by Hart.HART_ParseFrame into a single shared
 * instance. The constructor's sizes of 5 address bytes, 2 response codes and 255 data bytes cover
 * every address form and byte count a frame can carry.
 */
using System.Runtime.InteropServices;

namespace FenvoVel
{
    /*
     HART返回帧解析对象
    */
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public class HartFrame          //HART返回的数据
    {
        [MarshalAs(UnmanagedType.U1)]
        public byte delimeter;     // 起始字节

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] address;		// 地址

        [MarshalAs(UnmanagedType.U1)]
        public byte commandNo;		// 命令号

        [MarshalAs(UnmanagedType.U1)]
        public byte byteCount;		// 数据的长度

        /// <summary>
        /// Written only when the byte count is non-zero, so a reply without data leaves the
        /// previous codes here.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] respCode;     // Response restore=2 (Command OK (No Warnings & No Errors))

        //如果byteCount = 0。没有此字段
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] data;		// 数据

        public HartFrame()
        {
            address = new byte[5];
            respCode = new byte[2];
            data = new byte[255];
        }
    }
}
