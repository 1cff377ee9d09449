namespace Gardenor.Welnovo
{
    public enum ApplicationTypes
    {
        /// <summary>
        /// Values are bit flags so both application types can be combined.
        /// </summary>
        Window = 1 << 0,
        Service = 1 << 1,
    }

    public enum RawDataTypes : byte
    {
        BLE = 0,
        HID = 1,
    }

    public enum NotificationStatus
    {
        Enable = 0x00,
        Disable = 0x01,
    }

    public enum PenTypes : byte
    {
        None = 0x00,
        InfraredPen = 0x01,             /// < 0x01:Infrared pen;
        CapacitivePen = 0x02,           /// < 0x02:Capacitive pen;
    }
	
	public enum WatcherTypes
	{
		None        = 0,
		BLE         = 1 << 0,
		HID         = 1 << 1,
		/// <summary>
		/// Both is the union of the BLE and HID bits, value 3.
		/// </summary>
		Both        = BLE | HID,
	}

    public enum PenWorkingMode : byte
    {
        Test    = 0x00,   /*!< Using for test. */
        Product = 0x01,   /*!< Using for Pen product. */
    }

}
