/*
 * Pen connection states as byte values; each non-zero state is a distinct single bit.
 */
using Gardenor.Welnovo;
using System;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンの有効な状態、動きを表現する値の定義
    /// </summary>
    [Serializable]
    public enum PenStatus : byte
    {
        Unknown = 0x00,
        Broadcast = 0x01,
        Connecting = 0x02,
        Connected = 0x04,
        Disconnected = 0x08
    }
}
