namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ユーザが設定可能なスキャン設定のクラス
    /// </summary>
    public class WelnovoPenSetting
    {
        /// <summary>
        /// スキャンする信号強度を設定する
        /// </summary>
        public short RSSI
        {
            // Signal strength threshold for scanning; no range is enforced here.
            set; get;
        }

        /// <summary>
        /// スキャンしたペンを管理する最大数
        /// </summary>
        public int MaxCount
        {
            // Upper bound on managed scanned pens; not validated here.
            set; get;
        }
    }
}
