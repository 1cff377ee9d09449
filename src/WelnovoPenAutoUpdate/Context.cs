/*
 * Holds the current update state and the operations that states call back into. Request runs the
 * current state's Handle, and a handler may replace State and call Request again. One call can
 * therefore walk NoStart to DownFile or Installing, then Unstall to Installing or Cancel. It stops
 * at a state whose Handle does nothing or that waits asynchronously.
 */
using System.Threading.Tasks;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 更新程序 状态上下文
    /// </summary>
    public sealed class Context
    {
        public Context()
        {
            State = new NoStartState();
        }

        /// <summary>
        /// 当前状态
        /// </summary>
        public IState State { get; set; }

        /// <summary>
        /// 更新状态
        /// </summary>
        public UpdateStatus UpdateState
        {
            get
            {
                return State.State;
            }
        }

        /// <summary>
        /// 更新工厂
        /// </summary>
        private readonly UpdateFactory UpdateFactory = new UpdateFactory();

        /// <summary>
        /// 下载安装包
        /// </summary>
        public async Task<UpdateResult> DownSetupPackage()
        {
            // Delegates to this Context's single UpdateFactory, so the description data it loads
            // is kept for later calls through the same Context.
            return await UpdateFactory.DownSetupPackage();
        }

        /// <summary>
        /// 启动安装
        /// </summary>
        public bool LunchSetupPackage()
        {
            return UpdateFactory.LunchSetupPackage();
        }

        /// <summary>
        /// 卸载旧版本程序
        /// </summary>
        public bool UnstallOldProgram()
        {
            return new UninstallWelnovoPen(ConfigFactory.ProductCode).Uninstall();
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        public void Request()
        {
            if (State != null)
            {
                State.Handle(this);
            }
        }
    }
}
