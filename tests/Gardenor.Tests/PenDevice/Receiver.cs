using System;
using System.IO;
using System.Threading;
using Gardenor.Welnovo;
using Xunit;

namespace Gardenor.Tests.PenDevice
{
    /// <summary>
    /// The receiver as the SDK finds it: through the process's one WelnovoPenController, whose
    /// HID watcher keeps the receivers it finds for the whole process.
    /// </summary>
    internal static class Receiver
    {
        /// <summary>
        /// Starts watching the receiver (its pen plays the input lines, see stubs/WelnovoHidKit)
        /// and returns the pen's arrival; Stop ends it.
        /// </summary>
        public static ReceivedPenEventArgs Arrive(params string[] input)
        {
            PenSdkExample.Program.PrepareHost();
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, input);
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_INPUT", path);
            ReceivedPenEventArgs arrival = null;
            WelnovoPenController.PenArrivalEventHandle onArrival = args => Volatile.Write(ref arrival, args);
            WelnovoPenController.Default.PenArrivalEvent += onArrival;
            try
            {
                WelnovoPenController.Default.StartWatch(ApplicationTypes.HID, WatcherTypes.HidOnly);
                Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref arrival) != null, 5000));
                return arrival;
            }
            finally
            {
                WelnovoPenController.Default.PenArrivalEvent -= onArrival;
                Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_INPUT", null);
                File.Delete(path);
            }
        }

        public static void Stop()
        {
            WelnovoPenController.Default.StopWatch(WatcherTypes.HidOnly);
        }
    }
}
