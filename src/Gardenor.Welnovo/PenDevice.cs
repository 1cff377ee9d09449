/*
 * Defines the contract a transport-specific pen fills: six raw event kinds for battery, tip,
 * motion, button, connection and tip-direction changes, and a set of awaitable commands to
 * connect, query and configure the pen. Handlers attach through the public events, which store
 * them in the matching protected fields. A subclass reads those fields when data arrives.
 * ConnectAsync receives the address the caller has found, and the rest of the commands are left
 * for each transport to implement.
 */
using System;
using System.Threading.Tasks;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// Base for a transport-specific pen; subclasses raise events through the protected delegate
    /// fields, since the public events only add and remove.
    /// </summary>
    public abstract class PenDevice
    {
        /// <summary>
        /// Every handler type takes the sending pen as its first argument, so one handler attached
        /// to several pens can tell them apart.
        /// </summary>
        public delegate void RawBatteryEventHandle(PenDevice pen, byte battery);
        public delegate void RawButtonEventHandle(PenDevice pen, RawButtonData rawButtonData);
        public delegate void RawConnectionStatusEventHandle(PenDevice pen, RawPenConnectionStatus ConnectionStatus);
        public delegate void RawMotionEventHandle(PenDevice pen, RawMotionExtensionData rawMotionExtensionData);
        public delegate void RawTipEventHandle(PenDevice pen, RawTipData rawTipData);
        public delegate void RawTipIntelligentEventHandle(PenDevice pen, TipDirections tipDirection);

        public event RawBatteryEventHandle RawBatteryEvent
        {
            add {
                // += appends to the invocation list, so adding the same handler twice makes it run
                // twice each time the event is raised.
                rawBatteryEvent += value;
            }
            remove {
                // -= removes only the last matching entry. Removing the final handler sets the
                // field back to null, and removing a handler that was never added changes nothing.
                rawBatteryEvent -= value;
            }
        }
        public event RawTipEventHandle RawTipEvent
        {
            add {
                rawTipEvent += value;
            }
            remove {
                rawTipEvent -= value;
            }
        }
        public event RawMotionEventHandle RawMotionEvent
        {
            add {
                rawMotionEvent += value;
            }
            remove {
                rawMotionEvent -= value;
            }
        }
        public event RawButtonEventHandle RawButtonEvent
        {
            add {
                rawButtonEvent += value;
            }
            remove {
                rawButtonEvent -= value;
            }
        }
        public event RawConnectionStatusEventHandle RawConnectionStatusEvent
        {
            add {
                rawConnectionStatusEvent += value;
            }
            remove {
                rawConnectionStatusEvent -= value;
            }
        }
        public event RawTipIntelligentEventHandle RawTipIntelligentEvent
        {
            add {
                rawTipIntelligentEvent += value;
            }
            remove {
                rawTipIntelligentEvent -= value;
            }
        }

        /// <summary>
        /// Null until a handler is added, so subclasses must check before invoking.
        /// </summary>
        protected RawBatteryEventHandle rawBatteryEvent;
        protected RawTipEventHandle rawTipEvent;
        protected RawMotionEventHandle rawMotionEvent;
        protected RawButtonEventHandle rawButtonEvent;
        protected RawConnectionStatusEventHandle rawConnectionStatusEvent;
        protected RawTipIntelligentEventHandle rawTipIntelligentEvent;

        /// <summary>
        /// The address is a 64-bit value, matching ReceivedPenEventArgs.Address from the watcher.
        /// </summary>
        public abstract Task<bool> ConnectAsync(ulong address);
        /// <summary>
        /// The byte matches the battery argument of RawBatteryEventHandle, so a polled reading and
        /// a pushed one share one type.
        /// </summary>
        public abstract Task<byte> GetBatteryAsync();
        public abstract Task<bool> SetUserIdAsync(string userCustomData);
        public abstract Task<string> GetUserIdAsync();
        /// <summary>
        /// Sector index should stay below CustomDataSectorCount and the data within
        /// CustomDataSectorLength.
        /// </summary>
        public abstract Task<bool> WriteCustomDataSectorAsync(int sectorIndex, byte[] customData);
        /// <summary>
        /// Reads a sector that WriteCustomDataSectorAsync writes, under the same sector index
        /// limits.
        /// </summary>
        public abstract Task<byte[]> GetCustomDataSectorAsync(int sectorIndex);
        /// <summary>
        /// Returns void despite the Async name, so callers cannot await or observe completion.
        /// </summary>
        public abstract void PowerOffAsync();
        /// <summary>
        /// The mode is Test (0x00) or Product (0x01). The enum's other names map onto these two
        /// values.
        /// </summary>
        public abstract Task<bool> SetPenModeAsync(PenWorkingMode mode);
        public abstract Task<String> GetVersionAsync();
        /// <summary>
        /// ReadNewCustomDataAsync and WriteNewCustomDataAsync form a read/write pair, and the
        /// Upgrade variants below form a second one.
        /// </summary>
        public abstract Task<byte[]> ReadNewCustomDataAsync();
        public abstract Task<bool> WriteNewCustomDataAsync(byte[] customData);
        public abstract Task<float> GetMouseMoveCoefficientAsync();
        /// <summary>
        /// Pairs with GetMouseMoveCoefficientAsync, which returns the same float type.
        /// </summary>
        public abstract Task<bool> SetMouseMoveCoefficientAsync(float value);
        public abstract Task<PenTypes> GetPenTypeAsync();
        public abstract Task<int> GetPressureAsync();
        public abstract Task<string> ReadPenSerialNumberAsync();
        public abstract Task<byte[]> ReadNewCustomDataUpgradeAsync();
        public abstract Task<bool> WriteNewCustomDataUpgradeAsync(byte[] customData);
    }
}
