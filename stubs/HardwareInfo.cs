/*
 * Stand-in for the lib_uncompress library, which no registry here serves: HardwareInfo.HardwareId
 * joins this machine's identity (name, processors, OS, user domain) into one id, read once when
 * SOLNOTIALicense111.KeyApp is made.
 */
using System;

namespace lib_uncompress
{
    public static class HardwareInfo
    {
        public static string HardwareId
        {
            get
            {
                return string.Join("|", Environment.MachineName, Environment.ProcessorCount,
                    Environment.OSVersion.VersionString, Environment.Is64BitOperatingSystem, Environment.UserDomainName);
            }
        }
    }
}
