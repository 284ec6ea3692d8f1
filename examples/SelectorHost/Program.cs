// Host example: does the CAD program's part in starting the add-in and no more. It creates the CAD stand-in,
// connects the add-in (which opens its main window), runs that window and disconnects the add-in when it closes.
using SolidWorks.Interop.sldworks;
using sw_fa_prod_selector_online.UI;
using System;
using System.Windows.Forms;

namespace SelectorHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var swApp = new SldWorks();
            var addin = new SwAddin();
            if (!addin.ConnectToSW(swApp, 0)) return;
            Application.Run(addin.mainForm);
            addin.DisconnectFromSW();
        }
    }
}
