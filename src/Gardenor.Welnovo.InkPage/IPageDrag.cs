using System;
using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 接口，拖拽命令的抽象行为，
    /// </summary>
    public interface IPageDrag
    {
        /// <summary>
        /// 页面被拖拽的元素
        /// </summary>
        FrameworkElement Element { get; set; }

        /// <summary>
        /// 拖拽行为
        /// </summary>
        /// <param name="transformX"></param>
        /// <param name="transformY"></param>
        void Action(double transformX, double transformY);

        /// <summary>
        /// 拖拽完成
        /// </summary>
        void Completed();
    }

    /// <summary>
    /// 接口，拖拽状态下的扩展缩小行为
    /// </summary>
    public interface IPageExtend
    {
        /// <summary>
        /// 扩展行为，
        /// </summary>
        /// <param name="extendSize">扩展的大小，可以为负数，表示缩小</param>
        void Extend(double extendSize);
    }
}
