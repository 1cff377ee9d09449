using System;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンボタンイベント引数
    /// </summary>
    public sealed class PenButtonEventArgs : EventArgs
    {
        /// <summary>
        /// ボタン状態
        /// </summary>
        public FunctionKey FunctionKey { get; set; }
        /// <summary>
        /// ペンボタンイベント引数のコンストラクタ
        /// </summary>
        public PenButtonEventArgs(FunctionKey functionKey)
        {
            // The FunctionKey is stored by reference; only the member for the pressed button is
            // set by the button classes.
            this.FunctionKey = functionKey;
        }
    }
}
