namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表演应用网格样式
    /// </summary>
    public enum GriddingType
    {
        /// <summary>
        /// None is 0, so an unset GriddingType field means no grid.
        /// </summary>
        None = 0,//无网格样式
        Gridding = 1,
        /// <summary>
        /// 线样式
        /// </summary>
        Line = 2,
    }
}
