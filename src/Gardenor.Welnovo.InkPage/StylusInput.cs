/*
 * Turns stylus and touch contacts into ink strokes, one stroke per device Id, so several contacts
 * can draw at once. Down starts a stroke and adds it to the canvas immediately so it is visible
 * while drawing. Move appends points to that device's stroke, and Up passes the finished stroke to
 * InsertStrokeCommand and forgets the device. The map from device Id to the stroke in progress is
 * static, so all instances share it.
 */
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示手写笔输入功能
    /// </summary>
    internal class StylusInput : IInput
    {
        /// <summary>
        /// 保存设备 Id 与对应 <see cref="Stroke"/> 的映射关系
        /// </summary>
        public static readonly Dictionary<int, Stroke> StrokesDictionary = new Dictionary<int, Stroke>();

        private readonly InkCanvasViewModel inkCanvasViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="StylusInput"/> class.
        /// </summary>
        /// <param name="viewModel">绘图控件的数据模型</param>
        public StylusInput(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        /// <inheritdoc/>
        public void Down(object sender, InputEventArgs e)
        {
            StylusEventArgs stylusEventArgs = e as StylusEventArgs;

            if (!this.IsStylusInk(stylusEventArgs))
            {
                return;
            }

            // Touch contacts draw only when IsEnabledTouch is set; other tablet device types are
            // not affected by this check.
            if (stylusEventArgs.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch && !this.inkCanvasViewModel.IsEnabledTouch)
            {
                return;
            }

            this.inkCanvasViewModel.HideSelectionMenuControl();

            if (!StrokesDictionary.ContainsKey(stylusEventArgs.StylusDevice.Id))
            {
                // A second Down from a device that already has a stroke in progress is ignored.
                // The drawing attributes are cloned from InkCanvasControl.ViewModel, so later pen
                // changes do not alter a stroke once it has started.
                Stroke stroke = new Stroke(stylusEventArgs.GetStylusPoints(this.inkCanvasViewModel.InkPageInkCanvas),
                     InkCanvasControl.ViewModel.DrawingAttributes.Clone());

                this.inkCanvasViewModel.Strokes.Add(stroke);
                StrokesDictionary.Add(stylusEventArgs.StylusDevice.Id, stroke);
            }
        }

        /// <inheritdoc/>
        public void Move(object sender, InputEventArgs e)
        {
            StylusEventArgs stylusEventArgs = e as StylusEventArgs;

            if (!this.IsStylusInk(stylusEventArgs))
            {
                return;
            }

            if (stylusEventArgs.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch && !this.inkCanvasViewModel.IsEnabledTouch)
            {
                return;
            }

            if (StrokesDictionary.ContainsKey(stylusEventArgs.StylusDevice.Id))
            {
                // Points are appended to the stroke that is already on the canvas, so it grows as
                // the contact moves; moves from a device with no started stroke are dropped.
                StrokesDictionary[stylusEventArgs.StylusDevice.Id].StylusPoints.Add(stylusEventArgs.GetStylusPoints((this.inkCanvasViewModel.InkPageInkCanvas)));
            }
        }

        /// <inheritdoc/>
        public void Up(object sender, InputEventArgs e)
        {
            StylusEventArgs stylusEventArgs = e as StylusEventArgs;

            // Up does not repeat the touch check, because an entry exists only if Down accepted
            // the contact.
            if (this.IsStylusInk(stylusEventArgs))
            {
                int key = stylusEventArgs.StylusDevice.Id;

                if (StrokesDictionary.ContainsKey(key))
                {
                    Stroke stroke = StrokesDictionary[key];

                    // The stroke is already in Strokes from Down. It is passed to
                    // InsertStrokeCommand with the canvas, and then the device entry is removed so
                    // the next Down from the same Id starts a new stroke.
                    InsertStrokeCommand command = new InsertStrokeCommand(this.inkCanvasViewModel.InkPageInkCanvas);

                    command.Execute(stroke);

                    StrokesDictionary.Remove(key);
                }
            }
        }

        /// <summary>
        /// Ink is drawn only in Ink mode with shape insertion off, and never with an inverted
        /// stylus, which reports that its eraser end is in use.
        /// </summary>
        private bool IsStylusInk(StylusEventArgs e)
        {
            if (this.inkCanvasViewModel.IsInsertShape || this.inkCanvasViewModel.InputMode != InkCanvasInputMode.Ink)
            {
                return false;
            }

            if (e.Inverted)
            {
                return false;
            }

            return true;
        }
    }
}
