namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンのボタンイベントハンドラ
    /// </summary>
    /// <param name="welnovoPen">イベントが発生したペン</param>
    /// <param name="args">イベントデータ</param>
    public delegate void PenButtonEventHandler(Gardenor.Welnovo.WelnovoPen welnovoPen, PenButtonEventArgs args);

}
