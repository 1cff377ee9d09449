/*
 * Event data carrying a received byte array, set once in the constructor.
 */
using System;

namespace BeltaNia
{
    public class DataReceivedEventArgs : EventArgs
    {
        public byte[] Data
        {
            get;
        }

        public DataReceivedEventArgs(byte[] data)
        {
            Data = data;
        }
    }
}
