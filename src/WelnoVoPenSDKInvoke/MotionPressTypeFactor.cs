/*
 * Classifies the mouse button's presses from motion reports the same way the common button
 * detector does, adding a drag gesture and a mode-dependent single click. On each held report it
 * reads the pen's mouse mode. In mouse mode, a short tap followed by a long hold returns
 * LongPressExtensionDown, and the single click is delayed to TimerProc so it can still become a
 * double click or a drag. In any other mode, the single click is raised at once on release.
 */
using System;
using System.Threading;
using Gardenor.Welnovo;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// マウスボタンの長押し機能
    /// </summary>
    internal class MotionPressTypeFactor : ButtonPressTypeBaseClass
    {
        /// <summary>
        /// マウスボタンの長押し機能
        /// </summary>
        /// <param name="pen">スキズペンオブジェクト</param>
        /// <param name="flags">スキズペンのボタン操作状態</param>
        /// <param name="doubleClickSpan">スキズペンダブルクリックスパン</param>
        /// <param name="pressClickSpan">スキズペンロングプレススパン</param>
        public MotionPressTypeFactor(WelnovoPen pen, ButtonFlags flags, ushort singleClickSpan, ushort doubleClickSpan, ushort pressClickSpan)
        {
            welnovoPen = pen;
            buttonFlags = flags;
            // Milliseconds become ClickSpanUnit steps by integer division, so ButtonManager's 200
            // and 240 give 25 and 30.
            singleClickSpanTick = (ushort)(singleClickSpan / ClickSpanUnit);
            doubleClickSpanTick = (ushort)(doubleClickSpan / ClickSpanUnit);
            longPressSpanTick = (ushort)(pressClickSpan / ClickSpanUnit);
        }
        /// <summary>
        /// マウスボタンの長押し操作結果
        /// </summary>
        /// <param name="motionData">パラメータは現在のボタンの操作</param>
        /// <returns></returns>
        public KeyOperationTypes GetMotionPressType(MotionData motionData)
        {
            lock (lockObject)
            {
                KeyOperationTypes Type = KeyOperationTypes.None;
                if ((motionData.ButtonFlags & buttonFlags) != 0)
                {
                    /// <summary>マウス操作機能状態を取得する</summary>
                    skyMouseStatus = WelnovoPenFactory.GetSkyMouseStatus(welnovoPen.Address);
                    // Pressing cancels a pending single-click timer; isClick and upCount survive,
                    // so the press can still join the earlier tap.
                    TimerStop();
                    downCount++;
                    if (downCount >= longPressSpanTick)
                    {
                        if (isDrag == false && isLongPress == false)
                        {
                            if (skyMouseStatus == SkyMouseTypes.Mouse)
                            {
                                // Example in mouse mode: a 5-report tap sets isClick, and a second
                                // press within 30 timer ticks stops the timer. That press's 25th
                                // held report lands here and returns LongPressExtensionDown.
                                if (isClick == true && isDrag == false)
                                {
                                    Type = KeyOperationTypes.LongPressExtensionDown;
                                    isDrag = true;
                                    // Returning early skips the reset below, which also leaves
                                    // LongPressExtensionDown alone.
                                    return Type;
                                }
                            }
                            if (isLongPress == false)
                            {
                                Type = KeyOperationTypes.LongPressDown;
                                isLongPress = true;
                            }
                        }
                    }
                }
                else
                {
                    if (downCount != 0)
                    {
                        if (downCount >= longPressSpanTick)
                        {
                            // isDrag picks which up result pairs with the down result returned
                            // earlier.
                            if (isDrag == true)
                            {
                                Type = KeyOperationTypes.LongPressExtensionUp;
                            }
                            else
                            {
                                Type = KeyOperationTypes.LongPressUp;
                            }
                            isDrag = false;
                            isLongPress = false;
                        }
                        else
                        {
                            // A release with downCount between singleClickSpanTick and
                            // longPressSpanTick returns None; with equal spans of 200 ms, that
                            // range is empty.
                            if (downCount < singleClickSpanTick)
                            {
                                TimerStop();
                                if (isClick)
                                {
                                    Type = KeyOperationTypes.DoubleClick;
                                }
                                else
                                {
                                    upCount = 1;
                                    // Kept for the delayed single click that TimerProc raises in
                                    // mouse mode.
                                    clickMotionData = motionData;
                                    isClick = true;
                                    /// <summary>モードがマウスモードの間、クリック・シングル・クリックは非表示</summary>
                                    if (skyMouseStatus == SkyMouseTypes.Mouse)
                                    {

                                    }
                                    else
                                    {
                                        if (SingleClickEvent != null)
                                        {
                                            // Raised under lockObject at release. In this mode a
                                            // quick second tap also returns DoubleClick, after
                                            // this event has already fired.
                                            SingleClickEvent(welnovoPen, clickMotionData, skyMouseStatus);
                                        }
                                    }
                                    // The timer runs in every mode; outside mouse mode it only
                                    // clears isClick once the double-click window ends.
                                    timer = new Timer(new TimerCallback(TimerProc), null, 0, ClickSpanUnit);
                                }
                            }
                            downCount = 0;
                        }
                    }
                }
                // The two down results keep the counters so the hold can continue and later
                // produce its up result.
                if (Type != KeyOperationTypes.None && Type != KeyOperationTypes.LongPressDown && Type != KeyOperationTypes.LongPressExtensionDown)
                {
                    downCount = 0;
                    upCount = 0;
                    isClick = false;
                }
                return Type;
            }
        }
        /// <summary>
        /// ポインター通知のイベント
        /// </summary>
        /// <param name="state"></param>
        protected override void TimerProc(object state)
        {
            lock (lockObject)
            {
                if (upCount > 0)
                {
                    upCount++;
                    if (upCount >= doubleClickSpanTick)
                    {
                        downCount = 0;
                        upCount = 0;
                        isClick = false;
                        singleClickType = KeyOperationTypes.Click;
                        /// <summary>デフォルトモードの状態を取得する。</summary>
                        if (skyMouseStatus == SkyMouseTypes.Mouse)
                        {
                            // skyMouseStatus is the mode read at the last press and is not
                            // rechecked here.
                            if (SingleClickEvent != null)
                            {
                                SingleClickEvent(welnovoPen, clickMotionData, skyMouseStatus);
                            }
                        }
                        // Disposal happens from inside the timer's own callback, which stops
                        // further ticks.
                        TimerStop();
                    }
                }
            }
        }
        /// <summary>
        /// シングルクリックイベントデレゲートの定義
        /// </summary>
        /// <param name="pen">スキズペンの構造。</param>
        public delegate void SingleClickEventHandler(WelnovoPen pen, MotionData motionData, SkyMouseTypes skyMouseStatus);
        /// <summary>
        /// シングルクリックイベント
        /// </summary>
        public event SingleClickEventHandler SingleClickEvent = null;

        private MotionData clickMotionData;
        /// <summary>
        /// Written only on held reports and read on release and in TimerProc, so it reflects the
        /// latest press.
        /// </summary>
        private SkyMouseTypes skyMouseStatus;

        /// <summary>
        /// マウスのみのモードでマウスの長押しイベント
        /// </summary>
        private bool isDrag = false;
    }
}
