/*
 * Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program this machine lacks): only
 * what HelpFile._GetContent calls. Workbooks.Open reads the file through the served
 * ExcelDataReader (.xls and .xlsx); UsedRange.Value2 holds the first sheet's cells as a 1-based
 * object[,], or the value itself for a one-cell range. As in Excel, an open workbook holds its
 * file against writers until Close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            var rows = new List<object[]>();
            var stream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            using (var reader = ExcelReaderFactory.CreateReader(stream, new ExcelReaderConfiguration { LeaveOpen = true }))
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int j = 0; j < row.Length; j++)
                        row[j] = reader.GetValue(j);
                    rows.Add(row);
                }
            }
            int columns = 0;
            foreach (var row in rows)
                columns = Math.Max(columns, row.Length);
            var cells = (object[,])Array.CreateInstance(typeof(object), new[] { rows.Count, columns }, new[] { 1, 1 });
            for (int i = 0; i < rows.Count; i++)
                for (int j = 0; j < rows[i].Length; j++)
                    cells[i + 1, j + 1] = rows[i][j];
            var book = new Workbook { file = stream };
            book.Sheets[1] = new Worksheet { UsedRange = new Range { Value2 = cells.Length == 1 ? cells[1, 1] : cells } };
            return book;
        }
    }

    public class Workbook
    {
        /// <summary>Keyed from 1, as Excel numbers its sheets; only the first sheet is read.</summary>
        public Dictionary<object, object> Sheets { get; } = new Dictionary<object, object>();

        internal Stream file;

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            file.Close();
        }
    }

    public class Worksheet
    {
        public Range UsedRange { get; set; }
    }

    public class Range
    {
        public object Value2 { get; set; }
    }
}
