using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using AddInDesignerObjects;
using BeltaNia;
using Gardenor.WpsPlugin.Common;
using Microsoft.Office.Interop.PowerPoint;
using WelnovoTipComponent;

namespace Gardenor.WpsPlugin.EvleNo
{
    /// <summary>
    /// The add-in's COM identity, through which the host creates it, and its loading.
    /// </summary>
    [ComVisible(true)]
    [Guid("03416C8E-266D-421E-88DE-F82258730461")]
    [ProgId("Gardenor.WpsPlugin.EvleNo.WppAddIn")]
    public partial class WppAddIn
    {
        /// <summary>
        /// Implements the OnConnection method of the IDTExtensibility2 interface.
        /// Receives notification that the Add-in is being loaded.
        /// </summary>
        /// <param name="Application">Root object of the host application.</param>
        /// <param name="ConnectMode">Describes how the Add-in is being loaded.</param>
        /// <param name="AddInInst">Object representing this Add-in.</param>
        /// <param name="custom">Array of parameters that are host application specific.</param>
        /// <seealso class="IDTExtensibility2" />
        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            pptApplication = (Microsoft.Office.Interop.PowerPoint.Application)Application;

            isOffice = CheckOfficeVersion.IsOffice2013Sp1Above();

            // The overlay may not run yet: the proxy connects on its first call.
            crossAppDomainObject = IpcFactory.ConnectServer();

            AddHostEvent("SlideShowBegin", new EApplication_SlideShowBeginEventHandler(PptApplication_SlideShowBegin));
            AddHostEvent("SlideShowNextSlide", new EApplication_SlideShowNextSlideEventHandler(PptApplication_SlideShowNextSlide));
            AddHostEvent("SlideShowEnd", new EApplication_SlideShowEndEventHandler(PptApplication_SlideShowEnd));

            //启动笔
            WelnovoHidDevice.AppStart(ApplicationType.Window);
        }

        /// <summary>
        /// The handlers added to the host's events, kept so that OnDisconnection removes the same ones.
        /// </summary>
        private readonly Dictionary<string, Delegate> hostEventHandlers = new Dictionary<string, Delegate>();

        private void AddHostEvent(string name, Delegate handler)
        {
            hostEventHandlers[name] = handler;
            HostEvent(name).AddEventHandler(pptApplication, handler);
        }

        /// <summary>
        /// Removes each handler that AddHostEvent added.
        /// </summary>
        private void RemoveHostEvents()
        {
            foreach (KeyValuePair<string, Delegate> hostEventHandler in hostEventHandlers)
            {
                HostEvent(hostEventHandler.Key).RemoveEventHandler(pptApplication, hostEventHandler.Value);
            }
            hostEventHandlers.Clear();
        }

        /// <summary>
        /// A COM host's event is hooked through its connection point; a managed host's is a plain event.
        /// </summary>
        private EventInfo HostEvent(string name)
        {
            return Marshal.IsComObject(pptApplication)
                ? new ComAwareEventInfo(typeof(EApplication_Event), name)
                : typeof(EApplication_Event).GetEvent(name);
        }
    }
}
