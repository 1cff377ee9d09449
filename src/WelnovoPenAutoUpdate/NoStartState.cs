/*
 * Entry state: goes straight to installing if a setup package is already on the desktop, otherwise
 * starts the download, then immediately hands control to the new state.
 */
using System.IO;

namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 未开始
    /// </summary>
    public sealed class NoStartState : IState
    {
        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.NoStart;
            }
        }

        public void Handle(Context context)
        {
            if (File.Exists(FilePath.SetupPackageFilePath))
            {
                context.State = new InstallingState();
            }
            else
            {
                context.State = new DownFileState();
            }
            context.Request();
        }
    }
}
