/*
 * Static entry point that connects the native HID kit to the eraser-button detector. AppStart
 * registers for device arrival and initializes the kit. Each arriving device gets its removal and
 * data handlers and is tracked in HidDevices. Pen reports pass through EraseButton, whose Click is
 * raised again as EraseButtonClick, and AppStop undoes this setup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BeltaNia;

namespace WelnovoTipComponent
{
    public sealed class WelnovoHidDevice
    {

       
        /// <summary>
        /// Spans of 600, 0 and 600 ms become 75, 0 and 75 ticks, so Click follows a short press at
        /// the first timer tick after release.
        /// </summary>
        static readonly EraseButton EraseButton = new EraseButton(PenFlags.Eraser, 600, 0, 600);

        public static event EraseButtonClickHandler EraseButtonClick;
        static void EraseButton_Click(object sender, EventArgs e)
        {
            EraseButtonClick?.Invoke(null, e);
        }

        public static void AppStart(ApplicationType applicationType)
        {
            HidDevice.WelnovoHidDeviceArrival += HidDevice_WelnovoHidDeviceArrival;
            Thread.Sleep(100);
            HidDevice.NativeKitInitialize(applicationType);
            EraseButton.Click += EraseButton_Click;
        }

        public static void AppStop()
        {
            HidDevice.NativeKitCleanup();
            // AppStart subscribes again, so a restarted kit reports each click once.
            HidDevice.WelnovoHidDeviceArrival -= HidDevice_WelnovoHidDeviceArrival;
            EraseButton.Click -= EraseButton_Click;
        }

        static readonly List<HidDevice> HidDevices = new List<HidDevice>();
        private static void HidDevice_WelnovoHidDeviceArrival(HidDevice hidDevice)
        {
            hidDevice.DeviceRemoved += HidDevice_DeviceRemoved;
            hidDevice.DataReceived += HidDevice_DataReceived;
            // Removing before adding keeps one entry per device, even when the same device arrives
            // again.
            if (HidDevices.Contains(hidDevice))
            {
                HidDevices.Remove(hidDevice);
            }
            HidDevices.Add(hidDevice);
        }

        private static void HidDevice_DataReceived(object sender, DataReceivedEventArgs args)
        {
            var receBuffer = args.Data;
            // Only reports whose first byte is 5 are handled; the second byte is read as the pen
            // flags.
            if (receBuffer == null || receBuffer.Length == 0 || receBuffer[0] != 5)
            {
                return;
            }
            EraseButton.GetErasePressType((PenFlags)receBuffer[1]);
        }

        private static void HidDevice_DeviceRemoved(object sender, EventArgs e)
        {
            if (sender is HidDevice)
            {
                var device = sender as HidDevice;
                if (HidDevices.Contains(device))
                {
                    HidDevices.Remove(device);
                }
            }
        }


    }

    public interface IButtonPress
    {
        void GetErasePressType(PenFlags flags);

    }

}
