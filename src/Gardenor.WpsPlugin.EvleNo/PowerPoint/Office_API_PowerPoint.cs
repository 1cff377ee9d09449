namespace PowerPoint
{
    /// <summary>ColorFormat Interface.</summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("91493452-5A91-11CF-8700-00AA0060263B")]
    [global::System.Runtime.InteropServices.TypeIdentifier()]
    [global::System.Reflection.DefaultMember("RGB")]
    public interface ColorFormat
    {
        /// <summary>Gets/Sets value of the 'RGB' property.</summary>
        [global::System.Runtime.InteropServices.DispId(0)]
        int RGB { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][global::System.Runtime.InteropServices.DispId(0)]get; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][global::System.Runtime.InteropServices.DispId(0)] [param: global::System.Runtime.InteropServices.In]set; }
    }
    
    /// <summary>EApplication_SlideShowBeginEventHandler Delegate.</summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("44720440-94bf-4940-926d-4f38fecf2a48", "PowerPoint.EApplication_SlideShowBeginEventHandler")]
    public delegate void EApplication_SlideShowBeginEventHandler([global::System.Runtime.InteropServices.In()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::PowerPoint.SlideShowWindow Wn);
    
    /// <summary>EApplication_SlideShowEndEventHandler Delegate.</summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("44720440-94bf-4940-926d-4f38fecf2a48", "PowerPoint.EApplication_SlideShowEndEventHandler")]
    public delegate void EApplication_SlideShowEndEventHandler([global::System.Runtime.InteropServices.In()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]  global::PowerPoint.Presentation Pres);
    
    /// <summary>EApplication_SlideShowNextSlideEventHandler Delegate.</summary>
    [global::System.Runtime.InteropServices.TypeIdentifier("44720440-94bf-4940-926d-4f38fecf2a48", "PowerPoint.EApplication_SlideShowNextSlideEventHandler")]
    public delegate void EApplication_SlideShowNextSlideEventHandler([global::System.Runtime.InteropServices.In()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] global::PowerPoint.SlideShowWindow Wn);
    
    /// <summary>SlideShowView Interface.</summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("91493459-5A91-11CF-8700-00AA0060263B")]
    [global::System.Runtime.InteropServices.TypeIdentifier()]
    public interface SlideShowView
    {
        /// <summary>Gets value of the 'Slide' property.</summary>
        [global::System.Runtime.InteropServices.DispId(2004)]
        global::PowerPoint.Slide Slide { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][global::System.Runtime.InteropServices.DispId(2004)][return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]get; }
        
        /// <summary>Gets value of the 'PointerColor' property.</summary>
        [global::System.Runtime.InteropServices.DispId(2012)]
        global::PowerPoint.ColorFormat PointerColor { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][global::System.Runtime.InteropServices.DispId(2012)][return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]get; }
    }
    
    /// <summary>SlideShowWindow Interface.</summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.Guid("91493453-5A91-11CF-8700-00AA0060263B")]
    [global::System.Runtime.InteropServices.TypeIdentifier()]
    public interface SlideShowWindow
    {
        /// <summary>Gets value of the 'View' property.</summary>
        [global::System.Runtime.InteropServices.DispId(2003)]
        global::PowerPoint.SlideShowView View { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][global::System.Runtime.InteropServices.DispId(2003)][return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]get; }
        
        /// <summary>Gets value of the 'Presentation' property.</summary>
        [global::System.Runtime.InteropServices.DispId(2004)]
        global::PowerPoint.Presentation Presentation { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][global::System.Runtime.InteropServices.DispId(2004)][return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]get; }
    }
}
