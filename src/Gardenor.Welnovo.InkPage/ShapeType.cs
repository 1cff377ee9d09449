using System;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 绘制的图形类型
    /// </summary>
    public enum ShapeType : Byte
    {
        /// <summary>
        /// 空类型
        /// </summary>
        None = 0,
        /// <summary>
        /// 椭圆
        /// </summary>
        Ellipse = 1,
        /// <summary>
        /// 矩形
        /// </summary>
        Rectangle = 2,
        /// <summary>
        /// 直线
        /// </summary>
        Line = 3,
        /// <summary>
        /// 三角形
        /// </summary>
        RightTriangle = 4,
        /// <summary>
        /// 等腰三角形
        /// </summary>
        IsoscelesTriangle = 5,
        /// <summary>
        /// 箭头形状
        /// </summary>
        Arrows = 6,
        /// <summary>
        /// 曲线
        /// </summary>
        Curve = 7
    }
}
