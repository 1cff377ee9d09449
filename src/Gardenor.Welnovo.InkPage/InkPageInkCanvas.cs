/*
 * Extends InkCanvas with its own selection of strokes and InkPageImage children. The selection is
 * drawn as a dashed rectangle, with an almost transparent move thumb over it and a corner scale
 * thumb. Mouse input drives click selection, a rubber-band select in Select mode, stroke erasing
 * and shape drawing through GeometryManager. Touch does the same when TouchEnabled, and a long
 * press, timed by a DispatcherTimer, lets touch move the selection. Every change of selection goes
 * through Select, which recomputes bounds, rebuilds the visuals and raises SelectionChanging.
 * Drags raise Moving or Resizing per step, then Moved or Resized with the rects kept in the shared
 * oldRect and newRect fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;


namespace Gardenor.Welnovo.InkPage
{
    public class InkPageInkCanvas:InkCanvas
    {
        // SelectedRect
        private Rectangle SelectionRect;
        /// <summary>
        /// Strokes in the current selection. Select stores the collection it is given, so drags
        /// transform those same stroke objects.
        /// </summary>
        public StrokeCollection SelectionStrokes { get; private set; } = new StrokeCollection();
        /// <summary>
        /// UI elements in the current selection. Only InkPageImage entries take part in bounds,
        /// moves and scaling.
        /// </summary>
        public List<UIElement> SelectionUIElments { get; private set; } = new List<UIElement>();
        /// <summary>
        /// Rubber-band rectangle shown in Select mode between mouse press and release.
        /// </summary>
        private Rectangle tempRectangle;
        /// <summary>
        /// Covers the padded selection area at 0.01 opacity, so a drag anywhere on it moves the
        /// selection.
        /// </summary>
        private Thumb activeTranslateThumb;
        /// <summary>
        /// 16-unit handle at the bottom-right corner that scales the selection. It is removed when
        /// more than one UI element is selected.
        /// </summary>
        private Thumb activeScaleThumb;

        //DependentyProperty
        public static DependencyProperty TouchEnabledProperty = DependencyProperty.Register("TouchEnabled", typeof(bool), typeof(InkPageInkCanvas), new PropertyMetadata(false));
        /// <summary>
        /// When true, a plain mouse press outside Erase mode skips click selection, the rubber band
        /// and shape drawing, and touch handles erasing, shape drawing and long-press moves
        /// instead.
        /// </summary>
        public bool TouchEnabled
        {
            get { return (bool)GetValue(TouchEnabledProperty); }
            set { SetValue(TouchEnabledProperty, value); }
        }
        public static DependencyProperty InsertShapeEnabledProperty = DependencyProperty.Register("InsertShapeEnabled", typeof(bool), typeof(InkPageInkCanvas), new PropertyMetadata(false));
        /// <summary>
        /// When true, press and move pass the down point and the current point to GeometryManager
        /// to draw a shape.
        /// </summary>
        public bool InsertShapeEnabled
        {
            get { return (bool)GetValue(InsertShapeEnabledProperty); }
            set { SetValue(InsertShapeEnabledProperty, value); }
        }

        public static DependencyProperty InputModeProperty = DependencyProperty.Register("InputMode", typeof(InkCanvasInputMode), typeof(InkPageInkCanvas), new PropertyMetadata(InkCanvasInputMode.None));
        /// <summary>
        /// Select turns press, drag and release into a rubber-band selection. Erase removes strokes
        /// under the pointer while it is pressed.
        /// </summary>
        public InkCanvasInputMode InputMode
        {
            get { return (InkCanvasInputMode)GetValue(InputModeProperty); }
            set { SetValue(InputModeProperty, value); }
        }
        public GeometryManager GeometryManager { get; private set;}
        
        //pri
        private bool isMouseDown;
        private bool isTouchDown;
        private System.Windows.Point downPoint;
        /// <summary>
        /// Selection bounds at the start of a drag or long press, paired with newRect in the Moved
        /// and Resized events.
        /// </summary>
        private Rect oldRect;
        private Rect newRect;
        /// <summary>
        /// Ticks every 180 ms while a touch is held. The second tick, about 360 ms after touch
        /// down, counts as a long press.
        /// </summary>
        private DispatcherTimer longPressTimer;
        /// <summary>
        /// Ticks since the timer started. It is reset to 0 whenever the timer stops.
        /// </summary>
        private int counter;
        /// <summary>
        /// Set once a long press has selected something. While it is true, touch moves drag the
        /// selection instead of cancelling the timer.
        /// </summary>
        private bool isMove;

        public InkPageInkCanvas():base()
        {
            InitializeComponent();
            // Built after InitializeComponent with the canvas's current Strokes and
            // DefaultDrawingAttributes.
            this.GeometryManager = new GeometryManager(this.Strokes, this.DefaultDrawingAttributes);
        }

        /// <summary>
        /// Raised at the end of every Select call, after the visuals are rebuilt, so it also fires
        /// on each step of a drag.
        /// </summary>
        public event EventHandler<InkPageInkCanvasSelectionChangingEventArgs> SelectionChanging;
        protected virtual void OnSelectionChanging(InkPageInkCanvasSelectionChangingEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            SelectionChanging?.Invoke(this, e);
        }
        public event EventHandler<InkPageInkCanvasSelectionEditingEventArgs> SelectionMoving;
        protected virtual void OnSelectionMoving(InkPageInkCanvasSelectionEditingEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            SelectionMoving?.Invoke(this, e);
        }
        public event EventHandler<InkPageInkCanvasSelectionEditingEventArgs> SelectionMoved;
        protected virtual void OnSelectionMoved(InkPageInkCanvasSelectionEditingEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            SelectionMoved?.Invoke(this, e);
        }
        public event EventHandler<InkPageInkCanvasSelectionEditingEventArgs> SelectionResizing;
        protected virtual void OnSelectionResizing(InkPageInkCanvasSelectionEditingEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            SelectionResizing?.Invoke(this, e);
        }
        public event EventHandler<InkPageInkCanvasSelectionEditingEventArgs> SelectionResized;
        protected virtual void OnSelectionResized(InkPageInkCanvasSelectionEditingEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            SelectionResized?.Invoke(this, e);
        }

        /// <summary>
        /// Maps each corner of sourceRect onto targetRect. Example: source 10,10 20x20 and target
        /// 30,10 40x40 give scale 2, offset x 30-20=10 and offset y 10-20=-10, so the point 10,10
        /// maps to 30,10.
        /// </summary>
        public static Matrix MapRectToRect(Rect sourceRect, Rect targetRect)
        {
            // calculate scale values in x and y dimensions
            double xScale = targetRect.Width / sourceRect.Width;
            double left = targetRect.Left - xScale * sourceRect.Left;
            double yScale = targetRect.Height / sourceRect.Height;
            double top = targetRect.Top - yScale * sourceRect.Top;
            return new Matrix(xScale, 0, 0, yScale, left, top);
        }

        public void Select(StrokeCollection strokes)
        {
            this.Select(strokes, new List<UIElement>());
        }

        public void Select(IEnumerable<UIElement> uIElements)
        {
            this.Select(new StrokeCollection(), uIElements);
        }

        /// <summary>
        /// A List&lt;UIElement&gt; is stored as it is; any other sequence is copied into a new
        /// list.
        /// </summary>
        public void Select(StrokeCollection strokes, IEnumerable<UIElement> uIElements)
        {
            // Bounds come from the arguments. An empty selection gives all-zero bounds, so
            // CreateSelectionRect hides the visuals.
            SelectionStrokes = strokes;
            SelectionUIElments = uIElements as List<UIElement> ?? uIElements.ToList();
            CreateSelectionRect(GetSelectionRect(strokes, uIElements));
            this.OnSelectionChanging(new InkPageInkCanvasSelectionChangingEventArgs(strokes, uIElements));
        }
        
        /// <summary>
        /// True only when the point lies strictly inside the shown selection rectangle and on no
        /// stroke, so pressing a stroke counts as outside and leads to reselection.
        /// </summary>
        public bool IsClickInSelectionRect(Point point)
        {
            double left = GetLeft(SelectionRect);
            double top = GetTop(SelectionRect);

            // bounding rect hit?
            if ((point.X > left) &&
                (point.X < left + SelectionRect.Width) &&
                (point.Y > top) &&
                (point.Y < top + SelectionRect.Height))
            {
                // Any stroke of the canvas under the point makes this false, whether it is
                // selected or not.
                if (Strokes.HitTest(point).Count > 0) return false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Takes the union of the stroke bounds and the bounds of each InkPageImage. Non-image
        /// elements are ignored.
        /// </summary>
        public Rect GetSelectionRect(StrokeCollection strokes, IEnumerable<UIElement> uIElements)
        {
            // Stays 0,0,0,0 when there are no strokes, which the zero checks below rely on.
            Rect newRect = new Rect();

            if (strokes.Count > 0) newRect = strokes.GetBounds();
            double left = newRect.X;
            double top = newRect.Y;
            double right = newRect.Right;
            double bottom = newRect.Bottom;
            double width = newRect.Width;
            double height = newRect.Height;

            foreach (UIElement element in uIElements)
            {
                if (element is InkPageImage)
                {
                    InkPageImage image = element as InkPageImage;
                    // A left or top of 0 is taken as unset, so with no strokes the first image's
                    // edge replaces it; otherwise the smaller edge wins. Example: strokes 10,10 to
                    // 50,40 and an image 30,20 to 80,60 give 10,10 with width 70 and height 50.
                    if (left != 0)
                    {
                        left = left < image.Left ? left : image.Left;
                    }
                    else
                    {
                        left = image.Left;
                    }
                    if (top != 0)
                    {
                        top = top < image.Top ? top : image.Top;
                    }
                    else
                    {
                        top = image.Top;
                    }
                    right = right > image.Right ? right : image.Right;
                    bottom = bottom > image.Bottom ? bottom : image.Bottom;
                    width = right - left;
                    height = bottom - top;
                }
            }
            // A single element with no strokes uses the image's own position and size.
            if (uIElements.Count() == 1 && strokes.Count <= 0)
            {
                InkPageImage image = uIElements.First() as InkPageImage;
                left = image.Left;
                top = image.Top;
                width = image.Width;
                height = image.Height;
            }


            return new Rect(left, top, width, height);
        }

        // pri
        private void InitializeComponent()
        {
            int size = 0;
            SelectionRect = new Rectangle()
            {
                Fill = new SolidColorBrush(Color.FromArgb(75, 255, 255, 255)),
                Stroke = Brushes.Blue,
                StrokeThickness = 2,
                StrokeDashArray = new System.Windows.Media.DoubleCollection() { 3, 3 },
                Width = size,
                Height = size
            };
            activeTranslateThumb = new Thumb() { Width = size, Height = size, Opacity = 0.01 };
            activeTranslateThumb.DragStarted += ActiveTranslateThumb_DragStarted;
            activeTranslateThumb.DragDelta += ActiveTransLateThumb_DragDelta;
            activeTranslateThumb.DragCompleted += ActiveTranslateThumb_DragCompleted;

            activeScaleThumb = new Thumb()
            {
                Width = 16,
                Height = 16,
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1)
            };
            activeScaleThumb.DragStarted += ScaleThumb_DragStarted;
            activeScaleThumb.DragDelta += ScaleThumb_DragDelta;
            activeScaleThumb.DragCompleted += ScaleThumb_DragCompleted;

            tempRectangle = new Rectangle()
            {
                Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)),
                Stroke = Brushes.Blue,
                StrokeThickness = 2,
                StrokeDashArray = new System.Windows.Media.DoubleCollection() { 3, 3 }
            };

            longPressTimer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(180),
                IsEnabled = true
            };
            longPressTimer.Tick += LongPressTimer_Tick;
            longPressTimer.Stop();
        }
        /// <summary>
        /// On the second tick the timer stops itself. If the press began outside the selection, it
        /// selects what lies under the down point, makes touch moves drag it and records oldRect
        /// for the SelectionMoved raised in OnTouchUp.
        /// </summary>
        private void LongPressTimer_Tick(object sender, EventArgs e)
        {
            counter++;
            if (counter >= 2)
            {
                counter = 0;
                longPressTimer.Stop();
                if (!IsClickInSelectionRect(downPoint))
                {
                    ClickSelectElement(downPoint);
                    isMove = true;
                    oldRect = GetSelectionRect(SelectionStrokes, SelectionUIElments);
                }
            }
        }

        // resizethumb
        private void ActiveTranslateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Recorded once per drag, so SelectionMoved reports the total movement while each
            // DragDelta reports only its own step.
            oldRect = GetSelectionRect(SelectionStrokes, SelectionUIElments);
        }
        /// <summary>
        /// Moves the strokes by the drag delta inside UpdateSelectionRect, which may clamp the
        /// position to the screen, and then the images to the same clamped position.
        /// </summary>
        private void ActiveTransLateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Rect rect = GetSelectionRect(SelectionStrokes, SelectionUIElments);
            // Example: rect 100,50 40x20 dragged by -120,0 gives X -20, which UpdateSelectionRect
            // clamps to 0, so the step moves everything by -100.
            Rect newRect = new Rect(rect.X + e.HorizontalChange, rect.Y + e.VerticalChange, rect.Width, rect.Height);
            UpdateSelectionRect(rect, ref newRect);
            foreach (var uIElment in SelectionUIElments)
            {
                if (uIElment is InkPageImage)
                {
                    // Uses the same source and clamped rect as the strokes, so images and strokes
                    // stay together. Equal sizes make this a pure translation.
                    Matrix matrix = MapRectToRect(rect, newRect);
                    (uIElment as InkPageImage).Transform(matrix);
                }
            }


            // Reselecting recomputes the bounds and repositions the rectangle and thumbs around
            // the moved items.
            Select(SelectionStrokes, SelectionUIElments);

            this.OnSelectionMoving(new InkPageInkCanvasSelectionEditingEventArgs(rect, newRect));
        }
        private void ActiveTranslateThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            newRect = GetSelectionRect(SelectionStrokes, SelectionUIElments);

            this.OnSelectionMoved(new InkPageInkCanvasSelectionEditingEventArgs(oldRect, newRect));
        }
        private void ScaleThumb_DragStarted(object sender, DragStartedEventArgs e)
        {

            oldRect = GetSelectionRect(SelectionStrokes, SelectionUIElments);
        }
        private void ScaleThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Rect rect = GetSelectionRect(SelectionStrokes, SelectionUIElments);
            double width = rect.Width + e.HorizontalChange;
            // A zero or negative width is ignored, so the selection can't collapse or flip.
            if (width <= 0)
            {
                return;
            }
            // The height follows the width's proportion to keep the aspect ratio, with the
            // top-left fixed. Example: 200x100 dragged by +50 gives 250 wide, proportion 1.25,
            // height 125.
            double proportion = width / rect.Width;
            Rect newRect = new Rect(rect.Left, rect.Top, width, rect.Height * proportion);
            Matrix matrix = MapRectToRect(rect, newRect);

            // Strokes scale about the rect's top-left through the mapping matrix.
            SelectionStrokes.Transform(matrix, false);
            // Images receive only the uniform proportion, with no offset term.
            foreach (var element in SelectionUIElments)
            {
                if (element is InkPageImage)
                {
                    (element as InkPageImage).Transform(new Matrix(proportion, 0, 0, proportion, 0, 0));
                }
            }

            // Raised before Select here, whereas the move handlers raise Moving after reselecting.
            this.OnSelectionResizing(new InkPageInkCanvasSelectionEditingEventArgs(rect, newRect));

            Select(SelectionStrokes, SelectionUIElments);
        }
        private void ScaleThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            newRect = GetSelectionRect(SelectionStrokes, SelectionUIElments);

            this.OnSelectionResized(new InkPageInkCanvasSelectionEditingEventArgs(oldRect, newRect));
        }

        // selectrect
        private void CreateSelectionRect(Rect rect)
        {
            // All-zero bounds mean nothing is selected. The visuals are shrunk and removed, and
            // manipulation is set to the inverse of TouchEnabled.
            if (rect.X == 0 && rect.Y == 0 && rect.Width == 0 && rect.Height == 0)
            {
                SelectionRect.Width = SelectionRect.Height = 0;
                if (this.Children.Contains(SelectionRect))
                {
                    Children.Remove(SelectionRect);
                }
                activeTranslateThumb.Width = activeTranslateThumb.Height = 0;
                if (Children.Contains(activeTranslateThumb))
                {
                    Children.Remove(activeTranslateThumb);
                }
                if (Children.Contains(activeScaleThumb))
                {
                    Children.Remove(activeScaleThumb);
                }

                this.IsManipulationEnabled = !TouchEnabled;
               
                return;
            }

            // Pads 5 units on each side. Example: bounds 100,50 40x20 give a rectangle at 95,45
            // that is 50x30.
            double width = rect.Width + 10;
            double height = rect.Height + 10;
            double left = rect.Left - 5;
            double top = rect.Top - 5;

            SetLeft(SelectionRect, left);
            SetTop(SelectionRect, top);
            SelectionRect.Width = width;
            SelectionRect.Height = height;

            SetLeft(activeTranslateThumb, left);
            SetTop(this.activeTranslateThumb, top);
            this.activeTranslateThumb.Width = width;
            this.activeTranslateThumb.Height = height;

            // Places the 16-unit thumb 12 units in from the padded corner, so it overhangs by 4.
            // With the example above it sits at 133,63.
            SetLeft(activeScaleThumb, left + width - 12);
            SetTop(activeScaleThumb, top + height - 12);

            if (!Children.Contains(SelectionRect))
            {
                Children.Add(SelectionRect);
            }
            if (!Children.Contains(activeTranslateThumb))
            {
                Children.Add(activeTranslateThumb);
            }
            if (!Children.Contains(activeScaleThumb))
            {
                Children.Add(activeScaleThumb);
            }

            // With more than one element there is no scale thumb, and the method returns before
            // manipulation is changed.
            if (SelectionUIElments.Count > 1)
            {
                Children.Remove(activeScaleThumb);
                return;
            }

            // Manipulation stays off while a selection with at most one element is shown.
            this.IsManipulationEnabled = false;
        }
        /// <summary>
        /// Keeps the moved rect inside x from 0 to Common.ScreenWidth and y of 0 or more, then
        /// applies the resulting move to the selected strokes and gives the kept rect back in
        /// finalRect. There is no bottom limit.
        /// </summary>
        private void UpdateSelectionRect(Rect sourceRect, ref Rect finalRect)
        {
            // Example: with ScreenWidth 1000, a rect at X 950 that is 100 wide has right edge
            // 1050, so X becomes 900. Y is clamped only at 0.
            if (finalRect.X < 0)
            {
                finalRect.X = 0;
            }
            else if (finalRect.Right > Common.ScreenWidth)
            {
                finalRect.X = Common.ScreenWidth - finalRect.Width;
            }
            if (finalRect.Y < 0)
            {
                finalRect.Y = 0;
            }
            // Moves only the strokes. Callers apply the same source and final rects to the images.
            Matrix matrix = MapRectToRect(sourceRect, finalRect);
            SelectionStrokes.Transform(matrix, true);
        }

        // selectelement
        private void ClickSelectElement(Point point)
        {
            StrokeCollection tempSelectionStrokes = this.Strokes.HitTest(point);
            Rect strokeRect = tempSelectionStrokes.GetBounds();
            List<UIElement> tempSelectionUIElments = new List<UIElement>();
            foreach (UIElement child in this.Children)
            {
                if (child is InkPageImage)
                {
                    InkPageImage image = child as InkPageImage;
                    // An image is taken when the point hits it and the bounds of the strokes under
                    // the point don't. The selection then becomes the strokes lying wholly within
                    // that image's bounds. With several such images, all of them are selected but
                    // the strokes come from the last in Children order.
                    if (!image.HitTest(strokeRect) && image.HitTest(point))
                    {
                        tempSelectionUIElments.Add(image);
                        tempSelectionStrokes = Strokes.HitTest(image.GetBounds(), 100);
                    }
                }
            }

            Select(tempSelectionStrokes, tempSelectionUIElments);
        }

        /// <summary>
        /// True only for a stylus device on a touch tablet while TouchEnabled is set.
        /// </summary>
        private bool IsTouch(MouseEventArgs e)
        {
            //if touch
            if (e.StylusDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch && TouchEnabled)
            {
                return true;
            }
            return false;
        }

        // eventdrar
        #region EventDraw
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            downPoint = e.GetPosition(this);
            isMouseDown = true;

            //if touch
            if (e.StylusDevice == null)
            {
                // A press with no StylusDevice is a plain mouse press. With TouchEnabled and
                // outside Erase it stops here, leaving selection and drawing to touch.
                if (InputMode != InkCanvasInputMode.Erase && TouchEnabled)
                {
                    return;
                }
                // A press inside the selection keeps it for the thumbs; anywhere else it selects
                // what is under the point.
                if (!IsClickInSelectionRect(downPoint))
                {
                    ClickSelectElement(downPoint);
                }
            }
            // Starts the rubber band at the down point with its previous size until the first
            // move.
            if (InputMode == InkCanvasInputMode.Select)
            {
                SetLeft(tempRectangle, downPoint.X);
                SetTop(tempRectangle, downPoint.Y);
                if (Children.Contains(tempRectangle) == false)
                {
                    Children.Add(tempRectangle);
                }
            }
            if (InsertShapeEnabled)
            {
                
                // Mouse events promoted from touch are skipped, because OnTouchDown starts the
                // shape.
                if (e.StylusDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch)
                {
                    return;
                }
                this.GeometryManager.DrawGeometry(downPoint, downPoint);
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (isMouseDown)
            {
                Point dowingPoint = e.GetPosition(this);
                if (InputMode == InkCanvasInputMode.Select)
                {
                    // Normalises the band whatever the drag direction. Example: down 100,100 and
                    // pointer 60,130 give left 60, top 100, width 40, height 30.
                    double width = Math.Abs(dowingPoint.X - downPoint.X);
                    double height = Math.Abs(dowingPoint.Y - downPoint.Y);
                    double left = dowingPoint.X > downPoint.X ? downPoint.X : dowingPoint.X;
                    double top = dowingPoint.Y > downPoint.Y ? downPoint.Y : dowingPoint.Y;

                    SetTop(tempRectangle, top);
                    SetLeft(tempRectangle, left);
                    tempRectangle.Width = width;
                    tempRectangle.Height = height;
                }
                else if (InputMode == InkCanvasInputMode.Erase)
                {
                    //if touch
                    if (e.StylusDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch)
                    {
                        return;
                    }
                    // 100 is the diameter of the hit circle around the point, so strokes crossing
                    // it are removed while the button is held.
                    EditingMode = InkCanvasEditingMode.EraseByStroke;
                    StrokeCollection erasingStrokes = Strokes.HitTest(dowingPoint, 100);
                    Strokes.Remove(erasingStrokes);
                }
                if (InsertShapeEnabled)
                {
                    
                    if (e.StylusDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch)
                    {
                        return;
                    }

                    // The shape is redrawn from the fixed down point to the current point on each
                    // move.
                    this.GeometryManager.CompleteDrawGeometry(downPoint, dowingPoint);
                }
            }
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            this.isMouseDown = false;
            // The editing mode is reset on every release, ending any erase begun in OnMouseMove.
            EditingMode = InkCanvasEditingMode.None;
            // A release exactly at the down point is treated as a click and leaves the selection
            // as it is.
            if (e.GetPosition(this) == downPoint)
            {
                return;
            }
            if (InputMode != InkCanvasInputMode.Select)
            {
                return;
            }
            Rect newRect = new Rect(GetLeft(tempRectangle), GetTop(tempRectangle), tempRectangle.Width, tempRectangle.Height);
            // Strokes need 100 percent of their points inside the band, and images need their full
            // bounds inside it.
            StrokeCollection newStrokes = this.Strokes.HitTest(newRect, 100);
            List<UIElement> newUIElments = new List<UIElement>();
            foreach (var child in this.Children)
            {
                if (child is InkPageImage)
                {
                    InkPageImage image = child as InkPageImage;
                    if (newRect.Contains(image.GetBounds()))
                    {
                        newUIElments.Add(image);
                    }
                }
            }
            Select(newStrokes, newUIElments);

            // Hides the band until the next press in Select mode.
            tempRectangle.Width = tempRectangle.Height = 0;
            Children.Remove(tempRectangle);
        }

        protected override void OnTouchDown(TouchEventArgs e)
        {
            base.OnTouchDown(e);

            // Shares downPoint with the mouse handlers and the long-press timer.
            downPoint = e.GetTouchPoint(this).Position;
            // Touch counts as down only when no mouse press is in progress.
            if (!isMouseDown)
            {
                isTouchDown = true;
                if (InsertShapeEnabled && TouchEnabled)
                {
                    this.GeometryManager.DrawGeometry(downPoint, downPoint);
                }
            }
            // With TouchEnabled, only Select mode goes on to long press and selection handling.
            if (TouchEnabled && InputMode != InkCanvasInputMode.Select)
            {
                return;
            }

            // Each tick is counted in LongPressTimer_Tick, and a second tick selects under
            // downPoint.
            longPressTimer.Start();

            IsManipulationEnabled = !TouchEnabled;
            // A touch inside the selection keeps it and turns manipulation off.
            if (IsClickInSelectionRect(downPoint))
            {
                this.IsManipulationEnabled = false;
                return;
            }
            // An empty selection gives all-zero bounds, so CreateSelectionRect removes the
            // rectangle and thumbs.
            Select(new StrokeCollection(), new List<UIElement>());
        }

        protected override void OnTouchMove(TouchEventArgs e)
        {
            base.OnTouchMove(e);

            Point dowingPoint = e.GetTouchPoint(this).Position;
            if (isTouchDown)
            {
                // Touch erasing uses the plain point hit test, with no diameter.
                if (InputMode == InkCanvasInputMode.Erase && TouchEnabled)
                {
                    EditingMode = InkCanvasEditingMode.EraseByStroke;

                    StrokeCollection erasingStrokes = Strokes.HitTest(dowingPoint);
                    Strokes.Remove(erasingStrokes);
                }
                if (InsertShapeEnabled && TouchEnabled)
                {
                    this.GeometryManager.CompleteDrawGeometry(downPoint, dowingPoint);
                }
            }
            
            // Only vertical travel of more than 2 units before a long press cancels the timer;
            // horizontal travel does not.
            if (Math.Abs(dowingPoint.Y - downPoint.Y) > 2 && !isMove)
            {
                longPressTimer.Stop();
                counter = 0;
                return;
            }

            if (isMove)
            {
                this.IsManipulationEnabled = false;
                Rect rect = GetSelectionRect(SelectionStrokes, SelectionUIElments);
                // The delta is taken from the last point, not the first. Example: downPoint
                // 100,100 and touch 110,95 shift the selection by 10,-5.
                Rect newRect = new Rect(rect.X + (dowingPoint.X - downPoint.X), rect.Y + (dowingPoint.Y - downPoint.Y), rect.Width, rect.Height);
                UpdateSelectionRect(rect, ref newRect);
                foreach (var uIElment in SelectionUIElments)
                {
                    if (uIElment is InkPageImage)
                    {
                        Matrix matrix = MapRectToRect(rect, newRect);
                        (uIElment as InkPageImage).Transform(matrix);
                    }
                }
                Select(SelectionStrokes, SelectionUIElments);

                this.OnSelectionMoving(new InkPageInkCanvasSelectionEditingEventArgs(rect, newRect));
                // Advancing downPoint makes each move step incremental.
                this.downPoint = dowingPoint;
            }
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);

            EditingMode = InkCanvasEditingMode.None;

            // Stopping the timer and zeroing the counter stops a later press from inheriting
            // ticks.
            longPressTimer.Stop();
            counter = 0;
            bool moved = isMove;
            isMove = false;

            // Only a long press, which records oldRect, moves the selection by touch; a tap or an
            // empty selection raises no SelectionMoved.
            newRect = GetSelectionRect(SelectionStrokes, SelectionUIElments);
            if (!moved || (newRect.X == 0 && newRect.Y == 0 && newRect.Width == 0 && newRect.Height == 0))
            {
                return;
            }
            this.OnSelectionMoved(new InkPageInkCanvasSelectionEditingEventArgs(oldRect, newRect));
        }
        #endregion
    }
}
