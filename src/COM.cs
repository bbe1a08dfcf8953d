/*
 * Static serial settings shared by the whole process; Main writes the combo box text into portName
 * and baudRate, and passes both to each child form it creates.
 */
using System.IO.Ports;

namespace 串口测试
{
    /// <summary>
    /// 串口参数：主窗口的串口菜单写入，各窗口打开串口时读取
    /// </summary>
    class COM
    {
        public static string portName = "COM1";
        public static int baudRate = 9600;
        public static int databits = 8;
        public static Parity parity = Parity.Even;
        public static StopBits stopBits = StopBits.One;
        /// <summary>
        /// 伺服系列
        /// </summary>
        public static string sfxl = "CZ";
    }
}
