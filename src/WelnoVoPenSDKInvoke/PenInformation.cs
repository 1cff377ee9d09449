using Gardenor.Welnovo;
using System;

namespace WelnoVoPenSDKInvoke
{
    [Serializable]
    /// <summary>
    /// スキズペン情報
    /// </summary>
    public class PenInformation
    {
        /// <summary>
        /// ユーザーID
        /// </summary>
        public string UserID { get; set; }
        /// <summary>
        /// Bluetoothアドレス	
        /// </summary>
        public UInt64 BluetoothAddress { get; set; }
        /// <summary>
        /// 電池容量
        /// </summary>
        public byte Battery { get; set; }
        /// <summary>
        /// 受信感度
        /// </summary>
        public Int16 RSSI { get; set; }
        /// <summary>
        /// 現在のスキズペンの状態
        /// </summary>
        public PenStatus PenStatus { get; set; }
    }
}
