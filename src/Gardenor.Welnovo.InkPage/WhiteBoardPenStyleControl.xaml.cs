/*
 * Marks which colour and size buttons of the whiteboard pen panel are currently selected. On
 * Loaded it subscribes to the static TemplateChangedEvent and applies the pen settings stored on
 * the canvas view model. Each later TemplateChanged event reapplies the marking with the reported
 * colour and size until Unloaded removes the handler. TemplateChange switches each button between
 * the default and selected templates from the control's resources.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 白板笔按钮样式控制类
    /// </summary>
    public partial class WhiteBoardPenStyleControl : UserControl
    {
        /// <summary>
        /// 白板笔按钮样式控制类构造函数
        /// </summary>
	    public WhiteBoardPenStyleControl()
        {
            InitializeComponent();
            // The handler is attached to the static event at Loaded and removed at Unloaded, so
            // the event does not keep an unloaded control alive.
            Unloaded += UserControl_Unloaded;
        }

        /// <summary>
        /// 白板笔按钮样式控制类构事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TemplateChangedEvent_TemplateChanged(object sender, TemplateChangedEventArgs e)
        {
            TemplateChange(e.TipColor, e.Size);
        }

        /// <summary>
        /// 控件加载事件（判断初始值）
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribing here pairs with the removal in UserControl_Unloaded, so the handler is
            // attached again if the control is loaded after an unload.
            TemplateChangedEvent.TemplateChanged += TemplateChangedEvent_TemplateChanged;
            // ViewModel is null until an InkCanvasControl has been constructed; in that case the
            // buttons keep their XAML templates until the first TemplateChanged event.
            if (InkCanvasControl.ViewModel != null)
            {
                Pens.WhiteBoardPen  whiteBoardPen = InkCanvasControl.ViewModel.ConfiguretionModel.WhiteBoardPen;
                if (whiteBoardPen != null)
                {
                    TemplateChange(whiteBoardPen.Color, whiteBoardPen.Size);
                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            TemplateChangedEvent.TemplateChanged -= TemplateChangedEvent_TemplateChanged;
        }

	    /// <summary>
	    /// 样板功能：调用此方法可以对按钮的样式进行调整
	    /// </summary>
	    /// <param name="color">按钮的值（颜色）</param>
	    private void TemplateChange(Color color,double size)
        {
            // The templates are looked up by key on every call; FindResource throws if a key is
            // missing.
            ControlTemplate dTemplate = this.FindResource("DefaultButtonTemplate") as ControlTemplate;
            ControlTemplate sTemplate = this.FindResource("SelectedButtonTemplate") as ControlTemplate;
            Button btn = null;
            foreach (var child in wrapPanel.Children)
            {
                if (child is Button)
                {
                    btn = child as Button;
                    // The colour and the brush are compared by their string form, such as
                    // "#FFFF0000"; a SolidColorBrush's text equals its colour's text, so a button
                    // with a matching solid background gets the selected template.
                    if(color.ToString() == btn.Background.ToString())
                    {
                        btn.Template = sTemplate;
                    }
                    else
                    {
                        btn.Template = dTemplate;
                    }
                }    
            }
            foreach (var child in stackPanel.Children)
            {
                if (child is Button)
                {
                    btn = child as Button;
                    // Size buttons carry their size as CommandParameter text, which is parsed by
                    // Common.CoverterToDouble and compared exactly, so "4" matches a size of 4.0.
                    if (Common.CoverterToDouble(btn.CommandParameter.ToString()) == size)
                    {
                        btn.Template = sTemplate;
                    }
                    else
                    {
                        btn.Template = dTemplate;
                    }
                }
            }
        }
    }
}
