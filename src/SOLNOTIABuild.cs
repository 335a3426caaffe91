/*
 * Lets the program load libraries stored as embedded resources. After Application has run, any
 * assembly the runtime can't find is looked up by its simple name plus ".dll" among the resource
 * names and loaded from the resource's bytes.
 */
using System;
using System.Reflection;
class SOLNOTIABuild
{
    public void Application()
    {
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler((sender, args) =>
        {
            String resourceName = new AssemblyName(args.Name).Name + ".dll";

            var resourceNames = GetType().Assembly.GetManifestResourceNames();
            var resource = Array.Find(resourceNames, element => element.EndsWith(resourceName));
            // Returning null lets resolution fail as usual when no resource matches.
            if (resource == null)
                return null;
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
            {
                Byte[] assemblyData = new Byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);
                return Assembly.Load(assemblyData);
            }
        });
    }
}
