/*
 * Shares window-message numbers and user32 imports so that one process can find another's window
 * by class or title and post it commands. The commands cover the ink page, screenshot, page down
 * and up, and hiding or showing the ink window. The receiving window must use the same numbers,
 * all of which are offsets from WM_USER.
 */
using System;
using System.Runtime.InteropServices;

namespace Gardenor.Welnovo.CommonComponent
{
    /// <summary>
    /// 用于自定义消息相关
    /// </summary>
   public sealed class CustomMessage
    {
        /// <summary>
        /// 0x0400 starts the range Windows leaves for a window class's private messages, so the ids
        /// here (0x0401 up to 0x047F) do not collide with system messages.
        /// </summary>
        public const uint WM_USER = 0x0400;

        public const uint InkPageMessage = WM_USER + 1;

        public const uint ScreenshotMessage = WM_USER + 2;

        public const uint PageDownMessage = WM_USER + 3;

        public const uint PageUpMessage = WM_USER + 4;

        /// <summary>
        /// Offset 127 gives 0x047F, well apart from the small offsets used by the other messages.
        /// </summary>
        public const uint ExitInkPageMessage = WM_USER + 127;

        public const uint WpsInkWindowHideMessage = WM_USER + 6;

        public const uint WpsInkWindowShowMessage = WM_USER + 7;

       private const string User32DllName = "user32.dll";

       /// <summary>
       /// 从桌面的子窗口开始寻找包含指定标题名和类名的顶级窗口句柄
       /// 若寻找全部桌面的子窗口，可把hwndParent设置为IntPtr.Zero或HWND_DESKTOP
       /// 若从特定的父窗口查找，可把hwndParent设置成该父窗口的句柄
       /// 若在hwndChildAfter指定的子窗口之后搜寻，该子窗口必须是由hwndParamet指定的父窗口的直接子窗口
       /// 可以使用GetWindo[wEx]查找父窗口的直接子窗口
       /// hwndChildAfter参数为下一个被搜索窗口提供了起始点
       /// 在对l pszWindowName和pszClassName的ANSI字符串进行比较时，该函数执行的是不区分大小写的搜索
       /// </summary>
       /// <param name="lpClassName"></param>
       /// <param name="lpWindowName"></param>
       /// <returns></returns>
        [DllImport(User32DllName)]
        public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// 发送指定的消息到相关的窗口
        ///
        /// 函数把指定消息的消息参数放置到相关窗口过程的消息队列中，然后返回，个会等待相关窗口处理消息
        /// 函数在把消息寄送到相关窗口消息队列后，立即返回而不管消息是否已被处理了，如果hWnd参数为BROADCAST_MESSAGE的话则消息将发送到所有的顶级窗口中去
        /// 包括无效的或不可见的非自身的窗口，被覆盖的窗口，和弹出式窗口但消息不被发送到子窗口中去
        ///
        /// 一个线程如果发送消息它就不会被挂起如果 hWnd 参数为 HWND_BROADCAST ,则返回值不提供任何信息.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="Msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport(User32DllName)]
        public static extern IntPtr PostMessage(IntPtr hwnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// nCmdShow takes the Win32 SW_ values, such as 0 to hide and 5 to show. The return says
        /// whether the window was visible before the call, not whether the call worked.
        /// </summary>
        [DllImport(User32DllName)]
        public static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);
    }
}
