/*
 * Keeps a small text log beside the application. WriteLine appends a timestamped entry with the
 * caller's tag and the exception message, creating the file first if needed. CheckDelete runs
 * before each write and empties the file once it grows past 9999 bytes; in that case the entry for
 * that call is dropped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

public class Log
{
    private static string path = HelpFile._getPathApp("\\Log.txt");

    public static string WriteLine(string str, Exception ex)
    {
        try
        {
            if (!File.Exists(path))
            {
                TextWriter tw = new StreamWriter(path, false, Encoding.UTF8);
                tw.Write("log");
                tw.Close();
            }

            if (CheckDelete() != true)
            {
                TextWriter tw = new StreamWriter(path, true, Encoding.UTF8);
                String strLog = DateTime.Now + " (Lỗi: " + str + ")" + tw.NewLine + "*****Mô tả: " + ex.Message + "*****" + tw.NewLine + tw.NewLine + "-------------------------------------------------------------------" + tw.NewLine;
                tw.Write(strLog);
                tw.Close();
                return strLog;
            }
        }
        catch
        {
            // If any step of the write fails, a fixed marker line is appended instead where the
            // file can still be written, and the caller gets back the tag it passed.
            try
            {
                TextWriter tw = new StreamWriter(path, true, Encoding.UTF8);
                String strLog = "-----WriteLine-----";
                tw.Write(strLog);
                tw.Close();
            }
            catch { }
        }
        return str;
    }

    /// <summary>
    /// Returns the whole log text through HelpFile._GetContent.
    /// </summary>
    public static string ToString()
    {
        return HelpFile._GetContent(path);
    }

    private static bool CheckDelete()
    {
        try
        {
            long fileSize = new FileInfo(path).Length;
            if (fileSize > 9999)
            {
                TextWriter tw = new StreamWriter(path, false, Encoding.UTF8);
                tw.WriteLine("");
                tw.Close();
                return true;
            }
        }
        catch (Exception ex)
        {
            WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938389775931844", ex);
        }

        return false;
    }
}
