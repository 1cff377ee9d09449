using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AddInDesignerObjects;
using Gardenor.WpsPlugin.Common;
using Gardenor.WpsPlugin.EvleNo;
using Microsoft.Win32;
using WelnovoTipComponent;
using WppAddInHost;
using Xunit;

namespace Gardenor.Tests.Plugin
{
    /// <summary>
    /// The add-in loaded by the host example's stand-in classes, with this process in the
    /// overlay's place on the IPC channel.
    /// </summary>
    [Collection("Overlay")]
    public class WppAddInTests
    {
        private static void Connect(WppAddIn addIn, HostApplication application)
        {
            Array custom = new object[0];
            addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
        }

        private static void Disconnect(WppAddIn addIn)
        {
            Array custom = new object[0];
            try
            {
                for (var attempt = 1; ; attempt++)
                {
                    try
                    {
                        addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                        return;
                    }
                    catch (InvalidOperationException) when (attempt < 5)
                    {
                        // Mono reads a listed process's name only when asked, and throws when that
                        // process has exited meanwhile (Windows keeps the name with the list): unload again.
                    }
                }
            }
            finally
            {
                // The pen kit is left stopped whatever the unload did, so the next kit test has it alone.
                WelnovoHidDevice.AppStop();
            }
        }

        /// <summary>
        /// Answers the add-in's "keep the ink?" question with Yes once it is asked.
        /// </summary>
        private static Thread AnswerYes()
        {
            var thread = new Thread(() =>
            {
                Form box = null;
                SpinWait.SpinUntil(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault()) != null, 20000);
                box?.Invoke(new MethodInvoker(() => box.DialogResult = DialogResult.Yes));
            });
            thread.Start();
            return thread;
        }

        [Fact]
        public void SlideShowReachesOverlayAndKeptInkLandsOnItsSlide()
        {
            var application = new HostApplication(new HostPresentation(3, 960, 540));
            var addIn = new WppAddIn();
            var nextSlides = new List<string>();
            var endCount = 0;
            EventHandler<NextSlideShowEventArgs> onNext = (s, e) => nextSlides.Add(e.CurrentSlideIndex + ">" + e.NextSlideIndex);
            // The overlay saves the ink of the last slide, then writes the ink file: here the test data's.
            EventHandler<LastSlideShowEventArgs> onLast = (s, e) => InkInfomationCollection.Add(e.SlideIndex, new InkInfomation());
            EventHandler<SlideShowEndEventArgs> onEnd = (s, e) =>
            {
                endCount = e.SlideCount;
                foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugin", "Ink")))
                {
                    File.Copy(file, InkInfoXmlFactory.FileRootPath + Path.GetFileName(file), true);
                }
            };
            CrossAppDomainObject.NextSlideShow += onNext;
            CrossAppDomainObject.LastSlideShow += onLast;
            CrossAppDomainObject.SlideShowEnd += onEnd;
            InkInfomationCollection.Clear();
            try
            {
                Connect(addIn, application);
                application.BeginSlideShow();
                application.GoToSlide(2);
                application.GoToSlide(3);
                var answer = AnswerYes();
                application.EndSlideShow();
                answer.Join();

                Assert.Equal(new[] { "1>2", "2>3" }, nextSlides);
                Assert.Equal(3, endCount);
                var slides = application.Presentation.HostSlides;
                Assert.Empty(slides[0].HostShapes);
                Assert.Empty(slides[1].HostShapes);
                var picture = Assert.Single(slides[2].HostShapes);
                Assert.Equal(InkInfoXmlFactory.FileRootPath + "3.png", picture.FileName);
                Assert.True(picture.Left > 0 && picture.Top > 0 && picture.Width > 0);
                Assert.Equal(2, picture.Width / picture.Height, 3);

                // Unloaded, the add-in handles none of the host's slide-show events.
                Disconnect(addIn);
                application.BeginSlideShow();
                application.GoToSlide(2);
                Assert.Equal(new[] { "1>2", "2>3" }, nextSlides);
            }
            finally
            {
                Disconnect(addIn);
                CrossAppDomainObject.NextSlideShow -= onNext;
                CrossAppDomainObject.LastSlideShow -= onLast;
                CrossAppDomainObject.SlideShowEnd -= onEnd;
                InkInfomationCollection.Clear();
            }
        }

        /// <summary>
        /// The pen kit's stand-in (stubs/WelnovoHidKit) feeds the frames of the file that
        /// WELNOVO_HIDKIT_INPUT names, 8 ms apart.
        /// </summary>
        [Fact]
        public void EraserButtonChangesPointerColourInOfficeMode()
        {
            // The host's part: Office 2013 SP1 is installed.
            var keys = new[] { @"SOFTWARE\WOW6432Node\Microsoft\Office\15.0", @"SOFTWARE\Microsoft\Office\15.0" };
            foreach (var key in keys)
            {
                using (var productVersion = Registry.LocalMachine.CreateSubKey(key + @"\Common\ProductVersion\"))
                {
                    productVersion.SetValue("LastProduct", "15.0.4569.1506");
                }
            }
            // A second after the receiver arrives, one short eraser press.
            var frames = Path.GetTempFileName();
            File.WriteAllLines(frames, new[] { "wait 1000" }.Concat(Enumerable.Repeat("05 02", 5)).Concat(new[] { "05 00" }));
            Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_INPUT", frames);

            var application = new HostApplication(new HostPresentation(2, 960, 540));
            var addIn = new WppAddIn();
            var overlayColour = -1;
            EventHandler<ColorChangedEventArgs> onColour = (s, e) => Volatile.Write(ref overlayColour, e.Color);
            CrossAppDomainObject.ColorChanged += onColour;
            try
            {
                Array custom = new object[0];
                addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
                application.BeginSlideShow();
                var pointerColor = application.Window.HostView.HostPointerColor;
                Assert.Equal(0x0000FF, pointerColor.RGB);

                // The pointer takes the next colour and the overlay is told the same one.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    var colour = Volatile.Read(ref overlayColour);
                    return colour >= 0 && colour == pointerColor.RGB;
                }, 10000));
                Assert.NotEqual(0x0000FF, pointerColor.RGB);
                application.EndSlideShow();
            }
            finally
            {
                Disconnect(addIn);
                CrossAppDomainObject.ColorChanged -= onColour;
                Environment.SetEnvironmentVariable("WELNOVO_HIDKIT_INPUT", null);
                File.Delete(frames);
                // Mono keeps a deleted key open in this process under the path the add-in reads, so its
                // value is emptied first.
                foreach (var key in keys)
                {
                    using (var productVersion = Registry.LocalMachine.CreateSubKey(key + @"\Common\ProductVersion\"))
                    {
                        productVersion.SetValue("LastProduct", "");
                    }
                    Registry.LocalMachine.DeleteSubKeyTree(key, false);
                }
            }
        }
    }
}
