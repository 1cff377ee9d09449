/*
 * Shared static helpers for the pen-button handlers: they record and broadcast a press, then turn
 * it into a keystroke through one shared DeviceServiceFactory. ButtonSingleClick stores the
 * status, raises the two button events, then calls SendButtonData, which sends only when the pen's
 * button use status is on. GetHIDKeys turns a stored two-byte setting into the key pair that
 * SendButtonData expects.
 */
using System.IO;

namespace WelnoVoPenSDKInvoke
{
    internal class ButtonBaseClass
    {
        /// <summary>
        /// スキズペンデバイス変更通知機能オブジェクト。
        /// </summary>
        protected static DeviceServiceFactory deviceServiceFactor = new DeviceServiceFactory();
        /// <summary>
        /// ボタン単一クリック操作メソッド
        /// </summary>
        /// <param name="device"></param>
        protected static void ButtonSingleClick(Gardenor.Welnovo.WelnovoPen pen, FunctionKey buttonsStatus, Gardenor.Welnovo.HIDKeys[] keys)
        {
            WelnovoPenButtonStatusDictonary.AddButtonStatus(pen, buttonsStatus);
            PenEventNotifyManager.OnPenButton(pen, buttonsStatus);
            PenEventNotifyManager.OnPenButtonContainKeys(pen, buttonsStatus, keys);
            string path = Gardenor.Welnovo.CommonComponent.RegistryManager.InkPagePath;

            // When the path is set and the file exists, the LWin+F19 and LWin+F20 pairs are not
            // sent as keystrokes, though both events above have already been raised; keys must
            // hold at least two entries for these checks.
            if (path != "" && File.Exists(path))
            {
                if (keys[0] == Gardenor.Welnovo.HIDKeys.LWin && keys[1] == Gardenor.Welnovo.HIDKeys.F19)
                {
                    return;
                }
                if (keys[0] == Gardenor.Welnovo.HIDKeys.LWin && keys[1] == Gardenor.Welnovo.HIDKeys.F20)
                {
                    return;
                }
            }
            SendButtonData(pen,keys, true);
        }
        /// <summary>
        /// スキズペンデバイス変更通知機能オブジェクト
        /// </summary>
        /// <param name="device">スキズペンデバイスオブジェク</param>
        /// <param name="Keys">HIDキー</param>
        /// <param name="isPressUp">WindowsのAPI通知用キー</param>
        public static void SendButtonData(Gardenor.Welnovo.WelnovoPen pen, Gardenor.Welnovo.HIDKeys[] Keys, bool isPressUp)
        {
            bool status = WelnovoPenButtonUseStatusDictonary.GetButtonUseStatus(pen);
            if (status == false)
            {
                return;
            }
            deviceServiceFactor.SendKey(Keys, isPressUp);
        }
        /// <summary>
        /// 指定されたバイト配列キーコードが、HIDキーコードに変換されます。
        /// </summary>
        /// <param name="keysData">スキズペン現在ののユーザー環境は、16進数のバイトの配列を取得します。</param>
        /// <returns></returns>
        protected static Gardenor.Welnovo.HIDKeys[] GetHIDKeys(byte[] keysData)
        {
            // Only the first two bytes are read, one cast per HIDKeys slot, so keysData needs at
            // least two entries and any further bytes are ignored.
            Gardenor.Welnovo.HIDKeys[] keyses = new Gardenor.Welnovo.HIDKeys[2];
            for (int i = 0; i < keyses.Length; i++)
            {
                keyses[i] = (Gardenor.Welnovo.HIDKeys)keysData[i];
            }
            return keyses;
        }
    }
}
