namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// モーション（ペンの状態、方向、速度）イベントのユーザー側ハンドラ
    /// </summary>
    /// <param name="welnovoPen">イベントが発生したペン</param>
    /// <param name="args">イベントデータ</param>
    public delegate void PenMotionEventHandler(Gardenor.Welnovo.WelnovoPen welnovoPen, PenMotionEventArgs args);
}
