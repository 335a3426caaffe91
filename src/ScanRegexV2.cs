/*
 * Extracts data from fetched pages into ScanV2's shared lists. AddLink pulls anchor addresses,
 * makes relative ones absolute against the page's site, and adds those that pass the site filter,
 * the duplicate check and the exclusion list. AddEmail, AddMobile and AddRegex apply the user's
 * patterns to page content and store each new match with the page address. Duplicate checks
 * compare only against the newest part of each list, a window computed by DuplicateIn. An empty
 * pattern switches that kind of extraction off.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using static ScanConfigV2;

public class ScanRegexV2
{
    public static string patternRegex { get; set; }

    public static string patternEmail { get; set; }

    public static string patternMobile { get; set; }
    /// <summary>
    /// FixReplace writes this marker over any excluded fragment; finding the marker afterwards is
    /// how an exclusion is detected.
    /// </summary>
    public static string indexOut = "#break#";

    public static void AddLink(string isHtml, string isUrl)
    {
        try
        {
            string pReg = "<a .*?(\\s*(.+?)\\s*)</a>";
            string hPreg = "(href=(['].*?[']))";
            string pRegUrl = @"(http(s)?://([\w-]+\.?)+)";

            MatchCollection mCollection;
            mCollection = Regex.Matches(isHtml + "", pReg, RegexOptions.Singleline);

            string ahref = "";
            foreach (Match match in mCollection)
            {
                ahref = match.Groups[0].Value;

                MatchCollection mHref;
                mHref = Regex.Matches(ahref, hPreg, RegexOptions.Singleline);

                foreach (Match href in mHref)
                {
                    // Group 2 is the quoted value with its quotes, so the quotes are stripped
                    // here.
                    ahref = href.Groups[2].Value.Replace("'", "");

                    Match site = new Regex(pRegUrl).Match(isUrl);
                    if (ahref.IndexOf("://") <= 0)
                    {
                        int indexof = ahref.IndexOf("/");
                        if (indexof == 0)
                        {
                            ahref = site + "" + ahref;
                        }
                        else
                        {
                            ahref = site + "/" + ahref;
                        }
                    }

                    // Links are stored unchecked so a worker can claim them later. DuplicateLink
                    // also rejects off-site links.
                    if (!ahref.Equals(""))
                        if (DuplicateLink(ahref) == false && FixReplace(ahref) == false)
                            ScanV2.itemLink.Add(new ScanV2.Links { href = ahref, checker = false });
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938401170219852", ex);
        }
        return;
    }

    /// <summary>
    /// Read once, when the class is first used. Each '|'-separated fragment of HelpFile.fileLink
    /// excludes any link that contains it.
    /// </summary>
    private static string[] blacklist = HelpFile.fileLink.Split('|');

    public static bool FixReplace(string reHref)
    {
        try
        {
            foreach (var item in blacklist)
            {
                reHref = reHref.Replace(item, indexOut);
                if (reHref.IndexOf(indexOut) >= 0)
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938401359760819", ex);
        }
        return false;
    }

    /// <summary>
    /// Strips accents from ScanV2.isInput with boDau, lowercases it and joins its words with
    /// hyphens. Returns true when reHref, as given, contains that text; input "Đồ ăn" looks for
    /// "do-an".
    /// </summary>
    public static bool FixKhongDau(string reHref)
    {
        try
        {
            string strfind = SOLNOTIACode.boDau(ScanV2.isInput).ToLower();
            if (reHref.IndexOf(strfind) >= 0)
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938401537582085", ex);
        }
        return false;
    }

    /// <summary>
    /// Start index for checking only the newest startCount items. With 3500 items and a window of
    /// 3000 the result is 500, and any count at or below the window gives 0.
    /// </summary>
    public static int DuplicateIn(int startCount, int totalCount)
    {
        int result = totalCount - (startCount);
        if (result > 0)
        {
            return result;
        }
        else
            return 0;
    }

    private static bool DuplicateLink(string ahref)
    {
        try
        {
            string pRegUrl = @"(http(s)?://([\w-]+\.?)+)";
            string checkUrl = ScanV2.isUrlInSite;

            string ckeckHTTP = new Regex(pRegUrl).Match(checkUrl ?? "").Value.Replace("www.", "");
            string ahrefHTTP = new Regex(pRegUrl).Match(ahref).Value.Replace("www.", "");

            // When checkLinkIn is set, a link on any other host is rejected here as if it were a
            // duplicate.
            if (ScanV2.checkLinkIn == true)
                if (!ahrefHTTP.Equals(ckeckHTTP))
                {
                    return true;
                }

            int count = DuplicateIn(3000, ScanV2.itemLink.Count);
            // Compares against indices count-1 through Count-1. i equal to 0 is skipped so index
            // -1 is never read; with 10 links, indices 0 through 9 are checked.
            for (int i = count; i <= ScanV2.itemLink.Count; i++)
            {
                if (i != 0)
                {
                    int imi = i - 1;
                    if (ahref.Equals(ScanV2.itemLink[imi].href))
                    {
                        return true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938402013387790", ex);
        }
        return false;
    }

    public static void AddMobile(string isHtmlToText, string isUrl)
    {
        try
        {
            // An empty pattern turns phone extraction off.
            if (patternMobile.Equals(""))
            {
                return;
            }

            string pRe = @"\b[0].{1,14}\b";
            // Removing separators joins formatted numbers, so "(090) 123-4567" becomes "090
            // 1234567".
            isHtmlToText = isHtmlToText.Replace(".", "").Replace(",", "").Replace("(", "").Replace(")", "").Replace("-", "");

            // Each candidate starts with 0 at a word boundary and runs up to 14 more characters.
            // After spaces are removed, only the leading run of digits is kept. Example: "090
            // 1234567 now" becomes "0901234567now", which splits to "0901234567".
            MatchCollection mCollection = Regex.Matches(isHtmlToText, pRe, RegexOptions.Singleline);
            foreach (Match match in mCollection)
            {
                var digitRuns = Regex.Split(match.Groups[0].Value.Replace(" ", ""), @"\D+");
                string strMobile = digitRuns[0];

                // The user's pattern decides what counts as a number. Its first match in the digit
                // run is stored with the page address, unless it is among the newest 200 numbers.
                var mobile = Regex.Match(strMobile, patternMobile).Value;
                if (!mobile.Equals(""))
                {
                    if (DuplicateMobile(mobile) == false)
                    {
                        ScanV2.itemMobile.Add(new ScanV2.Mobiles { mobile = mobile, href = isUrl });
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938402225117301", ex);
        }
    }

    private static bool DuplicateMobile(string mobile)
    {
        try
        {
            int count = DuplicateIn(200, ScanV2.itemMobile.Count);
            for (int i = count; i < ScanV2.itemMobile.Count; i++)
            {
                if (mobile.Equals(ScanV2.itemMobile[i].mobile))
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938402382000278", ex);
        }
        return false;
    }

    public static void AddEmail(string isHtmlToText, string isUrl)
    {
        try
        {
            // An empty pattern turns e-mail extraction off.
            if (patternEmail.Equals(""))
            {
                return;
            }

            // Singleline lets the user's pattern span line breaks. Every non-empty match that is
            // not among the newest 200 stored addresses is added with the page address.
            MatchCollection mCollection = Regex.Matches(isHtmlToText, patternEmail, RegexOptions.Singleline);
            foreach (Match match in mCollection)
            {
                var email = match.Groups[0].Value;
                if (!email.Equals(""))
                {
                    if (DuplicateEmail(email) == false)
                    {
                        ScanV2.itemEmail.Add(new ScanV2.Emails { email = email, href = isUrl });
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938402560290622", ex);
        }
    }

    private static bool DuplicateEmail(string email)
    {
        try
        {
            int count = DuplicateIn(200, ScanV2.itemEmail.Count);
            for (int i = count; i < ScanV2.itemEmail.Count; i++)
            {
                if (email.Equals(ScanV2.itemEmail[i].email))
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938403799884878", ex);
        }
        return false;
    }

    public static void AddRegex(string Html, string isUrl)
    {
        try
        {
            if (patternRegex.Equals(""))
            {
                return;
            }

            // Runs case-insensitively on the Html argument, so a pattern can match tags and
            // attributes as well as text.
            MatchCollection mCollection = Regex.Matches(Html, patternRegex, RegexOptions.IgnoreCase);
            foreach (Match match in mCollection)
            {
                var strRegex = match.Groups[0].Value;
                if (!strRegex.Equals(""))
                {
                    if (DuplicateRegex(strRegex) == false)
                    {
                        ScanV2.itemRegexs.Add(new ScanV2.Regexs { strRegex = strRegex, href = isUrl });
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938403975675057", ex);
        }
    }

    private static bool DuplicateRegex(string regex)
    {
        try
        {
            // Compares with every stored match, so a value found on any earlier page is not added
            // again.
            for (int i = 0; i < ScanV2.itemRegexs.Count; i++)
            {
                if (regex.Equals(ScanV2.itemRegexs[i].strRegex))
                {
                    return true;
                }
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "/635938404140214618", ex);
        }
        return false;
    }

}
