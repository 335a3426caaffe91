/*
 * The scan jobs through the main window, against the search service stand-in serving the pages
 * of site/ on http://127.0.0.1/ (port 80): a scan from a start address, pause and resume, a scan
 * from a keyword, and a worker's pass on a reused thread; then the socket and ping helpers against
 * the same server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds this once for all the ScanTests. It points the search stub at the local server,
/// starts that server, and polls port 80 up to 100 times, 100 ms apart. If the server never
/// answers, the constructor still returns and the tests fail on their own.
/// </summary>
public class LocalSite : IDisposable
{
    private readonly Process server;

    public LocalSite()
    {
        Environment.SetEnvironmentVariable("CUSTOMSEARCH_URL", "http://127.0.0.1/");
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        // exec makes python take over the shell's process, so the Kill in Dispose stops the server
        // itself.
        server = Process.Start(new ProcessStartInfo("sh", "-c \"exec python3 search_service.py site 2>/dev/null\"") { WorkingDirectory = folder, UseShellExecute = false });
        for (int i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", 80).Close(); return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
    }

    public void Dispose()
    {
        server.Kill();
    }
}

public class ScanTests : IClassFixture<LocalSite>, IDisposable
{
    private readonly FormScaner form;

    public ScanTests()
    {
        // Each test gets a fresh main window from LoadCus and shows it, so its timer ticks while
        // Pump runs the message loop.
        Assert.True(SOLNOTIALicense111.LoadCus());
        form = SOLNOTIALicense111.result;
        form.Show();
    }

    public void Dispose()
    {
        // Resume comes before the form is disposed, so a crawl left paused does not keep its
        // workers held into the next test.
        SOLNOTIAMultiThread.MultiThread.Resume();
        form.Dispose();
    }

    private T Find<T>(string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    /// <summary>
    /// DoEvents lets the form's timer ticks run on this thread. The loop ends as soon as done() is
    /// true or the time runs out.
    /// </summary>
    private static void Pump(Func<bool> done, int seconds)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    private void Start(string input, string regex, int threads)
    {
        Find<TextBox>("textBoxInput").Text = input;
        var combo = Find<ComboBox>("comboBoxRegex");
        combo.SelectedItem = combo.Items.Cast<DropDown.Item>().Single(item => item.Text == regex);
        Find<NumericUpDown>("numericUpDownThread").Value = threads;
        Find<NumericUpDown>("numericUpDownLever").Value = 2;
        Find<Button>("buttonStart").PerformClick();
    }

    private void WaitForEnd()
    {
        Pump(() => ScanConfigV2.TrangThai == 0, 60);
        Assert.Equal(0, ScanConfigV2.TrangThai);
        // The timer shows one row per tick: let the grids catch up.
        Pump(() => false, 1);
    }

    private string[] Rows(string grid)
    {
        // Cell 0 holds the finding and cell 1 its page, joined by a space.
        return Find<DataGridView>(grid).Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value + " " + row.Cells[1].Value).ToArray();
    }

    /// <summary>
    /// The grid holds every expected row, and each row's finding stands on the page it names
    /// (phone numbers among that page's digits).
    /// </summary>
    private void AssertRows(string grid, params string[] expected)
    {
        var rows = Rows(grid);
        // Every expected row must be present. Extra rows, such as one from deep.html, are allowed.
        Assert.Superset(new HashSet<string>(expected), new HashSet<string>(rows));
        Assert.All(rows, row =>
        {
            var parts = row.Split(' ');
            string page = File.ReadAllText("site/" + (parts[1].Substring(17) == "" ? "index.html" : parts[1].Substring(17)));
            // Phone numbers may be written with separators on the page, so they are also looked
            // for among the page's digits alone.
            Assert.True(page.Contains(parts[0]) || Regex.Replace(page, @"\D", "").Contains(parts[0]), row);
        });
    }

    [Fact]
    public void SiteScan_FillsTheGridsWithTheirPages_AndKeepsToTheSite()
    {
        Start("http://127.0.0.1/", "Facebook", 2);
        WaitForEnd();

        // Whether two workers list deep.html at level 2, and scan it once listed, depends on their
        // timing: they count the level together.
        AssertRows("dataGridViewRegex", "facebook.com/contactpage http://127.0.0.1/contact.html", "facebook.com/shoppage http://127.0.0.1/");
        AssertRows("dataGridViewEmail", "boss@shop.test http://127.0.0.1/about.html", "help@shop.test http://127.0.0.1/contact.html", "sales@shop.test http://127.0.0.1/");
        AssertRows("dataGridViewMobile", "0901234567 http://127.0.0.1/", "0912345678 http://127.0.0.1/contact.html", "0987654321 http://127.0.0.1/about.html");
        var links = ScanV2.itemLink.Select(link => link.href).ToArray();
        Assert.Contains("http://127.0.0.1/about.html", links);
        // "In site" is checked by default, so links to other.example stay out, and .png links are
        // never listed.
        Assert.DoesNotContain(links, link => link.Contains("other.example") || link.EndsWith(".png"));
        Assert.Contains("Email: " + ScanV2.TotalEmail, Find<Label>("labelCount").Text);
    }

    [Fact]
    public void Pause_HoldsTheCrawl_AndResumeFinishesIt()
    {
        Start("http://127.0.0.1/", "None", 1);
        // The pause comes straight after Start, while the single worker still has links left. That
        // is why the scanned count must stay fixed over the two 4-second waits.
        Find<Button>("buttonPause").PerformClick();
        Assert.Equal(2, ScanConfigV2.TrangThai);
        Pump(() => false, 4);
        int scanned = ScanV2.itemLink.Count(link => link.checker);
        Pump(() => false, 4);
        Assert.Equal(scanned, ScanV2.itemLink.Count(link => link.checker));
        Assert.True(scanned < ScanV2.TotalLink);
        Assert.False(SOLNOTIAMultiThread.workerFinish);

        // The second click moves the state from 2 back to 1 and resumes the workers.
        Find<Button>("buttonPause").PerformClick();
        WaitForEnd();
        Assert.All(ScanV2.itemLink, link => Assert.True(link.checker));
        // With "None" selected, no regex rows appear.
        Assert.Empty(Rows("dataGridViewRegex"));
        // One worker crawls in order: the start page's links, then deep.html that contact.html links.
        AssertRows("dataGridViewEmail", "sales@shop.test http://127.0.0.1/", "help@shop.test http://127.0.0.1/contact.html",
            "boss@shop.test http://127.0.0.1/about.html", "deep@shop.test http://127.0.0.1/deep.html");
    }

    [Fact]
    public void KeywordScan_CrawlsThePagesThatHoldIt_OrEndsWithNoLink()
    {
        Start("deep", "None", 2);
        WaitForEnd();
        // The links are sorted because two workers may add them in either order.
        Assert.Equal(new[] { "http://127.0.0.1/contact.html", "http://127.0.0.1/deep.html" }, ScanV2.itemLink.Select(link => link.href).OrderBy(href => href));
        AssertRows("dataGridViewEmail", "deep@shop.test http://127.0.0.1/deep.html", "help@shop.test http://127.0.0.1/contact.html");

        // The same form starts a second scan, and Start clears the first one's results. A search
        // that finds nothing leaves TotalLink at 0, which ends the scan at the next tick.
        Start("nowhere", "None", 2);
        WaitForEnd();
        Assert.Equal(0, ScanV2.TotalLink);
        Assert.Empty(Rows("dataGridViewEmail"));
    }

    [Fact]
    public void AWorkerPass_OnAThreadNamedByAnEarlierPass_StillScansItsLink()
    {
        ScanV2.Clear();
        ScanRegexV2.patternEmail = new DropDown().isComboBoxData.Single(item => item.Text == "Email").Value;
        ScanV2.itemLink.Add(new ScanV2.Links { href = "http://127.0.0.1/deep.html", checker = false });
        var worker = new SOLNOTIAMultiThread.MultiThread(0);
        var reused = new Thread(() =>
        {
            // A thread's Name can be set only once. DoWork is called by reflection on a thread
            // already named "Thread.Name-0" and must still mark its link scanned and record the
            // page's address.
            Thread.CurrentThread.Name = "Thread.Name-0";
            typeof(SOLNOTIAMultiThread.MultiThread).GetMethod("DoWork", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(worker, new object[] { 0 });
        });
        reused.Start();
        reused.Join();
        Assert.True(ScanV2.itemLink[0].checker);
        Assert.Equal("deep@shop.test", ScanV2.itemEmail.Single().email);
    }

    [Fact]
    public void MakeRequest_ReadsTheWholeAnswer()
    {
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.Connect("127.0.0.1", 80);
        string answer = ScanV2.MakeRequest(socket, "/deep.html", "127.0.0.1");
        Assert.StartsWith("HTTP/1.0 200", answer);
        // EndsWith with the whole file shows that MakeRequest read past the headers to the end of
        // the body.
        Assert.EndsWith(File.ReadAllText("site/deep.html"), answer);
    }

    [Fact]
    public void IsPingHost_AnswersForTheLocalSite_NotForAnUnknownName()
    {
        Assert.True(SOLNOTIACode.IsPingHost("http://127.0.0.1/contact.html"));
        // The .invalid top-level name is reserved and never resolves, so the ping must fail.
        Assert.False(SOLNOTIACode.IsPingHost("http://no-such-host.invalid/"));
    }
}
