/*
 * Waits for connectivity after a failed download. The constructor starts a thread-pool timer that
 * polls the WinINet connection state every 100 ms. The first connected tick stops the timer and
 * hands the Context back to DownFileState.
 */
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 监听网络状态信息
    /// </summary>
    public class InternetDisconnectedState : IState
    {
        #region 系统指令
        /// <summary>
        /// WinINet's InternetGetConnectedState returns true when the system reports a network
        /// connection.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(int Description, int ReservedValue);
        #endregion

        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.Disconnected;
            }
        }

        public InternetDisconnectedState(Context context)
        {
            this.context = context;
            timer = new Timer(Timer_Tick, null, 0, 100);
        }

        private void Timer_Tick(object state)
        {
            if (InternetGetConnectedState(0, 0))
            {
                // 只有取到定时器的那次触发继续：首次触发可能早于构造函数给 timer 赋值，触发也可能重叠
                Timer tickTimer = Interlocked.Exchange(ref timer, null);
                if (tickTimer != null)
                {
                    tickTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    tickTimer.Dispose();
                    context.State = new DownFileState();
                    // This runs on the timer's thread-pool thread, so the restarted download
                    // continues off the thread that made the first Request.
                    context.Request();
                }
            }

        }

        /// <summary>
        /// Does nothing; progress comes only from the timer.
        /// </summary>
        public void Handle(Context context)
        {

        }

        private Timer timer; //定时器

        private Context context;
    }
}
