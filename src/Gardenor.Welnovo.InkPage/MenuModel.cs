/*
 * Plain state for the tool menu: its orientation and alignment, which submenus are open, whether
 * touch is enabled, which pen is selected, and the background brush of each tool button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    public class MenuModel
    {

        #region 子菜单位置相关
        /// <summary>
        /// 设置菜单的方向
        /// </summary>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// 设置水平方向的位置
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; set; }

        /// <summary>
        /// 设置垂直方向的位置
        /// </summary>
        public VerticalAlignment VerticalAlignment { get; set; }
        #endregion

        #region 子菜单开关相关

        public bool IsEnabledTouch { get; set; }
        /// <summary>
        /// 是否开启通用子菜单
        /// </summary>
        public bool IsCommonSubmenuOpen { get; set; }

        /// <summary>
        /// 是否开启橡皮子菜单
        /// </summary>
        public bool IsEraseSubmenuOpen { get; set; }

        /// <summary>
        /// 是否开启荧光笔里的子菜单
        /// </summary>
        public bool IsHighlighterPenSubmenuOpen { get; set; }

        /// <summary>
        /// 是否开启趣味菜单
        /// </summary>
        public bool IsEnjoySubmenuOpen { get; set; }

        /// <summary>
        /// 是否开启MORE菜单
        /// </summary>
        public bool IsSettingSubmenuOpen { get; set; }

        /// <summary>
        /// true是荧光笔，false是白板笔
        /// </summary>
        public bool IsSelectHightlighter { get; set; }

        /// <summary>
        /// Each tool button has its own background brush: white-board pen, highlighter, eraser,
        /// select and touch.
        /// </summary>
        public Brush WhitePenBackground { get; set; }

        public Brush HighlighterBackground { get; set; }

        public Brush EraserBackground { get; set; }

        public Brush SelectBackground { get; set; }

        public Brush TouchBackground { get; set; }

        /// <summary>
        /// Uses the WPF popup PlacementMode to set where submenus appear relative to their target.
        /// </summary>
        public PlacementMode SubMenuLocation { get; set; }
        #endregion
    }
}
