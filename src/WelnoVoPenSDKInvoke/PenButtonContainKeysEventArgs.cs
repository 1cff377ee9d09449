/*
 * Event data pairing a button status with the key pair of the press; both are set once in the
 * constructor and are read-only afterward, with the array kept as passed.
 */
using System;
using Gardenor.Welnovo;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンボタンKeyコードイベント引数
    /// </summary>
    public sealed class PenButtonContainKeysEventArgs : EventArgs
    {
        /// <summary>
        /// ボタン状態
        /// </summary>
        public FunctionKey FunctionKeyStatus { get; }
        /// <summary>
        /// HIDキー
        /// </summary>
        public HIDKeys[] Keys { get; }
        /// <summary>
        /// ペンボタンKeyコードイベント引数のコンストラクタ
        /// </summary>
        public PenButtonContainKeysEventArgs(FunctionKey functionKey, HIDKeys[] keys)
        {
            FunctionKeyStatus = functionKey;
            Keys = keys;
        }
    }
}
