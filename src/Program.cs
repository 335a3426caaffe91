/*
 * The program's start: registers the embedded-library resolver, then shows the main window that
 * SOLNOTIALicense111.LoadCus creates.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        new SOLNOTIABuild().Application();
        Application.EnableVisualStyles();
        Run();
    }

    /// <summary>
    /// Kept out of Main: Mono may initialise the classes a method uses when it compiles it, and
    /// SOLNOTIALicense111 needs the libraries that the resolver above supplies.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void Run()
    {
        if (SOLNOTIALicense111.LoadCus())
            Application.Run(SOLNOTIALicense111.result);
    }
}
