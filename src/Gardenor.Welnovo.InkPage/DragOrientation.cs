namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示控制点、调节点移动的方向类型
    /// </summary>
    [System.Flags]
    public enum DragOrientation : int
    {
        None = 0,//空
        Vertical = 1,//垂直方向，包括上下
        Horizontal = 2,//水平方向，包括左右
        /// <summary>
        /// All equals Vertical | Horizontal, so test a value with HasFlag or a bitwise AND rather
        /// than with equality.
        /// </summary>
        All = 3,//包括水平和垂直方向
    }
}
