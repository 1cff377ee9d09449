/*
 * Event data carrying the pen information for a connection status change, assigned once in the
 * constructor and exposed read-only.
 */
using System;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// 接続状態変更イベント引数
    /// </summary>
    public sealed class PenConnectionStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// スキズペン情報
        /// </summary>
        public PenInformation PenInformation { get; }
        /// <summary>
        /// 接続状態変更イベント引数のコンストラクタ
        /// </summary>
        public PenConnectionStatusChangedEventArgs(PenInformation penInformation)
        {
            this.PenInformation = penInformation;
        }
    }
}
