using System.Threading;
using Gardenor.Welnovo;

namespace WelnoVoPenSDKInvoke
{
    internal abstract class ButtonPressTypeBaseClass
    {
        /// <summary>
        /// Timer period in milliseconds; spans given in milliseconds are divided by it to get tick
        /// counts.
        /// </summary>
        protected ushort ClickSpanUnit = 8;
        /// <summary>
        /// シングルクリック検出閾値
        /// </summary>
        protected ushort singleClickSpanTick = 0;
        /// <summary>
        /// ダブルクリック検出闘値
        /// </summary>
        protected ushort doubleClickSpanTick = 0;
        /// <summary>
        /// 長押し検出閾値
        /// </summary>
        protected ushort longPressSpanTick = 0;
        /// <summary>
        /// ボタンダウンカウンタ
        /// </summary>
        protected int downCount = 0;
        /// <summary>
        /// ボタンアップカウンタ
        /// </summary>
        protected int upCount = 0;
        /// <summary>
        /// クリック
        /// </summary>
        protected bool isClick = false;
        /// <summary>
        /// 長押し
        /// </summary>
        protected bool isLongPress = false;
        /// <summary>
        /// 時間計測タイマ
        /// </summary>
        protected Timer timer = null;
        /// <summary>
        /// Guards the counters and the timer between the report thread and the timer callback.
        /// </summary>
        protected readonly object lockObject = new object();

        protected WelnovoPen welnovoPen = null;

        protected ButtonFlags buttonFlags = ButtonFlags.None;

        /// <summary>
        /// シングルクリックイベント
        /// </summary>
        protected KeyOperationTypes singleClickType = KeyOperationTypes.None;

        /// <summary>
        /// Runs on a thread-pool thread every ClickSpanUnit milliseconds while the timer exists.
        /// </summary>
        protected abstract void TimerProc(object state);

        /// <summary>
        /// タイマを停止する
        /// </summary>
        protected void TimerStop()
        {
            if (timer != null)
            {
                // Disposing and clearing means a later TimerStop call does nothing, and a new
                // click can start a fresh timer.
                timer.Dispose();
                timer = null;
                singleClickType = KeyOperationTypes.None;
            }
        }
    }
}
