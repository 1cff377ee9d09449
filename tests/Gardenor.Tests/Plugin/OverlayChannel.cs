using Gardenor.WpsPlugin.Common;
using Xunit;

namespace Gardenor.Tests.Plugin
{
    /// <summary>
    /// The overlay's side of the IPC channel, opened once in the test process as the overlay
    /// program opens it once when its window is made.
    /// </summary>
    public class OverlayChannel
    {
        public OverlayChannel()
        {
            IpcFactory.ConnectClient();
        }
    }

    [CollectionDefinition("Overlay")]
    public class OverlayCollection : ICollectionFixture<OverlayChannel>
    {
    }
}
