/*
 * Static handlers for the page-down button's gestures; click and long press go through
 * ButtonBaseClass helpers, and the double click does nothing.
 */
using Gardenor.Welnovo;
using Gardenor.Welnovo.CommonComponent;



namespace WelnoVoPenSDKInvoke
{
    internal class PageDownButton : ButtonBaseClass
    {
        public static void Click(WelnovoPen pen)
        {
            FunctionKey functionKey = new FunctionKey();
            functionKey.PageDownKey = KeyOperationTypes.Click;
            // Raises both button events, then sends None plus PageDown unless the pen's button use
            // is off.
            ButtonBaseClass.ButtonSingleClick(pen, functionKey, new HIDKeys[] { HIDKeys.None, HIDKeys.PageDown });
        }
        public static void DoubleClick(WelnovoPen pen)
        {
            return;
        }
        public static void LongPressDown(WelnovoPen pen, byte[] buttonDatas)
        {
            HIDKeys[] Keys=new HIDKeys[2];

            // A stored zero pair is replaced by the Initlize default for this button and saved
            // back to the pen's preference; the caller's array changes too.
            if (buttonDatas[0] == 0 && buttonDatas[1] == 0)
            {
                buttonDatas[1] = 41;
                UserPreference userPreference = UserPreferenceDictonary.GetUserPreferenceFromAddress(pen.Address);
                userPreference.PageDownKeySetting.data[0] = buttonDatas[0];
                userPreference.PageDownKeySetting.data[1] = buttonDatas[1];
                UserPreferenceDictonary.AddUserPreference(pen,userPreference);
            }
            Keys = GetHIDKeys(buttonDatas);
            ButtonBaseClass.SendButtonData(pen,Keys, true);
        }
        
        public static void LongPressUp(WelnovoPen pen)
        {
            // Null keys go to SendKey, whose one-key padding needs a non-null array, so null
            // reaches the device service as is.
            ButtonBaseClass.SendButtonData(pen, null, true);
        }

    }
}
