namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンのトップが上向き状態情報変更イベントのユーザー側ハンドラ
    /// </summary>
    /// <param name="welnovoPen">トップの状態が変更されたペン</param>
    /// <param name="args">イベントデータ</param>
    public delegate void PenUprightEventHandler(Gardenor.Welnovo.WelnovoPen welnovoPen, PenUprightEventArgs args);
}
