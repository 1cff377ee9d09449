/*
 * Event data carrying a pen's new user ID, fixed at construction, together with the delegate that
 * receives it along with the pen.
 */
using System;

namespace WelnoVoPenSDKInvoke
{
    public sealed class UserIdChangedEvnetArgs : EventArgs
    {
        public string UserId { get; }

        public UserIdChangedEvnetArgs(string userId)
        {
            this.UserId = userId;
        }
    }

    /// <summary>
    /// ペンのユーザーID変更イベントのユーザー側ハンドラ
    /// </summary>
    /// <param name="welnovoPen">ユーザーIDが変更されたペン</param>
    /// <param name="args">イベントデータ</param>
    public delegate void UserIdChangedEvnetHandler(Gardenor.Welnovo.WelnovoPen welnovoPen, UserIdChangedEvnetArgs args);
}
