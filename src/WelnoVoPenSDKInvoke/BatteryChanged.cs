namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// ペンのバッテリー情報変更イベントのユーザー側ハンドラ
    /// </summary>
    /// <param name="welnovoPen">バッテリー情報が変更されたペン</param>
    /// <param name="args">イベントデータ</param>
    public delegate void BatteryChangedEventHandler(Gardenor.Welnovo.WelnovoPen welnovoPen, BatteryChangedEventArgs args);

}
