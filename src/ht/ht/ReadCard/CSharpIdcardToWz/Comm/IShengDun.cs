using System.Runtime.InteropServices;

namespace Comm
{
    /// <summary>
    /// 身份证阅读器驱动 termb.dll：成功返回 1，失败返回 0；端口 1-16 为串口，1001-1016 为 USB；
    /// Read_Content 把文字信息写入 wz.txt，照片写入 ZP.bmp
    /// </summary>
    public static class IShengDun
    {
        /// <summary>
        /// Port 17 lies outside both ranges above, so initialisation returns 0.
        /// </summary>
        [DllImport("termb.dll")]
        public static extern int InitComm(int port);

        [DllImport("termb.dll")]
        public static extern int Authenticate();

        [DllImport("termb.dll")]
        public static extern int Read_Content(int active);

        [DllImport("termb.dll")]
        public static extern int CloseComm();
    }
}
