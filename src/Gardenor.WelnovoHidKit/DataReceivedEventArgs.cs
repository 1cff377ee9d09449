/*
 * Event data that wraps a received byte array; the array reference is kept, not copied.
 */
using System;

namespace Gardenor.WelnovoHidKit
{
	public class DataReceivedEventArgs: EventArgs
	{
		private byte[] _Data;
		public byte[] Data
		{
			get { return _Data; }
		}

		public DataReceivedEventArgs(byte[] data)
		{
			_Data = data;
		}
	}
}
