/*
 * Thin wrapper over DeviceService.Default that adapts arguments before forwarding them to the
 * device service; each method returns that call's bool result.
 */
using System;
using Gardenor.Welnovo;
namespace WelnoVoPenSDKInvoke
{
    public class DeviceServiceFactory
    {
        private readonly DeviceService deviceService;

        public DeviceServiceFactory()
        {
            deviceService = DeviceService.Default;
        }
        internal bool EnablePen(bool enable)
        {
            return deviceService.EnablePen(enable);
        }

        internal bool SendMouse(byte button, int x, int y)
        {
            // x and y are cast to byte, keeping only the low 8 bits in the default unchecked
            // context, so 300 is sent as 44.
            return deviceService.SendMouse(button, (byte)x, (byte)y);
        }

        internal bool SendKey(Gardenor.Welnovo.HIDKeys[] keys, bool isUp)
        {
            HIDKeys[] Keys = keys;
            // A single key becomes the second entry of a pair whose first entry is 0x00; null,
            // empty or longer arrays go through unchanged.
            if(Keys != null && Keys.Length == 1)
            {
                Keys = new HIDKeys[2];
                Keys[0] = 0x00;
                Keys[1] = keys[0];
            }
            return deviceService.SendHIDKey(Keys, isUp);
        }
        /// <summary>
        /// チップの設定を、デバイスのセンサーレポートデータとして送信する。
        /// </summary>
        /// <param name="width">チップの幅。</param>
        /// <param name="height">チップの高さ。 </param>
        /// <param name="rangeWidth">デバイスのセンサーレポートデータのX軸。</param>
        /// <param name="rangeHeight">デバイスのセンサーレポートデータのY軸。</param>
        /// <param name="delay">スキズペンのサンプリング率。</param>
        /// <returns></returns>
        public bool SettingTip(UInt16 width, UInt16 height, UInt16 rangeWidth, UInt16 rangeHeight, ushort delay)
        {
            return deviceService.SetDriverSetting(width,height,rangeWidth, rangeHeight, delay);
        }
    }
}
