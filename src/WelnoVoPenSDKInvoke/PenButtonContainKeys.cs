namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// 機能キー付きのボタンイベントハンドラ
    /// </summary>
    /// <param name="welnovoPen">イベントが発生したペン</param>
    /// <param name="args">イベントデータ</param>
    public delegate void PenButtonContainKeysEventHandler(Gardenor.Welnovo.WelnovoPen welnovoPen, PenButtonContainKeysEventArgs args);
}
