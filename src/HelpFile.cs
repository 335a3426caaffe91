/*
 * Provides file helpers: the application path, plain text read from spreadsheet, Word and text
 * files, appending to and truncating text files, and a "|"-joined blacklist read from
 * blacklist_url.txt beside the executable. Readers log failures through Log.WriteLine and return
 * what they have collected, or null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Data;
using System.Data.OleDb;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

public class HelpFile
{
    public static string strPathDestop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

    /// <summary>
    /// Plain concatenation, so folder needs a leading backslash; on failure it shows the logged
    /// message and returns null.
    /// </summary>
    public static string _getPathApp(string folder)
    {
        string path = null;
        try
        {
            path = new DirectoryInfo(Path.GetDirectoryName(Application.ExecutablePath) + folder).FullName;
        }
        catch (Exception ex)
        {
            MessageBox.Show(Log.WriteLine("HelpFile/635921625431575934" + folder, ex));
        }
        return path;
    }

    /// <summary>
    /// Chooses a reader by lower-cased extension; unknown extensions and a failed text read return
    /// null, while the Excel and Word branches return the collected text, possibly empty.
    /// </summary>
    public static string _GetContent(string strDuongDan)
    {
        string dofFile = new FileInfo(strDuongDan).Extension.ToLower();
        StringBuilder c = new StringBuilder(null, 1024);
        if (".xls".Equals(dofFile) || ".xlsx".Equals(dofFile))
        {
            // A system detected as 32-bit reads through OLE DB; a 64-bit system goes through Excel
            // interop.
            if (!_Is64BitSystem())
            {
                try
                {
                    string strConnection = "";
                    switch (dofFile)
                    {
                        case ".xls":
                            // HDR=No keeps the first row as data, and IMEX=1 reads mixed-type
                            // columns as text.
                            strConnection = String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=No;IMEX=1\";", strDuongDan);
                            break;
                        case ".xlsx":
                            strConnection = String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=No;IMEX=1\";", strDuongDan);
                            break;
                    }
                    // Only column 0 of the sheet named Sheet1 is read, one line per row.
                    OleDbDataAdapter sda = new OleDbDataAdapter("Select*from[Sheet1$]", strConnection);
                    DataSet ds = new DataSet();
                    sda.Fill(ds);
                    MessageBox.Show("Mở file ok");
                    foreach (DataRow item in ds.Tables[0].Rows)
                    {
                        c.Append(item[0].ToString()).AppendLine();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine("HelpFile/635931082713824367", ex);
                }
                return c.ToString();
            }
            else
            {
                Excel.Application ExcelObj = null;
                Excel.Workbook ExcelBook = null;
                try
                {
                    ExcelObj = new Excel.ApplicationClass();
                    ExcelBook = ExcelObj.Workbooks.Open(strDuongDan, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);

                    Excel.Worksheet ExcelSheet = (Excel.Worksheet)ExcelBook.Sheets[1];
                    Excel.Range Range = ExcelSheet.UsedRange;
                    // Value2 is a 1-based array; a one-cell used range returns a single value
                    // instead, which is put in a one-cell array of the same form.
                    object[,] values = Range.Value2 as object[,];
                    if (values == null)
                    {
                        values = (object[,])Array.CreateInstance(typeof(object), new[] { 1, 1 }, new[] { 1, 1 });
                        values[1, 1] = Range.Value2;
                    }
                    var lineText = "";
                    // Every non-empty cell of the first sheet becomes its own line, row by row.
                    for (int i = 1; i <= values.GetLength(0); i++)
                    {
                        for (int j = 1; j <= values.GetLength(1); j++)
                        {
                            lineText = Convert.ToString(values[i, j]) ?? "";
                            if (!"".Equals(lineText))
                                c.Append(lineText).AppendLine();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLine("HelpFile/635931082997901577", ex);
                }
                finally
                {
                    // Closes the workbook and quits the hidden Excel, whether or not the read failed.
                    if (ExcelBook != null) ExcelBook.Close(false);
                    if (ExcelObj != null) ExcelObj.Quit();
                }
                return c.ToString();
            }

        }
        else if (".doc".Equals(dofFile) || ".docx".Equals(dofFile))
        {
            Word.Application WordObj = null;
            Word.Document d = null;
            object nothing = Missing.Value;
            try
            {
                // Opens the document read-only and copies its whole text; it is closed and Word
                // quits below, whether or not the read failed.
                WordObj = new Word.ApplicationClass();
                object docName = strDuongDan ?? "";
                object readOnly = true;
                d = WordObj.Documents.Open(
                                        ref docName,
                                        ref nothing,
                                        ref readOnly,
                                        ref nothing, ref nothing, ref nothing,
                                        ref nothing, ref nothing, ref nothing,
                                        ref nothing, ref nothing, ref nothing,
                                        ref nothing, ref nothing, ref nothing, ref nothing);
                c.Append(d.Content.Text);
            }
            catch (Exception ex)
            {
                Log.WriteLine("HelpFile/635931082090979457", ex);
            }
            finally
            {
                if (d != null) d.Close(ref nothing, ref nothing, ref nothing);
                if (WordObj != null) WordObj.Quit(ref nothing, ref nothing, ref nothing);
            }
            return c.ToString();
        }
        else if (".txt".Equals(dofFile) || ".dll".Equals(dofFile))//thêm đuôi .dll cho công văn giao lưu
        {
            try
            {
                // Detects a byte order mark, otherwise reads UTF-8, and ends every line with "\n"
                // whatever the file used.
                StreamReader sr = new StreamReader(strDuongDan, Encoding.UTF8, true, 1024);
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    c.Append(line + "\n");
                }
                sr.Close();
                return c.ToString();
            }
            catch (Exception ex) { Log.WriteLine("HelpFile/635925028712478813", ex); }
        }
        return null;

    }

    public static bool _Is64BitSystem()
    {
        // ProgramFiles(x86) is defined only on 64-bit Windows; when it is unset, Directory.Exists
        // receives null and returns false.
        if (Directory.Exists(Environment.GetEnvironmentVariable("ProgramFiles(x86)")))
            return true;
        return false;
    }
    /// <summary>
    /// [true] Appends text to the stream
    /// </summary>
    public static void SaveFile(string strContent, string path)
    {
        try
        {
            TextWriter tw = new StreamWriter(path, true, Encoding.UTF8);
            tw.WriteLine(strContent);
            tw.Close();
        }
        catch (Exception ex)
        {
            Log.WriteLine("HelpFile/635925029173908979" + path, ex);
        }
    }
    public static void ClearFile(string path)
    {
        try
        {
            TextWriter tw = new StreamWriter(path, false, Encoding.UTF8);
            tw.Write("");
            tw.Close();
        }
        catch (Exception ex)
        {
            Log.WriteLine("HelpFile/635925029324697757" + path, ex);
        }
    }

    //blacklist_url.txt
    public static string fileLink
    {
        get { return fixLink(); }
    }
    /// <summary>
    /// Reads the file on every fileLink access; for example, lines "a.jpg" and "b.png" give
    /// "a.jpg|b.png".
    /// </summary>
    private static string fixLink()
    {
        StringBuilder s = new StringBuilder(null, 1024);
        string pathTmp = _getPathApp("\\blacklist_url.txt");//bỏ qua các link hình ảnh
        try
        {
            StreamReader sr = new StreamReader(pathTmp, Encoding.UTF8, true, 1024);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                s.Append(line + "|");
            }
            sr.Close();
            // An empty file makes Remove(-1) throw, and a missing file throws on open, so both
            // cases return "".
            return s.ToString().Remove(s.Length - 1);
        }
        catch (Exception ex) { Log.WriteLine("HelpFile/635925029509082570", ex); return ""; }
    }
}
