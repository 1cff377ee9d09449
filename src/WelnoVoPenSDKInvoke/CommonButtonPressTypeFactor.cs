/*
 * Classifies one button's presses from a stream of reports into long-press down/up, double click
 * or a delayed single click. GetButtonClickType is called once per report under lockObject: held
 * reports count up downCount, and a short release starts a Timer whose TimerProc counts upCount
 * every ClickSpanUnit milliseconds. A second short press and release before upCount reaches
 * doubleClickSpanTick returns DoubleClick. Otherwise TimerProc raises SingleClickEvent, so a
 * single click arrives through the event rather than through the return value.
 */
using System;
using System.Threading;
using Gardenor.Welnovo;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ショートカットボタン操作通知処理機能
    /// </summary>
    internal class CommonButtonPressTypeFactor : ButtonPressTypeBaseClass
    {
        /// <summary>
        /// ショートカットボタン操作通知処理機能
        /// </summary>
        /// <param name="pen">スキズペンオブジェクト</param>
        /// <param name="flag">スキズペンのボタン操作状態</param>
        /// <param name="singleClickSpan">シングルクリック通信スパン</param>
        /// <param name="doubleClickSpan">ダブルクリックスパン</param>
        /// <param name="pressClickSpan">ロングプレススパン</param>
        public CommonButtonPressTypeFactor(WelnovoPen pen, ButtonFlags flag, ushort singleClickSpan, ushort doubleClickSpan, ushort pressClickSpan)
        {
            welnovoPen = pen;
            buttonFlags = flag;
            // Each span is in milliseconds and becomes a count of ClickSpanUnit steps by integer
            // division, so 600 gives 75 and 1 gives 0.
            singleClickSpanTick = (ushort)(singleClickSpan / ClickSpanUnit);
            doubleClickSpanTick = (ushort)(doubleClickSpan / ClickSpanUnit);
            longPressSpanTick = (ushort)(pressClickSpan / ClickSpanUnit);
        }
        /// <summary>
        /// シングルクリックイベントハンドラ
        /// </summary>
        /// <param name="flag">スキズペンのボタン操作状態</param>
        /// <returns>戻り値が操作結果状態値ある</returns>
        internal KeyOperationTypes GetButtonClickType(ButtonFlags flag)
        {
            lock (lockObject)
            {
                KeyOperationTypes Type = KeyOperationTypes.None;
                if ((flag & buttonFlags) != 0)
                {
                    // A new press cancels the pending single-click timer, which lets the following
                    // release be read as a double click instead.
                    TimerStop();
                    downCount++;
                    // Example with 75: the 75th held report returns LongPressDown once, and
                    // isLongPress keeps the later held reports returning None.
                    if (downCount >= longPressSpanTick)
                    {
                        if (isLongPress == false)
                        {
                            Type = KeyOperationTypes.LongPressDown;
                            isLongPress = true;
                        }
                    }
                }
                else
                {
                    if (downCount != 0)
                    {
                        if (downCount >= longPressSpanTick)
                        {
                            isLongPress = false;
                            Type = KeyOperationTypes.LongPressUp;
                        }
                        else if (downCount < singleClickSpanTick)
                        {
                            TimerStop();
                            if (isClick)
                            {
                                Type = KeyOperationTypes.DoubleClick;
                            }
                            else
                            {
                                upCount = 1;
                                isClick = true;
                                // Due time 0 and period ClickSpanUnit make TimerProc run at once
                                // and then every 8 ms. With doubleClickSpanTick 30, the click is
                                // reported about 224 ms after release if no second press arrives.
                                timer = new Timer(new TimerCallback(TimerProc), null, 0, ClickSpanUnit);
                            }
                        }
                        downCount = 0;
                    }
                }
                // LongPressDown keeps the counters so the hold can continue; every other result
                // ends the gesture.
                if (Type != KeyOperationTypes.None && Type != KeyOperationTypes.LongPressDown)
                {
                    downCount = 0;
                    upCount = 0;
                    isClick = false;
                }
                return Type;
            }
        }
        /// <summary>
        /// シングルクリックイベントを検出し、シングルクリックイベントフラヴを終了処理を行う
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
                        if (this.SingleClickEvent != null)
                        {
                        
                            // The handler runs on the timer thread while lockObject is held.
                            SingleClickEvent(welnovoPen);
                            TimerStop();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// シングルクリックイベントデレゲートの定義
        /// </summary>
        /// <param name="pen">スキズペンオブジェクト</param>
        public delegate void SingleClickEventHandler(WelnovoPen pen);
        /// <summary>
        /// シングルクリックイベント
        /// </summary>
        public event SingleClickEventHandler SingleClickEvent = null;
    }
}
