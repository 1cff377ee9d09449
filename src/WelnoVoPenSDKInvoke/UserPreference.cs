/*
 * Per-pen button settings: two-byte key codes for the page and shortcut buttons, plus the motion
 * button's tool settings. Initlize builds the default set. IsEmpty reports whether any key pair is
 * still all zero, the same test PageDownButton and PageUpButton use before substituting a default.
 */
using System;
using System.Drawing;

namespace WelnoVoPenSDKInvoke
{
    [Serializable]
    /// <summary>
    /// スキズペンボタン状態設定
    /// </summary>
    public struct UserPreference
    {
        /// <summary>
        /// ページダウンボタン。
        /// </summary>
        public PageButtonSetting PageDownKeySetting; 
        /// <summary>
        /// ページアップボタン。
        /// </summary>
        public PageButtonSetting PageUpKeySetting;
        /// <summary>
        /// ショートカットボタンキーの単一クリック。
        /// </summary>
        public ShortcutButtonSetting ShortcutKeySingleClick;
        /// <summary>
        /// ショートカットボタンキーのダブルクリック。
        /// </summary>
        public ShortcutButtonSetting ShortcutKeyDoubleClick;
        /// <summary>
        /// モーションボタン。
        /// </summary>
        public MouseButtonSetting MotionKeySetting;

        /// <summary>
        /// 指定したキー設定が初期化されたままかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // Only the four key settings are tested, not the motion settings, and any one pair of
            // zeros gives true. Each data array must already be allocated; on a default struct
            // they are not, and the access throws.
            if (this.PageDownKeySetting.data[0] == 0 && this.PageDownKeySetting.data[1] == 0)
            {
                return true;
            }
            else if (this.PageUpKeySetting.data[0] == 0 && this.PageUpKeySetting.data[1] == 0)
            {
                return true;
            }
            else if (this.ShortcutKeySingleClick.data[0] == 0 && this.ShortcutKeySingleClick.data[1] == 0)
            {
                return true;
            }
            else if (this.ShortcutKeyDoubleClick.data[0] == 0 && this.ShortcutKeyDoubleClick.data[1] == 0)
            {
                return true;
            }
            else
            return false;
        }
        /// <summary>
        /// 設定を初期化します。
        /// </summary>
        /// <returns></returns>
        public UserPreference Initlize()
        {
            // Starts from a fresh value and ignores the instance it is called on, so calling it on
            // a default UserPreference yields the defaults.
            var userPreference = new UserPreference();
            userPreference.PageDownKeySetting.Type = KeySettingTypes.Default;
            userPreference.PageDownKeySetting.data = new byte[2];
            // A new byte[2] starts as {0, 0}, so the page-down pair ends up {0, 41} with only byte
            // 1 set.
            userPreference.PageDownKeySetting.data[1] = 41;
            userPreference.PageUpKeySetting.Type = KeySettingTypes.Default;
            userPreference.PageUpKeySetting.data = new byte[2];
            userPreference.PageUpKeySetting.data[0] = 2;
            userPreference.PageUpKeySetting.data[1] = 62;
            userPreference.ShortcutKeySingleClick.Type = KeySettingTypes.Default;
            userPreference.ShortcutKeySingleClick.data = new byte[2];
            userPreference.ShortcutKeySingleClick.data[0] = 0x8;
            userPreference.ShortcutKeySingleClick.data[1] = 0x6f;
            userPreference.ShortcutKeyDoubleClick.Type = KeySettingTypes.Default;
            userPreference.ShortcutKeyDoubleClick.data = new byte[2];
            userPreference.ShortcutKeyDoubleClick.data[0] = 8;
            userPreference.ShortcutKeyDoubleClick.data[1] = 110;
            userPreference.MotionKeySetting.CheckCodeSetting.Prefix = 0x3a;
            userPreference.MotionKeySetting.CheckCodeSetting.CheckSum = 0x9b;
            userPreference.MotionKeySetting.SpotLightSetting.Alpha = 50;
            userPreference.MotionKeySetting.SpotLightSetting.Size = 50;
            userPreference.MotionKeySetting.SpotLightSetting.Reserve = 0x00;
            // System.Drawing's Yellow is R 255, G 255, B 0 with alpha 255, and the alpha goes into
            // Reserve.
            var magnifierColor = Color.Yellow;
            userPreference.MotionKeySetting.MagnifierSetting.Size = 50;
            userPreference.MotionKeySetting.MagnifierSetting.B = magnifierColor.B;
            userPreference.MotionKeySetting.MagnifierSetting.G = magnifierColor.G;
            userPreference.MotionKeySetting.MagnifierSetting.R = magnifierColor.R;
            userPreference.MotionKeySetting.MagnifierSetting.Reserve = magnifierColor.A;
            // Red is R 255, G 0, B 0 with alpha 255, also stored in Reserve.
            var laserColor = Color.Red;
            userPreference.MotionKeySetting.LaserPenSetting.Size = 2;
            userPreference.MotionKeySetting.LaserPenSetting.B = laserColor.B;
            userPreference.MotionKeySetting.LaserPenSetting.G = laserColor.G;
            userPreference.MotionKeySetting.LaserPenSetting.R = laserColor.R;
            userPreference.MotionKeySetting.LaserPenSetting.Reserve = laserColor.A;

            // CurrentIndex is set last; the motion tool settings get no Type value here, unlike
            // the four key settings.
            userPreference.MotionKeySetting.CurrentIndex = 3;
            return userPreference;
        }
    }
}
