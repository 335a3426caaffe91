/*
 * Feeds the result grids one row per call. Each Show method keeps a private cursor into one ScanV2
 * result list: regex matches, e-mails or phone numbers. It inserts the next unshown item at the
 * top of the given grid together with its source address, then advances the cursor. The grid is
 * capped by dropping the row at the cap's last index before inserting. Clear rewinds all three
 * cursors, so a new scan is shown from its first item.
 */
using System;
using System.Windows.Forms;

class ScanConfigV2
{
    #region Variable

    /// <summary>
    /// Index of the next regex match to show. It only moves forward until Clear resets it.
    /// </summary>
    private static int rowRegex = 0;
    private static int rowEmail = 0;
    private static int rowMobile = 0;
    public static string info { get; set; }
    public static int TrangThai { get; set; }

    #endregion Variable

    #region Method

    public static void ShowDataRegex(DataGridView dataGridView, int intshowGrid)
    {
        try
        {
            // Nothing happens while the list is empty or once every stored match has been shown,
            // so repeated calls catch up one item at a time.
            if (rowRegex < ScanV2.TotalRegex && ScanV2.TotalRegex != 0)
            {
                if (rowRegex == ScanV2.TotalRegex)
                    return;

                // Example with intshowGrid 50: a grid holding 50 rows loses the row at index 49,
                // the oldest, and the new item goes in at index 0, so the grid stays at 50 rows.
                if (dataGridView.Rows.Count > intshowGrid - 1)
                {
                    dataGridView.Rows.RemoveAt(intshowGrid - 1);
                    dataGridView.Rows.Insert(0, ScanV2.itemRegexs[rowRegex].strRegex, ScanV2.itemRegexs[rowRegex].href);
                }
                else
                {
                    dataGridView.Rows.Insert(0, ScanV2.itemRegexs[rowRegex].strRegex, ScanV2.itemRegexs[rowRegex].href);
                }
                // Advanced only after a successful insert. If the grid throws, the error is logged
                // and the same item is tried again on the next call.
                rowRegex++;
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine("ScanConfigV2/635927648750013803", ex);
        }
    }

    public static void ShowDataEmail(DataGridView dataGridView, int intshowGrid)
    {
        try
        {
            // Same one-item-per-call scheme as ShowDataRegex, reading ScanV2.itemEmail through its
            // own cursor.
            if (rowEmail < ScanV2.TotalEmail && ScanV2.TotalEmail != 0)
            {
                if (rowEmail == ScanV2.TotalEmail)
                    return;

                if (dataGridView.Rows.Count > intshowGrid - 1)
                {
                    dataGridView.Rows.RemoveAt(intshowGrid - 1);
                    dataGridView.Rows.Insert(0, ScanV2.itemEmail[rowEmail].email, ScanV2.itemEmail[rowEmail].href);
                }
                else
                {
                    dataGridView.Rows.Insert(0, ScanV2.itemEmail[rowEmail].email, ScanV2.itemEmail[rowEmail].href);
                }
                rowEmail++;
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine("ScanConfigV2/635927649193630700", ex);
        }
    }

    public static void ShowDataMobile(DataGridView dataGridView, int showRowGrid)
    {
        try
        {
            // Same scheme again for ScanV2.itemMobile, with the cap passed as showRowGrid.
            if (rowMobile < ScanV2.TotalMobile && ScanV2.TotalMobile != 0)
            {
                if (rowMobile == ScanV2.TotalMobile)
                    return;

                if (dataGridView.Rows.Count > showRowGrid - 1)
                {
                    dataGridView.Rows.RemoveAt(showRowGrid - 1);
                    dataGridView.Rows.Insert(0, ScanV2.itemMobile[rowMobile].mobile, ScanV2.itemMobile[rowMobile].href);
                }
                else
                {
                    dataGridView.Rows.Insert(0, ScanV2.itemMobile[rowMobile].mobile, ScanV2.itemMobile[rowMobile].href);
                }

                rowMobile++;
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine("ScanConfigV2/635927649521772524", ex);
        }
    }

    #endregion Method

    public static void Clear()
    {
        rowRegex = 0;
        rowEmail = 0;
        rowMobile = 0;
        TrangThai = 0;
        info = "";
        CountTime.Reset();
    }
}
