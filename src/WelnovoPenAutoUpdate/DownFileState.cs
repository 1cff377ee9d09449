/*
 * Downloads the setup package and picks the next state from the download result.
 */
using System;
using System.Net.Http;

namespace WelnovoPenAutoUpdate
{
    class DownFileState : IState
    {
        public UpdateStatus State
        {
            get
            {
                return UpdateStatus.DownFile;
            }
        }

        /// <summary>
        /// async void: the first Request returns at the await, and the state change and the next
        /// Request run only after the download finishes.
        /// </summary>
        public async void Handle(Context context)
        {
            UpdateResult updateResult = UpdateResult.None;
            updateResult = await context.DownSetupPackage();
            switch (updateResult)
            {
                case UpdateResult.Success:
                    context.State = new UnstallProgramState();
                    break;
                case UpdateResult.DownloadFileFailed:
                    context.State = new InternetDisconnectedState(context);
                    break;
                case UpdateResult.UserCancel:
                    context.State = new CancelState();
                    break;
            }
            // For None or Failed, State is still DownFileState, so this Request starts the
            // download again.
            context.Request();
        }
    }
}
