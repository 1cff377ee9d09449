using System.Runtime.InteropServices;

namespace Gardenor.Welnovo.CommonComponent
{
    /// <summary>
    /// 网络相关辅助
    /// </summary>
    public class Internet
    {
        /// <summary>
        /// 获取计算机是否可用网络
        /// </summary>
        /// <param name="dwFlag"></param>
        /// <param name="dwReserved"></param>
        /// <returns></returns>
        [DllImport("winInet.dll")]
        private static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);

        /// <summary>
        /// 获取计算机是否可用网络
        /// </summary>
        public static bool IsConnected()
        {
            // Receives the connection flags; the value is ignored and only the boolean result is
            // used.
            int connectionFlags = 0;
            // A true result means a configured connection exists, not that any remote host can be
            // reached.
            if (!InternetGetConnectedState(ref connectionFlags, 0))
            {
                return false;
            }
            else
                return true;
        }
    }
}
