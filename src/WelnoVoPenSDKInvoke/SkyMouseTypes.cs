/*
 * Presentation tool modes, numbered 0 to 3.
 */
namespace WelnoVoPenSDKInvoke
{
    /// <summary>
    /// プレゼンツール機能のタイプを表す列挙体
    /// </summary>
    public enum SkyMouseTypes
    {
        Spotlight = 0,
        Magnifier = 1,
        LaserRedDot = 2,
        Mouse = 3
    }
}
