/*
 * Event data holding only the operation type of an upright gesture, set once in the constructor
 * and read-only afterward.
 */
using System;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペン直立イベント引数
    /// </summary>
    public sealed class PenUprightEventArgs : EventArgs
    {
        /// <summary>
        /// 操作種別
        /// </summary>
        public KeyOperationTypes KeyOperationTypes { get; }
        /// <summary>
        /// ペン直立イベント引数のコンストラクタ
        /// </summary>
        public PenUprightEventArgs(KeyOperationTypes keyOperationTypes)
        {
            this.KeyOperationTypes = keyOperationTypes;
        }
    }
}
