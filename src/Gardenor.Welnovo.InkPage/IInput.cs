/*
 * Declares the Down, Move and Up input contract on WPF InputEventArgs, and enums for ink tool,
 * save format and menu position.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 输入行为接口
    /// </summary>
    public interface IInput
    {
        void Down(object sender, InputEventArgs e);
        void Move(object sender, InputEventArgs e);
        void Up(object sender, InputEventArgs e);
    }

    /// <summary>
    /// 墨迹工具的类型枚举
    /// </summary>
    public enum InkCanvasInputMode
    {
        /// <summary>
        /// As the zero value, None is the default of an unset InkCanvasInputMode.
        /// </summary>
        None,
        Ink,
        Erase,
        Select,
    }

    public enum SaveType
    {
        PNG,
        SVG,
        QRCode
    }

    public enum MenuLocation
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
