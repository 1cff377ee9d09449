/*
 * Terminal state reporting Cancel; Handle does nothing, so Request ends the update chain here.
 */
namespace WelnovoPenAutoUpdate
{
    public sealed class CancelState : IState
    {
        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.Cancel;
            }
        }

        public void Handle(Context context)
        {
        }
    }
}
