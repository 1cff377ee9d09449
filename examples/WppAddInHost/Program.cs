// Stand-in for the presentation program: it loads the slide-show add-in as its host would and
// runs one slide show of three slides through it.
using System;
using AddInDesignerObjects;
using Gardenor.WpsPlugin.EvleNo;

namespace WppAddInHost
{
    internal static class Program
    {
        private static void Main()
        {
            var application = new HostApplication(new HostPresentation(3, 960, 540));
            var addIn = new WppAddIn();
            Array custom = new object[0];

            Console.WriteLine("host: connect");
            addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);

            Console.WriteLine("host: slide show begins, slide 1");
            application.BeginSlideShow();

            Console.WriteLine("host: next slide, slide 2");
            application.GoToSlide(2);

            Console.WriteLine("host: slide show ends");
            application.EndSlideShow();

            Console.WriteLine("host: disconnect");
            addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
            Console.WriteLine("host: done");
        }
    }
}
