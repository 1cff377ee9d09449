/*
 * Holds the counters and flags a press detector shares with its timer callback; spans are kept in
 * ticks of ClickSpanUnit, which EraseButton also uses as its timer period in milliseconds.
 */
namespace WelnovoTipComponent
{
    public abstract class ButtonPressBase
    {
        protected ushort ClickSpanUnit { get; } = 8;

        protected ushort SingleClickSpanTick { get; set; }

        protected ushort DoubleClickSpanTick { get; set; }

        protected ushort LongPressSpanTick { get; set; }

        protected uint DownCount { get; set; }

        protected uint UpCount { get; set; }

        protected bool IsClick { get; set; }

        protected bool IsLongPress { get; set; }

        protected abstract void TimerProc(object state);
    }
}
