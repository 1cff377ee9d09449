using Gardenor.Welnovo;

namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペアリング完了後の情報を保持するクラス
    /// </summary>
    public class BoundPen
    {
        /// <summary>
        /// ペンのBLE固有情報
        /// </summary>
        public ulong BluetoothAddress
        {
            // Used as the key that ties the pen to its user ID.
            set; get;
        }

        /// <summary>
        /// ペンのユーザーID
        /// </summary>
        public string UserID
        {
            // May be null when no ID is bound.
            set; get;
        }

    }   // class_end
}
