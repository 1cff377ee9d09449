using System;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// 電池容量変更イベント引数
    /// </summary>
    public sealed class BatteryChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 電池容量
        /// </summary>
        public int Battery { get; set; }
        /// <summary>
        /// 電池容量変更イベント引数のコンストラクタ
        /// </summary>
        public BatteryChangedEventArgs(byte bttery)
        {
            // The byte is widened to int here, so Battery holds 0 to 255 even though the setter
            // accepts any int later.
            this.Battery = bttery;
        }

    }
}
