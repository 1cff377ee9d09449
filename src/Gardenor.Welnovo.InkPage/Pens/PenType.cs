/*
 * Lists pen kinds; None is zero, the default for unset fields.
 */
namespace Gardenor.Welnovo.InkPage.Pens
{
    /// <summary>
    /// 笔类型
    /// </summary>
    public enum PenType
    {
        None = 0,
        WhiteBoardPen = 1,
        HighlighterPen = 2
    }
}
