/*
 * Turns shortcut-button presses into key actions for a pen. Click reads the single-click pair from
 * the pen's stored preference, while DoubleClick takes the raw pair as an argument. When a pair is
 * all zero, each method substitutes a fixed two-byte default and writes it back into
 * UserPreferenceDictonary. The two-byte pair is then mapped to HID keys by GetHIDKeys and handed
 * to the base class's send helpers.
 */
using Gardenor.Welnovo;
using Gardenor.Welnovo.CommonComponent;
using System.IO;

namespace WelnoVoPenSDKInvoke
{
    internal class ShortcutButton : ButtonBaseClass
    {
        public static void Click(WelnovoPen pen)
        {
            var userPreference = UserPreferenceDictonary.GetUserPreference(pen);
            // A pen with no stored preference produces no key action at all.
            if(!userPreference.HasValue) return;

            var funcKeys = new FunctionKey() { ShortcutKey = KeyOperationTypes.Click };
            var buttonDatas = userPreference.Value.ShortcutKeySingleClick.data;

            var keys = new HIDKeys[2];

            //ボタンデータが無い場合はデフォルトデータ
            if (buttonDatas[0] == 0x00
                && buttonDatas[1] == 0x00)
            {
                // The default pair differs between Click and DoubleClick only in the second byte.
                buttonDatas[0] = 0x08;
                buttonDatas[1] = 0x6F;
                // UserPreference is a struct, so Value yields a copy; AddUserPreference stores
                // that updated copy back as the pen's entry.
                var preference = userPreference.Value;
                preference.ShortcutKeySingleClick.data[0] = buttonDatas[0];
                preference.ShortcutKeySingleClick.data[1] = buttonDatas[1];
                UserPreferenceDictonary.AddUserPreference(pen, preference);
            }

            keys = GetHIDKeys(buttonDatas);
            ButtonSingleClick(pen, funcKeys, keys);
        }

        public static void DoubleClick(WelnovoPen pen, byte[] buttonDatas)
        {
            // Null data does nothing; the array is otherwise assumed to hold at least two bytes.
            if (buttonDatas == null) return;

            var keys = new HIDKeys[2];

            //ボタンデータが無い場合はデフォルトデータ
            if (buttonDatas[0] == 0x00
                && buttonDatas[1] == 0x00)
            {
                buttonDatas[0] = 0x08;
                buttonDatas[1] = 0x6E;

                // Looks up by address; if no entry matches, a fresh UserPreference with a null
                // data array is returned, and nothing is stored.
                UserPreference userPreference = UserPreferenceDictonary.GetUserPreferenceFromAddress(pen.Address);
                if (userPreference.ShortcutKeyDoubleClick.data != null)
                {
                    userPreference.ShortcutKeyDoubleClick.data[0] = buttonDatas[0];
                    userPreference.ShortcutKeyDoubleClick.data[1] = buttonDatas[1];
                    UserPreferenceDictonary.AddUserPreference(pen, userPreference);
                }
            }

            keys = GetHIDKeys(buttonDatas);
            var imagePath = RegistryManager.InkPagePath;
            var funcKeys = new FunctionKey() { ShortcutKey = KeyOperationTypes.DoubleClick };

            //ショートカットキーイベントを発報
            PenEventNotifyManager.OnPenButtonContainKeys(pen, funcKeys, keys);

            //サインアプリの起動とサイン枠表示が同時に起きるとファイル取得処理が干渉するためスキップ
            if (imagePath != "" && File.Exists(imagePath))
            {
                // Only the LWin+J and LWin+K combinations are withheld, and only while the ink
                // page path names an existing file.
                if (keys[0] == HIDKeys.LWin && keys[1] == HIDKeys.J) return;
                if (keys[0] == HIDKeys.LWin && keys[1] == HIDKeys.K) return;
            }

            SendButtonData(pen, keys, true);
        }

        public static void LongPressDown(WelnovoPen pen, byte[] buttonDatas)
        {
        }

        public static void LongPressUp(WelnovoPen pen)
        {
        }

    }
}
