/*
 * Builds a machine-bound key and creates the main scanner form. KeyApp joins three parts: an MD5
 * of HardwareInfo.HardwareId plus the program folder's creation ticks, a fixed prefix ending in
 * the version digits ("1.2" gives "12"), and that folder's creation date as ddMMyy. LoadCus keeps
 * the new form in result; if construction fails, it shows the error and returns false.
 */
using lib_uncompress;
using System;
using System.Windows.Forms;

public class SOLNOTIALicense111
{
    private static string cty = "RalsaBexV" + SOLNOTIACode.isVersion.Replace(".", "");
    private static string accKey = "<ACCOUNT_KEY>";

    public static string KeyApp =
        SOLNOTIACode.isMD5(HardwareInfo.HardwareId + SOLNOTIACode.getCreatFolder.Ticks) + "-" + cty + "-" + SOLNOTIACode.getCreatFolder.ToString("ddMMyy");

    public static FormScaner result;
    public static int Expired { get; set; }

    public static bool LoadCus()
    {
        try
        {
            result = new FormScaner();
            return true;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString(), "Thông báo");
        }
        return false;
    }
}
