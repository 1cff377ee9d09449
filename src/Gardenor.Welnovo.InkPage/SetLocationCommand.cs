/*
 * Lays out the toolbar from a location string by setting orientation, alignment and submenu
 * placement on the menu view model, then records the chosen location in the canvas configuration
 * model. Each branch compares against an enum name, so the parameter's text must match that name
 * exactly, case included.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 设置菜单的位置。
    /// </summary>
    internal class SetLocationCommand : IrrevocableCommand
    {
        private readonly MenuViewModel menuViewModel;
        private readonly InkCanvasViewModel inkCanvasViewModel;

        public SetLocationCommand(InkCanvasViewModel inkCanvasViewModel,MenuViewModel menuViewModel)
        {
            this.inkCanvasViewModel = inkCanvasViewModel;
            this.menuViewModel = menuViewModel;
        }

        /// <summary>
        /// 设置菜单布局。
        /// </summary>
        public override void Execute(object parameter)
        {
            // A null parameter throws here, before any menu setting changes.
            string locationString = parameter.ToString();
            // Unrecognised strings lay the menu out with unchanged settings but save it as Bottom.
            MenuLocation location = MenuLocation.Bottom;

            // Each matched branch sets the same four menu properties, so a layout never mixes
            // settings from two locations.
            if (locationString == MenuLocation.Top.ToString())
            {
                this.menuViewModel.Orientation = Orientation.Horizontal;
                this.menuViewModel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                this.menuViewModel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                // A top toolbar opens its submenus below itself.
                this.menuViewModel.PlacementMode = PlacementMode.Bottom;
                location = MenuLocation.Top;
            }
            else if (locationString == MenuLocation.Bottom.ToString())
            {
                this.menuViewModel.Orientation = Orientation.Horizontal;
                this.menuViewModel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                this.menuViewModel.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                // The bottom toolbar opens its submenus upward.
                this.menuViewModel.PlacementMode = PlacementMode.Top;
            }
            else if (locationString == MenuLocation.Left.ToString())
            {
                // Side toolbars stack their buttons vertically and are centred along the edge they
                // sit on.
                this.menuViewModel.Orientation = Orientation.Vertical;
                this.menuViewModel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                this.menuViewModel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                // Submenus open toward the screen's centre: to the right of a left toolbar and to
                // the left of a right one.
                this.menuViewModel.PlacementMode = PlacementMode.Right;
                location = MenuLocation.Left;
            }
            else if (locationString == MenuLocation.Right.ToString())
            {
                this.menuViewModel.Orientation = Orientation.Vertical;
                this.menuViewModel.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                this.menuViewModel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                this.menuViewModel.PlacementMode = PlacementMode.Left;
                location = MenuLocation.Right;
            }

            // This is written on every call, even when no branch matched; for example, "Right"
            // reaches here as MenuLocation.Right.
            this.inkCanvasViewModel.ConfiguretionModel.MenuLocation = location;
        }
    }

}
