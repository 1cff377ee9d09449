using Gardenor.WelnovoHidKit;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Gardenor.Welnovo
{
    public class HidPenDeviceWatcher : PenDeviceWatcher
    {
        /// <summary>
        /// Getting HID divices list
        /// </summary>
        public static Dictionary<ulong, HidDevice> HidDevicesList
        {
            get
            {
                if (hidDeviceList == null)
                {
                    hidDeviceList = new Dictionary<ulong, HidDevice>();
                }
                return hidDeviceList;
            }
        }

        /// <summary>
        /// Each device address is this prefix followed by a running count as decimal digits, e.g.
        /// the third arrival gives 201908313.
        /// </summary>
        const string AddressPrefix = "20190831";
        /// <summary>
        /// The counter is never decreased, so an address is not reused after its device is removed;
        /// a device that returns gets a new address.
        /// </summary>
        static int HidDeveiceCount = 0;
        static Dictionary<ulong, HidDevice> hidDeviceList = null;

        /// <summary>
        /// Pen device watcher; Start subscribes it to the arrivals and Stop unsubscribes it
        /// </summary>
        public HidPenDeviceWatcher()
        {
        }
        /// <summary>
        /// Getting pen devices by location detection
        /// </summary>
        /// <param name="hidDevice"></param>
        private void HidDevice_WelnovoHidDeviceArrival(HidDevice hidDevice)
        {
            // Checking by value keeps a device that reports arrival twice from getting two
            // addresses.
            if (HidDevicesList.ContainsValue(hidDevice))
            {
                return;
            }

            hidDevice.DeviceRemoved += HidDevice_DeviceRemoved;
            //Generate dummy address 
            HidDeveiceCount++;
            // ulong.Parse overflows after about 100 billion arrivals, since the prefix already
            // uses 8 of the 20 digits allowed.
            ulong currentAddress = ulong.Parse(AddressPrefix + HidDeveiceCount);
            HidDevicesList.Add(currentAddress, hidDevice);
            // The event is raised on a pool thread so handlers do not run inside the library's
            // arrival callback; they may run after later changes to the list.
            Task.Run(() =>
            {
                // Signal strength is fixed at -40, and the name is empty because the receiver
                // supplies neither.
                receivedPenEvent?.Invoke(this,
                    new ReceivedPenEventArgs(currentAddress, "", -40, RawDataTypes.BluetoothLEProperty));
            });
        }

        /// <summary>
        /// Deleting removed pen devices from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HidDevice_DeviceRemoved(object sender, EventArgs e)
        {
            if (sender is HidDevice)
            {
                if (HidDevicesList.ContainsValue(sender as HidDevice))
                {
                    // If the address is not found the lookup returns 0, and removing key 0 does
                    // nothing.
                    HidDevicesList.Remove(GetAddressFromHidDevice(sender as HidDevice));
                }
            }
        }
        /// <summary>
        /// Initializing HID Lib
        /// </summary>
        /// <param name="applicationType"></param>
        public override void Start(ApplicationTypes applicationType)
        {
            // Removing first keeps a second Start from handling each arrival twice.
            HidDevice.WelnovoHidDeviceArrival -= HidDevice_WelnovoHidDeviceArrival;
            HidDevice.WelnovoHidDeviceArrival += HidDevice_WelnovoHidDeviceArrival;
            HidDevice.NativeKitInitialize((ApplicationType)applicationType);
        }
        /// <summary>
        /// Resetting devices and cleaning HID Lib
        /// </summary>
        public override void Stop()
        {
            if (HidDevicesList.Count > 0)
            {
                foreach (var item in HidDevicesList.Values)
                {
                    var task = Task.Run(async () =>
                     {
                         await Reset(item);
                     });
                    // Each device gets up to 2 seconds to restore mouse and keyboard before
                    // cleanup goes ahead anyway; a device that fails to answer is left as it is.
                    task.Wait(TimeSpan.FromSeconds(2));
                }
            }

            // Cleanup comes after the resets because they still need the library to send commands.
            HidDevice.NativeKitCleanup();
            HidDevice.WelnovoHidDeviceArrival -= HidDevice_WelnovoHidDeviceArrival;
        }
        /// <summary>
        /// Getting HID divice address from HID device list
        /// </summary>
        /// <param name="hidDevice"></param>
        /// <returns></returns>
        private ulong GetAddressFromHidDevice(HidDevice hidDevice)
        {
            foreach (var address in HidDevicesList.Keys)
            {
                if (HidDevicesList[address].Equals(hidDevice))
                {
                    return address;
                }
            }
            // 0 is never issued as an address, since every key starts with the fixed prefix.
            return 0;
        }
        /// <summary>
        /// Resetting pen devices
        /// </summary>
        /// <param name="hidDevice"></param>
        /// <returns></returns>
        private async Task<bool> Reset(HidDevice hidDevice)
        {
            if (hidDevice == null)
            {
                return false;
            }
            bool mouseEnabled = await SendCommanFactory.SetMouseNotificationAsync(hidDevice, NotificationStatus.Enable);
            bool keyboardEnabled = await SendCommanFactory.SetKeyboardNotificationAsync(hidDevice, NotificationStatus.Enable);
            // True only when both notification types were enabled again.
            if (mouseEnabled && keyboardEnabled)
            {
                return true;
            }
            return false;
        }
    }
}
