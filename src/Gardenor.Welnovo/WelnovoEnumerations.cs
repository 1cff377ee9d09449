namespace Gardenor.Welnovo
{
    public enum ApplicationTypes
    {
        /// <summary>
        /// Values are bit flags so both application types can be combined.
        /// </summary>
        Window = 1 << 0,
        Service = 1 << 1,
        /// <summary>
        /// The pen SDK's name: it owns no window, so the receiver kit is told it is a service.
        /// </summary>
        HID = Service,
    }

    public enum RawDataTypes : byte
    {
        BLE = 0,
        HID = 1,
        /// <summary>
        /// Other names: the pen facade's BluetoothWinRT and LongBolt, the receiver pen's
        /// BluetoothLEProperty and the pen SDK's Wireless; all but BluetoothWinRT are the USB
        /// receiver.
        /// </summary>
        BluetoothWinRT = BLE,
        LongBolt = HID,
        BluetoothLEProperty = HID,
        Wireless = HID,
    }

    public enum NotificationStatus
    {
        Enable = 0x00,
        Disable = 0x01,
        OFF = Disable,
    }

    public enum PenTypes : byte
    {
        None = 0x00,
        InfraredPen = 0x01,             /// < 0x01:Infrared pen;
        CapacitivePen = 0x02,           /// < 0x02:Capacitive pen;
        /// <summary>
        /// Returned when the pen type cannot be read; the receiver reports types 0x00 to 0x06.
        /// </summary>
        Invalid = 0xFF,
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
		/// <summary>
		/// The pen facade and the pen SDK name the same bits: Bluetooth/BleOnly = BLE,
		/// Plug/HidOnly = HID, AutoMatch = Both (the pen SDK passes Plug | Bluetooth and the
		/// facade compares it with AutoMatch).
		/// </summary>
		Bluetooth   = BLE,
		Plug        = HID,
		BleOnly     = BLE,
		HidOnly     = HID,
		AutoMatch   = Both,
	}

    public enum PenWorkingMode : byte
    {
        Test    = 0x00,   /*!< Using for test. */
        Product = 0x01,   /*!< Using for Pen product. */
        /// <summary>
        /// The pen facade's and the receiver pen's names for the same two modes: writing (set by
        /// SetTestMode) and the product's button mode, which is also the mode restored before
        /// power-off.
        /// </summary>
        WritingMode = Test,
        ButtonMode = Product,
        Default = Product,
    }

}
