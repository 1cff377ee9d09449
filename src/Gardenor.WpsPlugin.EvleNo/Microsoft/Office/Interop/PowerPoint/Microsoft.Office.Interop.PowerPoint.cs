/*
 * Declares, as local COM interop types, the part of the host's presentation object model that the
 * add-in touches. From a show window it reaches the view, the current slide, the pointer color and
 * the presentation; from there it reaches slide collections, shapes, picture insertion and page
 * size. It also declares the three slide-show events. These interfaces are IDispatch-based, so
 * every property access and method call is dispatched by its DispId, and a wrong DispId binds to a
 * different member of the host object. Application adds no members of its own, and its events map
 * through ComEventInterface onto the EApplication source interface.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A color whose RGB is the default member at DispId 0; the add-in sets it on the show pointer
    /// to apply a pen color.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport, DefaultMember("RGB"), Guid("91493452-5A91-11CF-8700-00AA0060263B")]
    public interface ColorFormat
    {
        [DispId(0)]
        int RGB
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// The host application's slide-show events, to which the add-in subscribes.
    /// </summary>
    public delegate void EApplication_SlideShowBeginEventHandler([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    /// <summary>
    /// The end event carries the Presentation rather than a window, and the end handler reads its
    /// Slides to place ink pictures.
    /// </summary>
    public delegate void EApplication_SlideShowEndEventHandler([MarshalAs(UnmanagedType.Interface), In] Presentation Pres);

    /// <summary>
    /// The next-slide handler reads the new slide's index through Wn.View.Slide.
    /// </summary>
    public delegate void EApplication_SlideShowNextSlideEventHandler([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

    /// <summary>
    /// Slide dimensions of a presentation, read only as a fallback when a slide's background size
    /// cannot be obtained at show start.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport, Guid("91493466-5A91-11CF-8700-00AA0060263B")]
    public interface PageSetup
    {
        /// <summary>
        /// The height and width are in the host's slide units, which Utils converts screen pixels
        /// into.
        /// </summary>
        [DispId(0x7d4)]
        float SlideHeight
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d4)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d4)]
            [param: In]
            set;
        }

        [DispId(0x7d5)]
        float SlideWidth
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d5)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d5)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// A placed shape; the add-in sets Left and Top after AddPicture to move an inserted ink
    /// picture to its converted position.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("91493479-5A91-11CF-8700-00AA0060263B"), ComImport]
    public interface Shape
    {
        [DispId(0x6f)]
        float Left
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6f)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6f)]
            [param: In]
            set;
        }

        [DispId(0x7b)]
        float Top
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7b)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7b)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Only Height and Width are declared here; a slide's Background returns this type, and its
    /// size serves as the slide size.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("9149347A-5A91-11CF-8700-00AA0060263B"), ComImport, DefaultMember("Item")]
    public interface ShapeRange : IEnumerable
    {
        [DispId(0x6d)]
        float Height
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6d)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6d)]
            [param: In]
            set;
        }

        [DispId(0x80)]
        float Width
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x80)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x80)]
            [param: In]
            set;
        }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("91493475-5A91-11CF-8700-00AA0060263B"), DefaultMember("Item"), ComImport]
    public interface Shapes : IEnumerable
    {
        /// <summary>
        /// LinkToFile and SaveWithDocument take MsoTriState values, and the add-in passes msoFalse
        /// and msoTrue, so the picture is stored in the document rather than linked to the file.
        /// The add-in also passes Width and Height explicitly instead of relying on their defaults.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        Shape AddPicture([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] Microsoft.Office.Core.MsoTriState LinkToFile, [In] Microsoft.Office.Core.MsoTriState SaveWithDocument, [In] float Left, [In] float Top, [In] float Width = -1f, [In] float Height = -1f);
    }

    /// <summary>
    /// The live view of a running show, exposing its current slide and the color of its pointer.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("91493459-5A91-11CF-8700-00AA0060263B"), ComImport]
    public interface SlideShowView
    {
        [DispId(0x7d4)]
        Slide Slide
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x7dc)]
        ColorFormat PointerColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7dc)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// A running show's window, from which the handlers reach both the view and the presentation.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("91493453-5A91-11CF-8700-00AA0060263B"), ComImport]
    public interface SlideShowWindow
    {
        [DispId(0x7d3)]
        SlideShowView View
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d3)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x7d4)]
        Presentation Presentation
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Adds its own Count and default indexer on top of Collection's enumeration.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport, Guid("91493469-5A91-11CF-8700-00AA0060263B")]
    public interface Slides : Collection
    {
        [DispId(11)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
            get;
        }

        /// <summary>
        /// Index travels as a VARIANT (UnmanagedType.Struct), so the int the add-in passes is
        /// boxed; the add-in passes 1-based positions.
        /// </summary>
        [DispId(0)]
        Slide this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// The host application; the add-in only listens to its slide-show events.
    /// </summary>
    [ComImport, Guid("91493442-5A91-11CF-8700-00AA0060263B")]
    public interface Application : EApplication_Event
    {
    }

    /// <summary>
    /// The host's source interface of application events, of which the add-in takes three;
    /// ComAwareEventInfo finds each event's DispId here when it hooks a COM host.
    /// </summary>
    [ComImport, Guid("914934C2-5A91-11CF-8700-00AA0060263B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface EApplication
    {
        /// <summary>
        /// Each DispId must equal the host's dispatch id for that event, because the host raises
        /// events by id and not by name.
        /// </summary>
        [DispId(0x7db)]
        void SlideShowBegin([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

        [DispId(0x7dd)]
        void SlideShowNextSlide([In, MarshalAs(UnmanagedType.Interface)] SlideShowWindow Wn);

        [DispId(0x7de)]
        void SlideShowEnd([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);
    }

    /// <summary>
    /// The events of EApplication as .NET events.
    /// </summary>
    [ComEventInterface(typeof(EApplication), typeof(EApplication))]
    public interface EApplication_Event
    {
        /// <summary>
        /// Each event's name and delegate signature mirror the EApplication method of the same
        /// name, which is how each event is tied to its DispId.
        /// </summary>
        event EApplication_SlideShowBeginEventHandler SlideShowBegin;

        event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;

        event EApplication_SlideShowEndEventHandler SlideShowEnd;
    }

    /// <summary>
    /// Base of the host's collections; enumerable only.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport, Guid("91493450-5A91-11CF-8700-00AA0060263B")]
    public interface Collection : IEnumerable
    {
    }

    /// <summary>
    /// The presentation being shown: its slides and page size.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport, Guid("9149349D-5A91-11CF-8700-00AA0060263B")]
    public interface Presentation
    {
        /// <summary>
        /// The end handler counts and indexes this collection to add ink pictures.
        /// </summary>
        [DispId(0x7db)]
        Slides Slides
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7db)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Supplies the fallback slide size when the background cannot be read.
        /// </summary>
        [DispId(0x7dc)]
        PageSetup PageSetup
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7dc)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// One slide: its shapes, its background (whose size is the slide's) and its 1-based index.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport, Guid("91493455-5A91-11CF-8700-00AA0060263B")]
    public interface Slide
    {
        /// <summary>
        /// AddPicture inserts ink images into this collection.
        /// </summary>
        [DispId(0x7d3)]
        Shapes Shapes
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d3)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The background's Width and Height are read at show start and used as the slide size for
        /// coordinate conversion.
        /// </summary>
        [DispId(0x7d7)]
        ShapeRange Background
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7d7)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The next-slide handler stores this as currentSlideIndex and passes it to the ink process
        /// when the slide changes.
        /// </summary>
        [DispId(0x7e2)]
        int SlideIndex
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x7e2)]
            get;
        }
    }
}
