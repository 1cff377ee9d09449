/*
 * Links a pen device and an external ink process to the host's slide shows, with handlers that
 * match the host's slide-show delegates. The begin handler stores the show window and slide size,
 * subscribes the pen's erase button, and starts or notifies the ink process. The next-slide
 * handler forwards index changes through currentSlideIndex. The end handler unsubscribes, reports
 * the end and, if strokes exist and the user agrees, places each saved ink image on its slide
 * after Utils converts its coordinates. isOffice switches between coloring the host pointer and
 * the cross-domain ink workflow.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Gardenor.WpsPlugin.Common;
using WelnovoTipComponent;
using System.Diagnostics;
using AddInDesignerObjects;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Gardenor.WpsPlugin.EvleNo
{
    /// <summary>
    /// The object for implementing an Add-in.
    /// </summary>
    public partial class WppAddIn : IDTExtensibility2, IRibbonExtensibility
    {
        /// <summary>
        /// 应用程序对象
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Application pptApplication;
        /// <summary>
        /// Assigned at each show start and read by the erase-button handler, which the begin
        /// handler subscribes only after this assignment.
        /// </summary>
        private SlideShowWindow showWindow;
        /// <summary>
        /// A single instance lives as long as the add-in. The erase handler applies what
        /// SwitchColor returns, and show start applies what GetCurrentColor returns.
        /// </summary>
        private readonly SwitchColorFactory SwitchColorFactory = new SwitchColorFactory();
        /// <summary>
        /// 当前幻灯片索引
        /// </summary>
        private int currentSlideIndex;
        /// <summary>
        /// 插件程序名称
        /// </summary>
        private static readonly string ProcessName = "Gardenor.WpsPlugin.BribeRia";
        /// <summary>
        /// 幻灯片宽度
        /// </summary>
        private float slideWidth;
        /// <summary>
        /// 幻灯片高度
        /// </summary>
        private float slideHeight;
        private static string office2013_64 = @"SOFTWARE\WOW6432Node\Microsoft\Office\15.0\Common\ProductVersion\";
        private static string office2013_32 = @"SOFTWARE\Microsoft\Office\15.0\Common\ProductVersion\";
        private static string officeSP1Version = "15.0.4569.1506";
        /// <summary>
        /// Channel to the ink process; every call through it sits inside a try, and the show-start,
        /// next-slide-free paths of begin and end catch RemotingException.
        /// </summary>
        private CrossAppDomainObject crossAppDomainObject;
        /// <summary>
        /// When true, the pointer is recolored at show start and on erase. When false, the add-in
        /// reports slide indexes, retrieves ink at the end and uses the page-setup size fallback.
        /// </summary>
        private bool isOffice;

        private static string GetOfficeProductVersion(string keyStr)
        {
            var productVesion = "";

            using var productVersionKey = Registry.LocalMachine.OpenSubKey(keyStr);

            if (productVersionKey == null)
            {
                return productVesion;
            }

            productVesion = productVersionKey.GetValue("LastProduct").ToString();

            return productVesion;
        }

        /// <summary>
        /// 处理橡皮擦按下擦除所有标注
        /// </summary>
        /// <param name="welnovoHid">笔对象</param>
        /// <param name="e">扩展参数</param>
        private void WelnovoHidDevice_EraseButtonClick(WelnovoHidDevice welnovoHid, EventArgs e)
        {
            // One color value goes both to the show pointer and to the ink process, so the two
            // stay in step.
            var currentColor = SwitchColorFactory.SwitchColor();
            try
            {
                if (isOffice)
                {
                    // The begin handler assigns showWindow before it subscribes this handler, so
                    // it is set when this runs.
                    showWindow.View.PointerColor.RGB = currentColor;
                }

                // The ink process is told about the new color in both modes.
                crossAppDomainObject.OnColorChanged(null, currentColor);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 切换幻灯片事件
        /// </summary>
        /// <param name="Wn">播放的窗口</param>
        void PptApplication_SlideShowNextSlide(SlideShowWindow Wn)
        {
            try
            {
                // In isOffice mode slide changes are not tracked, so currentSlideIndex stays 0.
                if (isOffice)
                {
                    return;
                }

                var nextSlideIndex = Wn.View.Slide.SlideIndex;

                // Zero means no slide has been seen since the last show ended, so the first event
                // only records its index. For example, events for slides 1 and then 3 report one
                // change, from 1 to 3.
                if (currentSlideIndex > 0)
                {
                    //兼容旧版本调用方式
                    crossAppDomainObject.OnNextSlideShow(null, currentSlideIndex, nextSlideIndex);
                }

                currentSlideIndex = nextSlideIndex;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 结束播放幻灯片事件
        /// </summary>
        /// <param name="Pres">播放的presentation</param>
        void PptApplication_SlideShowEnd(Presentation Pres)
        {
            // Only RemotingException is caught here, so other exceptions leave the handler,
            // keeping any pictures already added.
            try
            {
                // The handler is removed before the isOffice check, so erase presses stop acting
                // in both modes once the show ends.
                WelnovoHidDevice.EraseButtonClick -= WelnovoHidDevice_EraseButtonClick;

                if (isOffice)
                {
                    return;
                }

                var slides = Pres.Slides;

                if (currentSlideIndex != 0 || currentSlideIndex == slides.Count)
                {
                    //兼容旧版本调用方式
                    crossAppDomainObject.OnLastSlideShow(null, currentSlideIndex);
                }

                // Reset before the end report so that the next show's first slide event records
                // its index instead of reporting a change; the ink process then receives the slide
                // count.
                currentSlideIndex = 0;

                //结束播放
                crossAppDomainObject.OnSlideShowEnd(null, slides.Count);

                // The user is asked only when the ink process holds strokes; answering No skips
                // placing them.
                if (crossAppDomainObject.GetStrokesCount() > 0)
                {
                    var result = System.Windows.Forms.MessageBox.Show("是否保留墨迹注释", "WPS",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

                    if (result == DialogResult.Yes)
                    {
                        // The ink data file is loaded before its slide count and per-slide entries
                        // are read.
                        InkInfoXmlFactory.LoadFile();

                        var slideCount = InkInfoXmlFactory.GetSlideCount();

                        // Entries are 0-based while the Slides indexer is 1-based, so entry i goes
                        // onto slide i + 1.
                        for (var index = 0; index < slideCount; ++index)
                        {
                            var inkInfomation = InkInfoXmlFactory.ReadSlideChildrenNode(index);

                            // Entries without a positive image width and height are skipped.
                            if (inkInfomation.InkPngWidth <= 0 || inkInfomation.InkPngHeight <= 0)
                            {
                                continue;
                            }

                            // Positions are mapped using the slide size recorded at show start. A
                            // point outside the slide's horizontal band comes back as -0.1, -0.1
                            // and is skipped by the next check.
                            var positon = Utils.ScreenToClientPoint(inkInfomation.InkXPosition, inkInfomation.InkYPosition,
                                slideWidth, slideHeight);

                            if (positon.X < 0 || positon.Y < 0)
                            {
                                continue;
                            }

                            var size = Utils.ScreenToClientSize(inkInfomation.InkPngWidth, inkInfomation.InkPngHeight,
                                slideWidth, slideHeight);
    
                            // The image is embedded at the slide origin with the converted size
                            // and then moved to the converted position. Its path is a plain
                            // concatenation of the root path and the entry path.
                            var shape =
                                slides[index + 1].Shapes.AddPicture(
                                    InkInfoXmlFactory.FileRootPath + inkInfomation.InkPngPath, MsoTriState.msoFalse,
                                    MsoTriState.msoTrue, 0, 0, size.Width, size.Height);

                            shape.Left = positon.X;
                            shape.Top = positon.Y;
                        }
                    }
                }
            }
            catch (RemotingException)
            {

            }
        }

        /// <summary>
        /// 开始播放事件
        /// </summary>
        /// <param name="Wn">window</param>
        void PptApplication_SlideShowBegin(SlideShowWindow Wn)
        {
            // Stored first, before any call that can throw.
            showWindow = Wn;

            try
            {
                if (isOffice)
                {
                    // Applies the factory's current color so the pointer starts the show with the
                    // most recently chosen color.
                    showWindow.View.PointerColor.RGB = SwitchColorFactory.GetCurrentColor();
                }
            }
            catch (Exception err)
            {
                Console.WriteLine(err.ToString());
            }
            finally
            {
                // Subscribed in finally so erase presses work even if recoloring failed; the end
                // handler removes it again.
                WelnovoHidDevice.EraseButtonClick += WelnovoHidDevice_EraseButtonClick;
            }

            try
            {
                // The current slide's background size becomes the slide size that Utils needs at
                // show end.
                var background = Wn.View.Slide.Background;
                slideWidth = background.Width;
                slideHeight = background.Height;
            }
            catch (COMException)
            {
                // If the background cannot be read, non-isOffice mode falls back to the page
                // setup, while isOffice mode keeps the size it already had.
                if (!isOffice)
                {
                    slideWidth = Wn.Presentation.PageSetup.SlideWidth;
                    slideHeight = Wn.Presentation.PageSetup.SlideHeight;
                }
            }
            catch (RemotingException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs regardless of what happened above, so the ink process is started or
                // notified at every show start.
                StartupProgram(isOffice);
            }
        }

        /// <summary>
        /// Implements the OnDisconnection method of the IDTExtensibility2 interface.
        /// Receives notification that the Add-in is being unloaded.
        /// </summary>
        /// <param name="RemoveMode">Describes how the Add-in is being unloaded.</param>
        /// <param name="custom">Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnDisconnection(AddInDesignerObjects.ext_DisconnectMode RemoveMode, ref Array custom)
        {
            // Teardown runs in order: host events, then the IPC channel, then the ink process, and
            // finally the pen device.
            RemoveHostEvents();

            IpcFactory.UnregisterIpcChannel();

            //强制关闭墨迹进程
            StopProcess(ProcessName);

            //终止笔并关闭
            WelnovoHidDevice.AppStop();
        }

        /// <summary>
        /// Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        /// Receives notification when the collection of Add-ins has changed.
        /// </summary>
        /// <param name="custom">Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />		
        public void OnAddInsUpdate(ref Array custom)
        {

        }

        /// <summary>
        /// Implements the OnStartupComplete method of the IDTExtensibility2 interface.
        /// Receives notification that the host application has completed loading.
        /// </summary>
        /// <param name="custom">Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnStartupComplete(ref Array custom)
        {

        }

        /// <summary>
        /// Implements the OnBeginShutdown method of the IDTExtensibility2 interface.
        /// Receives notification that the host application is being unloaded.
        /// </summary>
        /// <param name="custom">Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnBeginShutdown(ref Array custom)
        {

        }

        /// <summary>
        /// Implements the GetCustomUI method of the IRibbonExtensibility interface.
        /// </summary>
        /// <param name="RibbonID">The RibbonID that will be passed from host application.</param>
        /// <returns>Return custom UI xml string.</returns>
        /// <seealso class="IRibbonExtensibility" />
        public string GetCustomUI(string RibbonID)
        {
            // Returning an empty string supplies no ribbon markup.
            return string.Empty;
        }

        /// <summary>
        /// 启动插件程序
        /// </summary>
        private void StartupProgram(bool isOffice)
        {
            try
            {
                // If no process named ProcessName is running, one is started from a fixed install
                // folder, chosen by whether the OS is 64-bit. It gets the argument office in
                // isOffice mode and an empty argument otherwise, and a missing executable skips
                // the start silently. If the process is already running, it is told about the new
                // show through crossAppDomainObject instead.
                if (!IsStartedProcess(ProcessName))
                {
                    var path = Environment.Is64BitOperatingSystem
                            ? @"C:\Program Files (x86)\WelnovoPen\Software\WpsPlugin\Plugin\WpfInkHook\"
                            : @"C:\Program Files\WelnovoPen\Software\WpsPlugin\Plugin\WpfInkHook\";

                    var officeParam = "";
                    path += ProcessName + ".exe";

                    if (!File.Exists(path))
                    {
                        return;
                    }

                    if (isOffice)
                    {
                        officeParam = "office";
                    }

                    Process.Start(path, officeParam);
                }
                else
                {
                    //兼容旧版本调用方式
                    crossAppDomainObject.OnSlideShowBegin(null, EventArgs.Empty);
                }
            }
            catch (RemotingException)
            {

            }
        }

        /// <summary>
        /// 终止进程
        /// </summary>
        /// <param name="name">程序名称</param>
        private void StopProcess(string name)
        {
            // Kills every process whose name equals name exactly (names carry no .exe suffix),
            // waiting up to 10 seconds for each to exit before disposing it.
            var processes = Process.GetProcesses();
            foreach (var process in processes)
            {
                if (!process.ProcessName.Equals(name))
                {
                    continue;
                }
                process.Kill();
                process.WaitForExit(10000);
                process.Dispose();
            }
        }

        /// <summary>
        /// 是否已启动进程
        /// </summary>
        /// <param name="name">进程名称</param>
        /// <returns>是否已启动状态</returns>
        private bool IsStartedProcess(string name)
        {
            // Returns true on the first exact, case-sensitive name match among all running
            // processes.
            var processes = Process.GetProcesses();

            foreach (var process in processes)
            {
                if (process.ProcessName == name)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
