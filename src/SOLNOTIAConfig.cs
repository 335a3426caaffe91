/*
 * Loads named patterns for a list control from Regex.txt, and checks that a start address looks
 * like a web URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static DropDown;

public class DropDown
{
    public List<Item> isComboBoxData = new List<Item>();

    public DropDown()
    {
        StreamReader f1 = null;
        try
        {
            // Each line has the form "name:pattern" and is split at the first colon, so patterns
            // may contain colons; "Email:\w+@\w+" gives Text "Email" and Value "\w+@\w+". A line
            // without a colon throws, which is logged and ends loading with the items read so far.
            f1 = new StreamReader(HelpFile._getPathApp("\\Regex.txt"), Encoding.UTF8, true, 1024);
            string value;
            while ((value = f1.ReadLine()) != null)
            {
                int vitri = value.IndexOf(":");
                string chuoi = value.Remove(vitri);
                var value2 = value.Remove(0, vitri + 1);
                isComboBoxData.Add(new Item { Text = chuoi, Value = value2 });
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine("SOLNOTIAConfig/635921599225891167", ex);
        }
        finally
        {
            if (f1 != null) f1.Close();
        }
    }

    public class Item
    {
        public string Text { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Returning Text makes list controls display the name, while Value holds the pattern.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}

internal class SOLNOTIAConfig
{
    public static bool validateDomail(string url)
    {
        // The pattern is unanchored, so the check passes when any part of the string is an http or
        // https address whose host contains at least one dot.
        String pRegUrl = @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
        Match mCollection = new Regex(pRegUrl).Match(url);
        if (mCollection.Success)
        {
            return true;
        }
        else
            return false;
    }
}
