/*
 * Turns pen flag reports into Click and DoubleClick events for the eraser button.
 * GetErasePressType counts Eraser reports while the button is down, and a short press starts an 8
 * ms timer on release. TimerProc then raises Click once UpCount reaches DoubleClickSpanTick,
 * unless a second short release raises DoubleClick first. A press that saw a PressureAndEraser
 * report ends without an event.
 */
using System;
using System.Threading;

namespace WelnovoTipComponent
{
    public class EraseButton : ButtonPressBase, IButtonPress
    {
        private Timer timer;

        /// <summary>
        /// Pen reports arrive on the kit's thread and timer ticks on a pool thread; both take this
        /// lock, so the timer and the click counts change one thread at a time.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Set by a PressureAndEraser report; the next None report clears it and discards the
        /// press.
        /// </summary>
        private bool isPressureAndEraser;
        private PenFlags lastPenFlag;

        public event EventHandler Click;
        public event EventHandler DoubleClick;

        public EraseButton(PenFlags flag, ushort singleClickSpan, ushort doubleClickSpan, ushort pressClickSpan)
        {
            // Integer division gives ticks: 600 / 8 = 75, and 0 stays 0.
            SingleClickSpanTick = (ushort)(singleClickSpan / ClickSpanUnit);
            DoubleClickSpanTick = (ushort)(doubleClickSpan / ClickSpanUnit);
            LongPressSpanTick = (ushort)(pressClickSpan / ClickSpanUnit);
        }
        public void GetErasePressType(PenFlags penFlag)
        {
            lock (lockObject)
            {
                if (isPressureAndEraser && penFlag == PenFlags.None)
                {
                    DownCount = 0;
                    lastPenFlag = penFlag;
                    isPressureAndEraser = false;
                    return;
                }
                // The first report after a PressureAndEraser one is only recorded and is not
                // counted.
                if (lastPenFlag == PenFlags.PressureAndEraser && penFlag != lastPenFlag)
                {
                    lastPenFlag = penFlag;
                    return;
                }
                if (penFlag == PenFlags.PressureAndEraser)
                {
                    isPressureAndEraser = true;
                    TimerStop();
                }
                lastPenFlag = penFlag;
                if (penFlag == PenFlags.Eraser)
                {
                    TimerStop();
                    ++DownCount;
                }
                else if (DownCount != 0 && penFlag == PenFlags.None)
                {
                    // A short press has fewer Eraser reports than SingleClickSpanTick, so at most
                    // 74 when it is 75; a longer press only resets DownCount.
                    if (DownCount < SingleClickSpanTick)
                    {
                        TimerStop();
                        // A click is still pending, so this release completes a double click,
                        // which is raised with a null sender while the lock is held.
                        if (IsClick)
                        {
                            DoubleClick?.Invoke(null, EventArgs.Empty);
                            TimerStop();
                            IsClick = false;
                            UpCount = 0;
                            DownCount = 0;
                            return;
                        }
                        UpCount = 1;
                        IsClick = true;
                        timer = new Timer(TimerProc, null, 0, ClickSpanUnit);
                    }
                    DownCount = 0;
                }
            }
        }

        protected override void TimerProc(object state)
        {
            // Click is raised after the lock is left, so a handler that waits for another thread
            // never holds up the pen reports.
            EventHandler click = null;
            lock (lockObject)
            {
                if (UpCount > 0)
                {
                    ++UpCount;
                    // At 75 ticks, Click fires on the 74th tick; at 0 it fires on the first tick,
                    // which leaves no window for a double click.
                    if (UpCount >= DoubleClickSpanTick)
                    {
                        DownCount = 0;
                        UpCount = 0;
                        IsClick = false;
                        if (Click != null)
                        {
                            click = Click;
                            TimerStop();
                        }
                    }
                }
            }
            click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Always called under the lock; nulling the field makes repeat calls harmless.
        /// </summary>
        private void TimerStop()
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
    }
}
