// Stand-in for the presentation program (the add-in's host): plain classes implementing the
// project's own Microsoft.Office.Interop.PowerPoint interfaces, with only what the add-in reads.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace WppAddInHost
{
    /// <summary>
    /// The host application: runs a slide show of its presentation and raises the show's events.
    /// </summary>
    public class HostApplication : Application
    {
        /// <summary>
        /// Raised once per BeginSlideShow with the new window, whose view already reports slide 1
        /// because SlideIndex starts at 1.
        /// </summary>
        public event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        public event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;

        public HostPresentation Presentation { get; }

        /// <summary>
        /// Null until BeginSlideShow runs. GoToSlide reads it, so a show must have begun before any
        /// slide change.
        /// </summary>
        public HostSlideShowWindow Window { get; private set; }

        public HostApplication(HostPresentation presentation)
        {
            Presentation = presentation;
        }

        /// <summary>
        /// As the host does, the show begins and then moves to its first slide.
        /// </summary>
        public void BeginSlideShow()
        {
            // Each show gets a new window and view, so the slide index restarts at 1 and any
            // earlier window is replaced.
            Window = new HostSlideShowWindow(Presentation);
            SlideShowBegin?.Invoke(Window);
            // Handlers see SlideShowNextSlide for the first slide right after SlideShowBegin, so
            // slide 1 is announced twice in two different ways.
            GoToSlide(1);
        }

        public void GoToSlide(int slideIndex)
        {
            // Set before the event so a handler reading View.Slide gets the new slide. The index
            // must lie in 1 to the slide count: with 3 slides, GoToSlide(4) only fails when Slide
            // is read, as this[3] is out of range.
            Window.HostView.SlideIndex = slideIndex;
            SlideShowNextSlide?.Invoke(Window);
        }

        public void EndSlideShow()
        {
            // The end event passes the presentation, not the window. Window keeps the last show's
            // window afterwards.
            SlideShowEnd?.Invoke(Presentation);
        }
    }

    public class HostPresentation : Presentation
    {
        public HostSlides HostSlides { get; }

        public Slides Slides => HostSlides;

        public PageSetup PageSetup { get; }

        public HostPresentation(int slideCount, float slideWidth, float slideHeight)
        {
            // Slides get the same size as the page setup, e.g. 960 x 540.
            PageSetup = new HostPageSetup { SlideWidth = slideWidth, SlideHeight = slideHeight };
            HostSlides = new HostSlides();
            // Slides are numbered from 1 to slideCount. A count of 0 leaves the list empty.
            for (var index = 1; index <= slideCount; index++)
            {
                HostSlides.Add(new HostSlide(index, slideWidth, slideHeight));
            }
        }
    }

    public class HostPageSetup : PageSetup
    {
        public float SlideHeight { get; set; }

        public float SlideWidth { get; set; }
    }

    /// <summary>
    /// Slides by 1-based index, as the host numbers them.
    /// </summary>
    public class HostSlides : List<HostSlide>, Slides
    {
        /// <summary>
        /// Unboxes Index, so it must be a boxed int, and shifts it to the list's 0-based position:
        /// index 1 is element 0.
        /// </summary>
        Slide Slides.this[object Index] => this[(int)Index - 1];
    }

    public class HostSlide : Slide
    {
        public HostShapes HostShapes { get; } = new HostShapes();

        public Shapes Shapes => HostShapes;

        public ShapeRange Background { get; }

        public int SlideIndex { get; }

        public HostSlide(int slideIndex, float width, float height)
        {
            SlideIndex = slideIndex;
            // The background range spans the whole slide, giving its size to anything that reads
            // Background.Width and Background.Height.
            Background = new HostShapeRange { Width = width, Height = height };
        }
    }

    public class HostShapeRange : ShapeRange
    {
        public float Height { get; set; }

        public float Width { get; set; }

        /// <summary>
        /// An empty sequence: the range exposes only a size and no shapes.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            yield break;
        }
    }

    /// <summary>
    /// The shapes of a slide; only pictures are added here.
    /// </summary>
    public class HostShapes : List<HostShape>, Shapes
    {
        /// <summary>
        /// Width and Height are stored as given, including the -1 defaults. The shape is added to
        /// this slide's list before it is returned.
        /// </summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left,
            float Top, float Width = -1f, float Height = -1f)
        {
            Console.WriteLine($"host: picture {FileName} added, {Width} x {Height}");
            var shape = new HostShape { FileName = FileName, Left = Left, Top = Top, Width = Width, Height = Height };
            Add(shape);
            return shape;
        }
    }

    public class HostShape : Shape
    {
        public string FileName { get; set; }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }

    public class HostSlideShowWindow : SlideShowWindow
    {
        public HostSlideShowView HostView { get; }

        public SlideShowView View => HostView;

        public Presentation Presentation { get; }

        public HostSlideShowWindow(HostPresentation presentation)
        {
            Presentation = presentation;
            HostView = new HostSlideShowView(presentation);
        }
    }

    /// <summary>
    /// The running show: the slide on screen and the pointer colour.
    /// </summary>
    public class HostSlideShowView : SlideShowView
    {
        private readonly HostPresentation presentation;

        public int SlideIndex { get; set; } = 1;

        /// <summary>
        /// Recomputed on every read from SlideIndex through the 1-based Slides indexer, so it
        /// follows GoToSlide at once.
        /// </summary>
        public Slide Slide => presentation.Slides[SlideIndex];

        public HostColorFormat HostPointerColor { get; } = new HostColorFormat();

        public ColorFormat PointerColor => HostPointerColor;

        public HostSlideShowView(HostPresentation presentation)
        {
            this.presentation = presentation;
        }
    }

    public class HostColorFormat : ColorFormat
    {
        private int rgb;

        public int RGB
        {
            get => rgb;
            // Every assignment is logged, even when the value does not change. X6 pads to six hex
            // digits, so 255 prints 0000FF.
            set
            {
                rgb = value;
                Console.WriteLine($"host: pointer colour {value:X6}");
            }
        }
    }
}
