/*
 * Drives a pen device through one native handle held in static state. Data passes through a single
 * path: a public method builds a keyboard, mouse, pen or settings structure, copies it into
 * unmanaged memory and passes that memory with the handle to a native call. The memory is freed in
 * a finally block. Reading Default creates the sole instance and opens the handle whenever it is
 * zero. Every public method first checks the handle and returns false or null while it is zero, so
 * callers must get the instance through Default before sending anything.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Gardenor.Welnovo
{
    public sealed class DeviceService
    {
        /// <summary>
        /// A read of Default opens the device through Start only while it is not open, so callers
        /// sharing the open handle are not disturbed.
        /// </summary>
        public static DeviceService Default
        {
            get
            {
                if (deviceService == null)
                {
                    deviceService = new DeviceService();
                }
                // If an earlier OpenDevice returned zero, this check makes the next read of
                // Default try to open the device again.
                if (PenDev == IntPtr.Zero)
                {
                    Start();
                }
                return deviceService;
            }
        }

        /// <summary>
        /// Native device handle shared by all callers. IntPtr.Zero means not open, and every public
        /// method tests for it before touching the driver.
        /// </summary>
        private static IntPtr PenDev = IntPtr.Zero;

        /// <summary>
        /// Total number of attempts, not retries after the first. Each loop below counts down from
        /// this and stops at the first success.
        /// </summary>
        private static readonly int RetryMaxCount = 5;

        private static DeviceService deviceService = null;

        private DeviceService()
        {
        }

        /// <summary>
        /// Closes any handle still held before opening, so the old handle is not overwritten while
        /// still open. Default only calls this at zero, so the close branch stays idle on that
        /// path.
        /// </summary>
        private static void Start()
        {
            if (PenDev != IntPtr.Zero)
            {
                KGVPenAPI.CloseDevice(PenDev);

                PenDev = IntPtr.Zero;
            }
            PenDev = KGVPenAPI.OpenDevice();
        }

        /// <summary>
        /// Resets the handle to zero after closing, so the next read of Default opens the device
        /// again.
        /// </summary>
        private static void Stop()
        {
            if (PenDev != IntPtr.Zero)
            {
                KGVPenAPI.CloseDevice(PenDev);

                PenDev = IntPtr.Zero;
            }
        }

        /// <summary>
        /// 发送虚拟键消息
        /// </summary>
        /// <param name="key">虚拟键</param>
        /// <param name="isPressUp">是否抬起按键</param>
        /// <returns>是否成功</returns>
        public bool SendKey(Keys[] key, bool isPressUp)
        {
            // False reports only a closed handle. Past this point the method returns true whatever
            // the driver answers, because SendKeyboardToDriver reports no result.
            if (PenDev == IntPtr.Zero)
            {
                return false;
            }

            HidKeyboardReport keyboardReport = new HidKeyboardReport();
            // A null array sends one all-zero report, releasing every key whatever isPressUp says.
            if (key == null)
            {
                keyboardReport.Input.KeyboardInput.ModifierKeys.KeyByte = 0;
                keyboardReport.Input.KeyboardInput.KEY = 0;
                SendKeyboardToDriver(keyboardReport);
                return true;
            }

            // Each Keys value is cast to byte, so only its low 8 bits reach the lookup in
            // KeyboardKeys.
            byte[] virtualKeys = new byte[key.Length];
            for (int i = 0; i < key.Length; i++)
            {
                virtualKeys[i] = (byte)key[i];
            }

            // Keys found in neither table are dropped, so an array of only unmapped keys yields
            // empty Normal and Modifier 0. Then nothing is pressed, and only the release report
            // goes out when isPressUp is true.
            KeyboardKeys keys = KeyboardKeys.GetKeyboardKeys(virtualKeys);
            if (keys == null && isPressUp)  //抬起所有虚拟键
            {
                keyboardReport.Input.KeyboardInput.ModifierKeys.KeyByte = 0;
                keyboardReport.Input.KeyboardInput.KEY = 0;
                SendKeyboardToDriver(keyboardReport);
                return true;
            }
            else if (keys == null)
            {
                return true;
            }

            // Each normal key goes out as its own report with the shared modifier byte. If only
            // modifiers were mapped, one report presses the modifiers alone.
            keyboardReport.Input.KeyboardInput.ModifierKeys.KeyByte = keys.Modifier;
            for (int i = 0; i < keys.Normal.Count; i++)
            {
                keyboardReport.Input.KeyboardInput.KEY = keys.Normal[i];
                SendKeyboardToDriver(keyboardReport);
            }
            // Example: an array holding only 0x11 maps to no normal key and a nonzero Modifier, so
            // this sends the single modifier-only press.
            if (keys.Normal.Count == 0 && keys.Modifier != 0)
            {
                SendKeyboardToDriver(keyboardReport);
            }
            // When isPressUp is false no all-zero report follows, and the pressed state stays the
            // last one sent until a later call sends a release, for example with null.
            if (isPressUp)
            {
                keyboardReport.Input.KeyboardInput.ModifierKeys.KeyByte = 0;
                keyboardReport.Input.KeyboardInput.KEY = 0;
                SendKeyboardToDriver(keyboardReport);
            }
            return true;
        }

        /// <summary>
        /// Needs at least two elements: key[0] goes into the modifier byte and key[1] into the key
        /// byte, and any further elements are ignored. Example: {a, b} sends one report with
        /// modifier a and key b, then an all-zero report if isPressUp.
        /// </summary>
        public bool SendHIDKey(HIDKeys[] key, bool isPressUp)
        {
            if (PenDev == IntPtr.Zero)
            {
                return false;
            }

            HidKeyboardReport keyboardReport = new HidKeyboardReport();
            if (key == null)
            {
                keyboardReport.Input.KeyboardInput.ModifierKeys.KeyByte = 0;
                keyboardReport.Input.KeyboardInput.KEY = 0;
                SendKeyboardToDriver(keyboardReport);
                return true;
            }

            keyboardReport.Input.KeyboardInput.ModifierKeys.KeyByte = (byte)key[0];
            keyboardReport.Input.KeyboardInput.KEY = (byte)key[1];
            SendKeyboardToDriver(keyboardReport);

            if (isPressUp)
            {
                keyboardReport.Input.KeyboardInput.ModifierKeys.KeyByte = 0;
                keyboardReport.Input.KeyboardInput.KEY = 0;
                SendKeyboardToDriver(keyboardReport);
            }
            return true;
        }

        /// <summary>
        /// 发送鼠标消息
        /// </summary>
        /// <param name="Buttons">三个键的状态</param>
        /// <param name="x">触摸左右位置</param>
        /// <param name="y">触摸上下位置</param>
        public bool SendMouse(byte Buttons, byte x, byte y)
        {
            // The bytes are copied into the report as given, with Wheel fixed at 0. True means
            // only that the handle was open, because the result of SendMouseToDriver is discarded.
            if (PenDev == IntPtr.Zero)
            {
                return false;
            }

            HidMouseReport mouseReport = new HidMouseReport();
            mouseReport.Buttons = Buttons;
            mouseReport.X = x;
            mouseReport.Y = y;
            mouseReport.Wheel = 0;

            _ = SendMouseToDriver(mouseReport);
            return true;
        }

        /// <summary>
        /// 打开关闭笔
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public bool EnablePen(bool enable)
        {
            if (PenDev == IntPtr.Zero)
            {
                return false;
            }

            bool isSuccess = false;
            // Makes a single native call with no retry loop, so the result of that one attempt is
            // returned directly.
            if (enable)
            {
                isSuccess = KGVPenAPI.EnableStylusDetermine(PenDev);
            }
            else
            {
                isSuccess = KGVPenAPI.DisableStylusDetermine(PenDev);
            }

            return isSuccess;
        }

        /// <summary>
        /// 设置驱动参数
        /// </summary>
        /// <param name="sizeWidth">屏幕尺寸宽度</param>
        /// <param name="sizeHeight">屏幕尺寸长度</param>
        /// <param name="rangeWidth">屏幕范围宽度</param>
        /// <param name="rangeHeight">屏幕范围长度</param>
        /// <param name="delay">防抖延迟</param>
        /// <returns></returns>
        public bool SetDriverSetting(ushort sizeWidth, ushort sizeHeight, ushort rangeWidth, ushort rangeHeight, ushort delay)
        {
            if (PenDev == IntPtr.Zero)
            {
                return false;
            }

            StylusDetermineSettings settings = new StylusDetermineSettings();
            settings.Size.Width = sizeWidth;
            settings.Size.Height = sizeHeight;
            settings.Range.Width = rangeWidth;
            settings.Range.Height = rangeHeight;
            settings.DelayTime = delay;

            // The buffer is sized from the filled structure, and the finally block frees it even
            // if the native call throws.
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(settings));

            bool isSuccess = false;

            try
            {
                Marshal.StructureToPtr(settings, lParam, false);

                // Tries up to five times. isSuccess keeps the last attempt's result, so false
                // means all five failed.
                for (int i = RetryMaxCount; i > 0; i--)
                {
                    isSuccess = KGVPenAPI.SetDetermineSettings(PenDev, lParam);
                    if (isSuccess)
                    {
                        break;
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }

            return isSuccess;
        }

        /// <summary>
        /// 获取驱动参数
        /// </summary>
        /// <returns></returns>
        public StylusDetermineSettings? GetDriverSetting()
        {
            if (PenDev == IntPtr.Zero)
            {
                return null;
            }

            // The buffer starts uninitialized and is read only after GetDetermineSettings reports
            // success.
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(StylusDetermineSettings)));
            bool isSuccess = false;

            try
            {
                for (int i = RetryMaxCount; i > 0; i--)
                {
                    if (KGVPenAPI.GetDetermineSettings(PenDev, lParam))
                    {
                        isSuccess = true;
                        break;
                    }
                }

                if (!isSuccess)
                {
                    return null;
                }

                // PtrToStructure copies the data into a managed value before the finally block
                // frees the buffer. The return value is computed first.
                return (StylusDetermineSettings)Marshal.PtrToStructure(lParam, typeof(StylusDetermineSettings));
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }

        /// <summary>
        /// 发送笔消息
        /// </summary>
        /// <param name="isEraser">是否是板擦</param>
        /// <param name="pressure">笔压力值，电容笔一般填0，手写笔一般填1024</param>
        /// <returns></returns>
        public bool SendPenMessage(bool isEraser, ushort pressure)
        {
            // Passing null leaves R, G and B at their zero defaults in the report.
            return SendPenMessage(isEraser, pressure, null);
        }

        /// <summary>
        /// 发送笔消息
        /// </summary>
        /// <param name="isEraser">是否是板擦</param>
        /// <param name="pressure">笔压力值，电容笔一般填0，手写笔一般填1024</param>
        /// <param name="inkColor">墨水颜色（RGB）</param>
        /// <returns></returns>
        internal bool SendPenMessage(bool isEraser, ushort pressure, InkColor? inkColor)
        {
            if (PenDev == IntPtr.Zero)
            {
                return false;
            }

            HidPenReport penReport = new HidPenReport();
            if (isEraser)
            {
                // Status stays at its default 0 unless the eraser flag sets it to 8.
                penReport.Status = 8;
            }
            penReport.Pressure = pressure;

            if (inkColor != null)
            {
                penReport.R = inkColor.Value.R;
                penReport.G = inkColor.Value.G;
                penReport.B = inkColor.Value.B;
            }

            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(penReport));

            try
            {
                Marshal.StructureToPtr(penReport, lParam, false);
                // A single attempt whose result is discarded, so this method returns true whenever
                // the handle was open.
                _ = KGVPenAPI.SendStylusReport(PenDev, lParam);
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
            return true;
        }

        /// <summary>
        /// A failure on all five attempts goes unreported, and callers cannot tell it from a
        /// success.
        /// </summary>
        private void SendKeyboardToDriver(HidKeyboardReport keyboardReport)
        {
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(keyboardReport));

            try
            {
                // The report is copied into the buffer once, and every attempt reuses that same
                // buffer.
                Marshal.StructureToPtr(keyboardReport, lParam, false);
                for (int i = RetryMaxCount; i > 0; i--)
                {
                    if (KGVPenAPI.SendKeyboardReport(PenDev, lParam))
                    {
                        break;
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }

        /// <summary>
        /// Returns the last attempt's result: true at the first success, false after five failures.
        /// </summary>
        private bool SendMouseToDriver(HidMouseReport mouseReport)
        {
            bool ret = false;
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(mouseReport));

            try
            {
                Marshal.StructureToPtr(mouseReport, lParam, false);
                for (int i = RetryMaxCount; i > 0; i--)
                {
                    ret = KGVPenAPI.SendMouseReport(PenDev, lParam);
                    if (ret)
                    {
                        break;
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }

            return ret;
        }
    }
}
