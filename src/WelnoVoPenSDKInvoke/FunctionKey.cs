/*
 * Holds one operation type per pen button; the Click handlers set only their own button's field
 * and leave the rest at default.
 */
using Gardenor.Welnovo;
using System;

namespace WelnoVoPenSDKInvoke
{
    [Serializable]
    /// <summary>
    /// ボタン状態を通知する通信管理の機能「
    /// </summary>
    public class FunctionKey
    {
        public KeyOperationTypes EraserKey { get; set; }
        public KeyOperationTypes PageUpKey { get; set; }
        public KeyOperationTypes PageDownKey { get; set; }
        public KeyOperationTypes MotionKey { get; set; }
        public KeyOperationTypes ShortcutKey { get; set; }
    }
}
