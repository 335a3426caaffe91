/*
 * The program's start: registers the embedded-library resolver, then shows the main window that
 * SOLNOTIALicense111.LoadCus creates.
 */
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        new SOLNOTIABuild().Application();
        Application.EnableVisualStyles();
        if (SOLNOTIALicense111.LoadCus())
            Application.Run(SOLNOTIALicense111.result);
    }
}
