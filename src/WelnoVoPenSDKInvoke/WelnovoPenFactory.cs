/*
 * Gives callers address-based access to the pens and settings held in the static dictionaries.
 * Each pen operation resolves the address through WelnovoPenDictonary and does nothing, or returns
 * an empty string, when no pen is registered there. Preference operations go through
 * UserPreferenceDictonary by address instead and do not check for a registered pen.
 */
using Gardenor.Welnovo;

namespace WelnoVoPenSDKInvoke
{
    public static class WelnovoPenFactory
    {
        /// <summary>
        /// 获取用户配置
        /// </summary>
        /// <param name="bluetoothAddress"></param>
        /// <returns></returns>
        public static UserPreference GetUserPreference(ulong bluetoothAddress)
        {
            return UserPreferenceDictonary.GetUserPreferenceFromAddress(bluetoothAddress);
        }

        /// <summary>
        /// 设置用户配置
        /// </summary>
        /// <param name="bluetoothAddress"></param>
        /// <param name="userPreference"></param>
        public static void SetUserPreference(ulong bluetoothAddress, UserPreference userPreference)
        {
            // Changes only the stored preference; SaveUserPreference is the path that goes through
            // WelnovoPenUserPreferenceFactory.Set.
            UserPreferenceDictonary.AddUserPreferenceFromAddress(bluetoothAddress, userPreference);
        }

        /// <summary>
        /// 保存用户配置
        /// </summary>
        /// <returns>whether the pen took the preference; false for a pen that is not connected</returns>
        public static bool SaveUserPreference(ulong bluetoothAddress, UserPreference userPreference)
        {
            return WelnovoPenUserPreferenceFactory.Set(bluetoothAddress, userPreference);
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <param name="bluetoothAddress"></param>
        /// <returns></returns>
        public static string GetPenVersion(ulong bluetoothAddress)
        {
            WelnovoPen welnovoPen = WelnovoPenDictonary.GetWelnovoPen(bluetoothAddress);
            if(welnovoPen == null)
            {
                // An unregistered address yields an empty string, not null.
                return string.Empty;
            }

            return welnovoPen.PenVersion;
        }

        /// <summary>
        /// 设置用户ID
        /// </summary>
        /// <param name="bluetoothAddress"></param>
        /// <param name="userID"></param>
        public static void SetUserID(ulong bluetoothAddress, string userID)
        {
            WelnovoPen welnovoPen = WelnovoPenDictonary.GetWelnovoPen(bluetoothAddress);
            if (welnovoPen == null)
            {
                return;
            }

            PenInformation penInformation = WelnovoPenInformationDictonary.GetPenInformation(welnovoPen);

            // The ID is set on both the pen and its stored information, and then UserIdChanged is
            // raised with the new value.
            welnovoPen.ID = userID;
            penInformation.UserID = userID;
            WelnovoPenInformationDictonary.AddPenInformation(welnovoPen, penInformation);

            PenEventNotifyManager.OnUserIdChanged(welnovoPen, penInformation.UserID);
        }


        /// <summary>
        /// 设置动作可用状态
        /// </summary>
        /// <param name="bluetoothAddress"></param>
        /// <param name="status"></param>
        public static void SetMotionEnableStatus(ulong bluetoothAddress, bool status)
        {
            WelnovoPen welnovoPen = WelnovoPenDictonary.GetWelnovoPen(bluetoothAddress);
            if (welnovoPen == null)
            {
                return;
            }
            // False stops MotionButton from sending mouse packets for this pen, while
            // notifications still go out.
            WelnovoPenMotionStatusDictonary.AddMotionUseStatus(welnovoPen,status);
        }

        /// <summary>
        /// 设置按键可用状态
        /// </summary>
        /// <param name="bluetoothAddress"></param>
        /// <param name="status"></param>
        public static void SetButtonEnableStatus(ulong bluetoothAddress, bool status)
        {
            WelnovoPen welnovoPen = WelnovoPenDictonary.GetWelnovoPen(bluetoothAddress);
            if (welnovoPen == null)
            {
                return;
            }
            // Registration in SDKManager.GetWelnovoPenData starts this flag at true; this call
            // overrides it until the next registration.
            WelnovoPenButtonUseStatusDictonary.AddButtonUseStatus(welnovoPen,status);
        }

        /// <summary>
        /// 进入睡眠
        /// </summary>
        public static void SetSleep(ulong bluetoothAddress)
        {
            WelnovoPen welnovoPen = WelnovoPenDictonary.GetWelnovoPen(bluetoothAddress);
            if (welnovoPen == null)
            {
                return;
            }
            // Only a registered pen is powered off; an unknown address is ignored.
            welnovoPen.PowerOff();
        }

        public static SkyMouseTypes GetSkyMouseStatus(ulong bluetoothAddress)
        {
            UserPreference user = GetUserPreference(bluetoothAddress);
            // The byte index is cast straight to SkyMouseTypes, so each index maps to the enum
            // member with that number.
            return (SkyMouseTypes)user.MotionKeySetting.CurrentIndex;
        }

        public static void SetSkyMouseStatus(ulong bluetoothAddress, SkyMouseTypes skyMouseStatus)
        {
            UserPreference user = GetUserPreference(bluetoothAddress);
            // Because UserPreference is a value type, changes made through user alone need not
            // reach the stored entry. Writing it back below makes the new mode visible to later
            // GetSkyMouseStatus calls.
            user.MotionKeySetting.CurrentIndex = (byte)skyMouseStatus;
            UserPreferenceDictonary.AddUserPreferenceFromAddress(bluetoothAddress,user);
        }
    }
}
