/*
 * The rules the crawl rests on: ScanRegexV2's link, e-mail, phone and pattern rules with their
 * duplicate windows and empty patterns, accent stripping, the log's truncation, the machine key
 * and the wininet internet check.
 */
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// xUnit builds a new instance for each test. Clearing the shared static lists here keeps one
    /// test's links and findings out of the next.
    /// </summary>
    public RuleTests()
    {
        ScanV2.Clear();
    }

    [Fact]
    public void AddLink_MakesLinksAbsolute_KeepsToTheSite_SkipsDuplicatesAndBlacklist()
    {
        string html = "<a href='/a.html'>A</a><a href='b.html'>B</a><a href='http://www.site.test/a.html'>A again</a>"
            + "<a href='http://other.test/c.html'>C</a><a href='/a.html'>A</a><a href='/photo.jpg'>P</a>";
        ScanV2.isUrlInSite = "http://site.test/";
        ScanV2.checkLinkIn = true;
        ScanRegexV2.AddLink(html, "http://site.test/dir/page.html");
        // b.html on the page /dir/page.html resolves to /b.html, taken from the site root. The www
        // host counts as the same site, while other.test is dropped while checkLinkIn is on. The
        // second /a.html is a duplicate, and photo.jpg is skipped.
        Assert.Equal(new[] { "http://site.test/a.html", "http://site.test/b.html", "http://www.site.test/a.html" }, ScanV2.itemLink.Select(link => link.href));
        Assert.All(ScanV2.itemLink, link => Assert.False(link.checker));

        ScanV2.checkLinkIn = false;
        ScanRegexV2.AddLink(html, "http://site.test/");
        Assert.Equal("http://other.test/c.html", ScanV2.itemLink.Last().href);
        // With checkLinkIn off, only other.test/c.html is new, which brings the count from 3 to 4.
        Assert.Equal(4, ScanV2.TotalLink);
    }

    [Fact]
    public void AddEmail_SkipsAddressesAmongTheNewest200_AndAnEmptyPatternSwitchesItOff()
    {
        ScanRegexV2.patternEmail = @"[\w.-]+@[\w-]+(\.[\w-]+)+";
        ScanRegexV2.AddEmail("a@x.test, b@x.test and a@x.test", "http://x.test/");
        Assert.Equal(new[] { "a@x.test", "b@x.test" }, ScanV2.itemEmail.Select(email => email.email));
        Assert.Equal("http://x.test/", ScanV2.itemEmail[0].href);

        ScanRegexV2.AddEmail(string.Join(" ", Enumerable.Range(0, 199).Select(i => "n" + i + "@x.test")), "http://x.test/2");
        ScanRegexV2.AddEmail("b@x.test a@x.test", "http://x.test/3");
        // After the 199 fillers, the list holds a, b and n0 to n198, which is 201 entries. b at
        // index 1 is among the newest 200 and is skipped, while a at index 0 falls outside them
        // and is added again, giving 202.
        Assert.Equal(new[] { "n198@x.test", "a@x.test" }, ScanV2.itemEmail.Skip(ScanV2.TotalEmail - 2).Select(email => email.email));

        ScanRegexV2.patternEmail = "";
        ScanRegexV2.AddEmail("c@x.test", "http://x.test/4");
        Assert.Equal(202, ScanV2.TotalEmail);
    }

    [Fact]
    public void AddMobile_JoinsSeparators_KeepsWhatThePatternMatches_SkipsTheNewest200()
    {
        ScanRegexV2.patternMobile = @"0\d{9,10}";
        // "(090) 123-4567" joins to 0901234567 and "0912.345.678" to 0912345678. "0123" is too
        // short for the pattern, and the second 0901234567 is a duplicate.
        ScanRegexV2.AddMobile("Call (090) 123-4567, 0912.345.678 or 0123 now; again 0901234567", "http://x.test/");
        Assert.Equal(new[] { "0901234567", "0912345678" }, ScanV2.itemMobile.Select(mobile => mobile.mobile));

        for (int i = 0; i < 199; i++)
            ScanV2.itemMobile.Add(new ScanV2.Mobiles { mobile = "other" + i });
        ScanRegexV2.AddMobile("0912345678 0901234567", "http://x.test/2");
        Assert.Equal("0901234567", ScanV2.itemMobile.Last().mobile);
        // With 2 + 199 = 201 entries, 0912345678 at index 1 is within the newest 200 and is
        // skipped. 0901234567 at index 0 is outside them and is added, giving 202.
        Assert.Equal(202, ScanV2.TotalMobile);

        ScanRegexV2.patternMobile = "";
        ScanRegexV2.AddMobile("0987654321", "http://x.test/3");
        Assert.Equal(202, ScanV2.TotalMobile);
    }

    [Fact]
    public void AddRegex_MatchesTheHtmlInAnyCase_NeverTwice_AndAnEmptyPatternSwitchesItOff()
    {
        ScanRegexV2.patternRegex = "zalo";
        ScanRegexV2.AddRegex("<a title='ZALO'>Zalo</a> zalo", "http://x.test/");
        // Matching ignores case and covers the whole HTML, attributes included. The three
        // spellings differ, so all of them are kept.
        Assert.Equal(new[] { "ZALO", "Zalo", "zalo" }, ScanV2.itemRegexs.Select(regex => regex.strRegex));
        Assert.Equal("http://x.test/", ScanV2.itemRegexs[0].href);

        for (int i = 0; i < 1001; i++)
            ScanV2.itemRegexs.Add(new ScanV2.Regexs { strRegex = "other" + i });
        ScanRegexV2.AddRegex("Zalo", "http://x.test/2");
        // 3 + 1001 = 1004 entries, and "Zalo" is still refused though its entry lies over 1000
        // back. Unlike the e-mail window, the regex check reaches the whole list.
        Assert.Equal(1004, ScanV2.TotalRegex);

        ScanRegexV2.patternRegex = "";
        ScanRegexV2.AddRegex("ZaLo", "http://x.test/3");
        Assert.Equal(1004, ScanV2.TotalRegex);
    }

    [Fact]
    public void BoDau_StripsAccentsAndHyphenates_ForTheKeywordFilter()
    {
        // Đ becomes D, the other marks are dropped, and spaces become hyphens.
        Assert.Equal("Do-an-ngon-Dac-san-Yen", SOLNOTIACode.boDau("Đồ ăn ngon Đặc sản Yến"));
        ScanV2.isInput = "Đồ ăn";
        Assert.True(ScanRegexV2.FixKhongDau("http://x.test/do-an-ngon.html"));
        // The link must hold the stripped, hyphenated input "do-an". "an-do" has the words in the
        // other order, so it fails.
        Assert.False(ScanRegexV2.FixKhongDau("http://x.test/an-do.html"));
    }

    [Fact]
    public void Log_AppendsEntries_EmptiesTheFilePast9999Bytes_AndNeverThrows()
    {
        string path = HelpFile._getPathApp("\\Log.txt");
        File.Delete(path);
        // WriteLine gives back the text it wrote, which holds the tag. The log's text starts with
        // "log" and includes the exception's message.
        string entry = Log.WriteLine("first", new IOException("disk full"));
        Assert.Contains("first", entry);
        Assert.StartsWith("log", Log.ToString());
        Assert.Contains("disk full", Log.ToString());

        while (new FileInfo(path).Length <= 9999)
            Log.WriteLine("filler", new IOException("filler"));
        Assert.Equal("dropped", Log.WriteLine("dropped", new IOException("dropped")));
        // Past 9999 bytes, the next entry is not written: the file is emptied, the call gives back
        // only its tag, and the log then reads as a single "\n".
        Assert.Equal("\n", Log.ToString());
        Log.WriteLine("after", new IOException("after"));
        Assert.Contains("after", Log.ToString());

        // A log that can't be written gives the caller back its tag.
        using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            Assert.Equal("locked", Log.WriteLine("locked", new IOException("locked")));
    }

    [Fact]
    public void KeyApp_JoinsTheMD5OfTheMachine_TheVersion_AndTheFolderDate()
    {
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", SOLNOTIACode.isMD5("abc"));
        // The expected key is 32 uppercase hex digits, then "-RalsaBexV10-", then the creation
        // date of the app folder as ddMMyy.
        Assert.Matches("^[0-9A-F]{32}-RalsaBexV10-" + SOLNOTIACode.getCreatFolder.ToString("ddMMyy") + "$", SOLNOTIALicense111.KeyApp);
    }

    [Fact]
    public void IsConnectedToInternet_AnswersAsTheMachinesInterfaces()
    {
        // The expected answer is whether any non-loopback interface is up.
        bool up = NetworkInterface.GetAllNetworkInterfaces().Any(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        Assert.Equal(up, SOLNOTIACode.IsConnectedToInternet());
    }
}
