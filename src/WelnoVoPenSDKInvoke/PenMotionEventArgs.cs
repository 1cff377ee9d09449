/*
 * Event data for a motion-button result: the operation type and the mouse mode in effect, both set
 * once in the constructor and read-only afterward.
 */
using System;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペン動作操作イベント引数
    /// </summary>
    public class PenMotionEventArgs : EventArgs
    {
        /// <summary>
        /// 操作種別
        /// </summary>
        public KeyOperationTypes KeyOperationTypes { get; }
        /// <summary>
        /// マウスモード
        /// </summary>
        public SkyMouseTypes SkyMouseTypes { get; }
        /// <summary>
        /// ペン動作操作イベント引数のコンストラクタ
        /// </summary>
        public PenMotionEventArgs(KeyOperationTypes keyOperationTypes, SkyMouseTypes skyMouseTypes)
        {
            this.KeyOperationTypes = keyOperationTypes;
            this.SkyMouseTypes = skyMouseTypes;
        }
    }
}
