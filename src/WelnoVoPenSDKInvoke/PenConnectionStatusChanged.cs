namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンの接続状態変更イベントのユーザー側ハンドラ
    /// </summary>
    /// <param name="sender">イベント発生源（通常はthis）</param>
    /// <param name="args">イベントデータ</param>
    public delegate void PenConnectionStatusChangedEventHandler(object sender, PenConnectionStatusChangedEventArgs args);
}
