/*
 * Turns motion-key results into pen notifications and synthetic mouse packets, sent through one
 * DeviceServiceFactory shared by all pens. SDKManager.GetButtonManager attaches the Click(pen,
 * motionData, status) overload as a single-click handler. SDKManager's motion handler calls
 * DoubleClick, LongPressDown, DragStart and DragStop directly. Each path that sends packets first
 * checks WelnovoPenMotionStatusDictonary, so a pen whose motion use status is false or absent
 * still produces notifications but no mouse input.
 */
using Gardenor.Welnovo;
using System;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// SkyMouse Motion 按钮
    /// </summary>
    public class MotionButton
    {
        /// <summary>
        /// One instance for the whole process, separate from the instance SDKManager holds.
        /// </summary>
        private static DeviceServiceFactory deviceServiceFactor = new DeviceServiceFactory();

        /// <summary>
        /// 点击
        /// </summary>
        public static void Click(WelnovoPen pen, MotionData motionData, SkyMouseTypes skyMouseStatus)
        {
            // The status is recorded before the upright check, so even an upright click replaces
            // the pen's previous FunctionKey entry.
            FunctionKey buttonFunctionStatus = new FunctionKey()
            {
                MotionKey = KeyOperationTypes.Click
            };
            //记录按钮状态
            WelnovoPenButtonStatusDictonary.AddButtonStatus(pen, buttonFunctionStatus);

            if(pen.PenConnectionType == RawDataTypes.BLE)
            {
                // A tilt value whose absolute size is above 0.8 (for example -0.9, but not 0.5)
                // counts as upright. The click is then reported as an upright event, and no motion
                // notification or mouse click follows.
                if(Math.Abs(motionData.TipCos) > 0.8)
                {
                    PenEventNotifyManager.OnPenUpright(pen, KeyOperationTypes.Click);                
                    return;
                }
            }

            PenEventNotifyManager.OnPenMotion(pen, KeyOperationTypes.Click, skyMouseStatus);
            // A real click is sent only in Mouse mode; other modes get the notification alone.
            if (skyMouseStatus == SkyMouseTypes.Mouse)
            {
                Click(pen);
            }
        }


        /// <summary>
        /// 点击
        /// </summary>
        public static void Click(WelnovoPen pen)
        {
            if (!WelnovoPenMotionStatusDictonary.GetMotionUseStatus(pen))
            {
                return;
            }
            // Button byte 1 and then 0, with zero offsets, is a press and release in place;
            // DoubleClick repeats the pair.
            deviceServiceFactor.SendMouse(1, 0, 0);
            deviceServiceFactor.SendMouse(0, 0, 0);
        }

        /// <summary>
        /// 双击
        /// </summary>
        public static void DoubleClick(WelnovoPen pen)
        {
            if (!WelnovoPenMotionStatusDictonary.GetMotionUseStatus(pen))
            {
                return;
            }
            deviceServiceFactor.SendMouse(1, 0, 0);
            deviceServiceFactor.SendMouse(0, 0, 0);
            deviceServiceFactor.SendMouse(1, 0, 0);
            deviceServiceFactor.SendMouse(0, 0, 0);
        }

        /// <summary>
        /// Down
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        public static void LongPressDown(WelnovoPen pen, short xOffset, short yOffset)
        {
            // Button byte 0 with offsets moves the pointer without a button held; DragStart sends
            // the same offsets with button 1.
            SendMouseData(pen, 0, xOffset, yOffset);
        }

        /// <summary>
        /// Up
        /// </summary>
        public static void LongPressUp(WelnovoPen pen)
        {
        }

        /// <summary>
        /// Drag
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        public static void DragStart(WelnovoPen pen,short xOffset, short yOffset)
        {
            SendMouseData(pen, 1, xOffset, yOffset);
        }

        /// <summary>
        /// Stop
        /// </summary>
        /// <param name="pen"></param>
        public static void DragStop(WelnovoPen pen)
        {
            SendMouseData(pen, 0,0, 0);
        }

        /// <summary>
        /// 发送鼠标数据包
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private static void SendMouseData(WelnovoPen pen, byte Buttons,short x,short y)
        {
            if (!WelnovoPenMotionStatusDictonary.GetMotionUseStatus(pen))
            {
                return;
            }          
            // The casts keep only the low 8 bits of each offset, so 10 stays 10, -1 becomes 255
            // and 300 becomes 44.
            deviceServiceFactor.SendMouse(Buttons, (byte)x, (byte)y);
        }

    }

}
