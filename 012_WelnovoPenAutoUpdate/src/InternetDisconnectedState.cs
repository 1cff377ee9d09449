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
                timer.Change(-1, -1);
                timer.Dispose();
                context.State = new DownFileState();
                context.Request();
            }

        }

        public void Handle(Context context)
        {

        }

        private Timer timer; //定时器

        private Context context;
    }
}
