/*
 * Starts the setup package on Request; the launch result is ignored, and State stays Installing.
 */
namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 安装中
    /// </summary>
    internal sealed class InstallingState : IState
    {
        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.Installing;
            }
        }

        public void Handle(Context context)
        {
            context.LunchSetupPackage();
        }
    }
}
