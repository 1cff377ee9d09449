/*
 * Uninstalls the old product, then moves to Installing on success or to Cancel on failure, and
 * continues with Request.
 */
namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 卸载软件
    /// </summary>
    public sealed class UnstallProgramState : IState
    {
        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.Unintalling;
            }
        }

        public void Handle(Context context)
        {
            if(context.UnstallOldProgram())
            {
                context.State = new InstallingState();
            }
            else
            {
                context.State = new CancelState();
            }
            context.Request();
        }
    }
}
