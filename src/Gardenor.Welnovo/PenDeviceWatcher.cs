/*
 * Base for pen discovery watchers and the event data they report. Subclasses implement Start and
 * Stop, and report each pen they find by invoking the public receivedPenEvent field, which the
 * ReceivedPenEvent accessors set.
 */
using System;

namespace Gardenor.Welnovo
{
    public abstract class PenDeviceWatcher
    {
        public abstract void Start(ApplicationTypes applicationType);
        public abstract void Stop();

        // store it in a public modifier, so that subclasses can use it
        public ReceivedPenEventHandle receivedPenEvent;
        // define as event
        public event ReceivedPenEventHandle ReceivedPenEvent
        {
            // Holds one handler only: adding replaces any earlier handler, and removing clears the
            // field whatever handler is passed.
            add { receivedPenEvent = value; }
            remove { receivedPenEvent = null; }
        }
        public delegate void ReceivedPenEventHandle(object sender, ReceivedPenEventArgs args);
    }

    public class ReceivedPenEventArgs : EventArgs
    {
        public ulong Address { get; }
        public string ID { get; private set; }
        public short RSSI { get; set; }
        public RawDataTypes DeviceType { get; private set; }

        public ReceivedPenEventArgs(ulong address, string id, short rssi, RawDataTypes rawDataTypes)
        {
            Address = address;
            ID = id;
            RSSI = rssi;
            DeviceType = rawDataTypes;
        }
    }
}
