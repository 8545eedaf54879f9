using System.Runtime.InteropServices;

namespace Comm
{
    /// <summary>
    /// 身份证阅读器驱动 termb.dll 的调用，各方法成功返回 1，失败返回 0
    /// </summary>
    public static class IShengDun
    {
        /// <summary>
        /// 打开端口：1-16 为串口，1001-1016 为 USB
        /// </summary>
        [DllImport("termb.dll")]
        public static extern int InitComm(int port);

        /// <summary>
        /// 认证卡
        /// </summary>
        [DllImport("termb.dll")]
        public static extern int Authenticate();

        /// <summary>
        /// 读卡，文字信息写入 wz.txt，照片写入 ZP.bmp
        /// </summary>
        [DllImport("termb.dll")]
        public static extern int Read_Content(int active);

        /// <summary>
        /// 关闭端口
        /// </summary>
        [DllImport("termb.dll")]
        public static extern int CloseComm();
    }
}
