/*
 * Terminal state reporting Installed; Handle does nothing, so Request has no further effect.
 */
namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 更新成功
    /// </summary>
    public class UpdateSucceedState : IState
    {
        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.Installed;
            }
        }

        public void Handle(Context context)
        {

        }
    }
}
