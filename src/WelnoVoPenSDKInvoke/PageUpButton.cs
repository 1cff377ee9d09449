/*
 * Static handlers for the page-up button's gestures; they mirror the page-down handlers with their
 * own default keys and preference field.
 */
using Gardenor.Welnovo;


namespace WelnoVoPenSDKInvoke
{
    internal class PageUpButton : ButtonBaseClass
    {
        public static void Click(WelnovoPen pen)
        {
            FunctionKey functionKey = new FunctionKey();
            functionKey.PageUpKey = KeyOperationTypes.Click;
            // Click ignores the stored setting and sends the fixed pair None plus PageUp.
            ButtonBaseClass.ButtonSingleClick(pen, functionKey, new HIDKeys[] { HIDKeys.None, HIDKeys.PageUp });
        }
        /// <summary>
        /// Takes the button data but ignores it, since the double click does nothing for this
        /// button.
        /// </summary>
        public static void DoubleClick(WelnovoPen pen, byte[] buttonDatas)
        {
            return;
        }
        public static void LongPressDown(WelnovoPen pen, byte[] buttonDatas)
        {
            HIDKeys[] Keys=new HIDKeys[2];

            // A stored pair of zeros is replaced with the default from Initlize and written back;
            // buttonDatas is the caller's array, so it is changed too.
            if (buttonDatas[0] == 0 && buttonDatas[1] == 0)
            {
                buttonDatas[0] = 2;
                buttonDatas[1] = 0x3e;
                UserPreference userPreference = UserPreferenceDictonary.GetUserPreferenceFromAddress(pen.Address);
                userPreference.PageUpKeySetting.data[0] = buttonDatas[0];
                userPreference.PageUpKeySetting.data[1] = buttonDatas[1];
                UserPreferenceDictonary.AddUserPreference(pen,userPreference);
            }
            // At least two bytes are needed, because GetHIDKeys reads the first two as the key
            // pair.
            Keys = GetHIDKeys(buttonDatas);
            ButtonBaseClass.SendButtonData(pen,Keys, true);
        }

        public static void LongPressUp(WelnovoPen pen)
        {
            // A release sends null keys, which SendKey forwards as is.
            ButtonBaseClass.SendButtonData(pen, null, true);
        }
    }
}
