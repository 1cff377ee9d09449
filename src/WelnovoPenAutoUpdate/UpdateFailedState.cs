/*
 * Terminal state reporting UpdateFailed; Handle does nothing, so Request ends the chain here.
 */
namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 更新失败
    /// </summary>
    public sealed class UpdateFailedState : IState
    {
        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.UpdateFailed;
            }
        }

        public void Handle(Context context)
        {

        }
    }
}
