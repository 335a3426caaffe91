/*
 * Shared helpers: current and future times, and the executable's creation and write dates. Also an
 * uppercase-hex MD5 of a string, internet and ping checks, and assembly attribute readers for the
 * about details. boDau turns accented text into plain, hyphenated text. The link filter uses
 * boDau, and the licence key uses isMD5, isVersion and the folder creation date.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

internal class SOLNOTIACode
{
    public static string PathDestop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

    public static DateTime NextTime(int minutes)
    {
        return DateTime.Now.AddMinutes(minutes);
    }

    public static DateTime TimeNow
    {
        get
        {
            return DateTime.Now;
        }
    }

    public static string isMD5(string str)
    {
        Byte[] originalBytes = new UTF8Encoding().GetBytes(str);
        // The 16-byte digest becomes 32 uppercase hex characters once BitConverter's dashes are
        // removed.
        Byte[] encodedBytes = ((HashAlgorithm)CryptoConfig.CreateFromName("MD5")).ComputeHash(originalBytes);
        String hash = BitConverter.ToString(encodedBytes).Replace("-", String.Empty).ToUpper();
        return hash;
    }

    public static DateTime getCreatApp
    {
        get
        {
            return File.GetCreationTime(Application.ExecutablePath);
        }
    }
    public static DateTime getCreatFolder
    {
        get
        {
            return File.GetCreationTime(Application.StartupPath);
        }
    }
    public static DateTime getUpDateApp
    {
        get
        {
            return File.GetLastWriteTime(Application.ExecutablePath);
        }
    }

    [DllImport("wininet.dll")]
    private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

    /// <summary>
    /// Returns the wininet result of whether the machine has a connection; the connection
    /// description flags are discarded.
    /// </summary>
    public static bool IsConnectedToInternet()
    {
        int Desc;
        return InternetGetConnectedState(out Desc, 0);
    }

    public static bool IsPingHost(string host)
    {
        bool pingable = false;
        try
        {
            Ping pinger = new Ping();
            String Preurl = @"(http(s)?://([\w-]+\.?)+)";
            String geturl = new Regex(Preurl).Match(host).Value.Replace("www.", "").Replace("https://", "").Replace("http://", "");
            if (!geturl.Equals(""))
                host = geturl;
            // Waits up to 3000 ms. Any failure, including an exception from Send, gives false.
            PingReply reply = pinger.Send(host, 3000);
            if (reply.Status == IPStatus.Success)
                return true;
        }
        catch (Exception)
        {
        }
        return pingable;
    }

    public static String isTitle
    {
        get
        {
            Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
            if (attributes.Length > 0)
            {
                AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                if (titleAttribute.Title != "")
                {
                    return titleAttribute.Title;
                }
            }
            // Falls back to the executable's file name without extension when there is no
            // non-empty title attribute.
            return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        }
    }

    public static string isVersion
    {
        get
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString().Remove(3);
        }
    }

    public static String isDescription
    {
        get
        {
            Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyDescriptionAttribute)attributes[0]).Description;
        }
    }

    public static String isProduct
    {
        get
        {
            Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyProductAttribute)attributes[0]).Product;
        }
    }

    public static String isCopyright
    {
        get
        {
            Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
        }
    }

    public static String isCompany
    {
        get
        {
            Object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
            if (attributes.Length == 0)
            {
                return "";
            }
            return ((AssemblyCompanyAttribute)attributes[0]).Company;
        }
    }

    /// <summary>
    /// Row 0 lists the plain letters. Every character in row i is replaced by the letter at
    /// position i-1 of row 0, so row 1 maps to 'a', row 2 to 'A' and row 11 to 'd'.
    /// </summary>
    private static readonly string[] VietNamChar = new string[]{
    "aAeEoOuUiIdDyY",
    "áàạảãâấầậẩẫăắằặẳẵ",
    "ÁÀẠẢÃÂẤẦẬẨẪĂẮẰẶẲẴ",
    "éèẹẻẽêếềệểễ",
    "ÉÈẸẺẼÊẾỀỆỂỄ",
    "óòọỏõôốồộổỗơớờợởỡ",
    "ÓÒỌỎÕÔỐỒỘỔỖƠỚỜỢỞỠ",
    "úùụủũưứừựửữ",
    "ÚÙỤỦŨƯỨỪỰỬỮ",
    "íìịỉĩ",
    "ÍÌỊỈĨ",
    "đ",
    "Đ",
    "ýỳỵỷỹ",
    "ÝỲỴỶỸ"
    };

    /// <summary>
    /// Replaces each accented letter with its plain form, then turns spaces into hyphens, so "Đồ
    /// ăn" becomes "Do-an". If the loop throws, the error is logged and the space replacement still
    /// runs on what was converted so far.
    /// </summary>
    public static string boDau(String str)
    {
        try
        {
            for (int i = 1; i < VietNamChar.Length; i++)
            {
                for (int j = 0; j < VietNamChar[i].Length; j++)
                    str = str.Replace(VietNamChar[i][j], VietNamChar[0][i - 1]);
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938397032665780", ex);
        }
        return str.Replace(" ", "-");
    }

}
