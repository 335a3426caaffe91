/*
 * Crawls web pages for contact data and keeps the results in shared static lists. A scan is seeded
 * by AddLinkGoogle (search results for isInput) or AddLinkDomain (one start page), and worker
 * threads then call Scan on each queued link. Scan fetches a page with HtmlPOSTDomain, which falls
 * back to HtmlGETDomain, and strips it to text with HtmlToText. It then hands the raw HTML and the
 * text to ScanRegexV2 to extract links, pattern matches, e-mails and phone numbers. Crawl depth is
 * tracked by TotalIdScan, LeverFinish and leverNext, and Clear must run before a new scan to reset
 * them.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Google.Apis.Customsearch.v1;
using Google.Apis.Customsearch.v1.Data;
using Google.Apis.Services;
using System.Net.Sockets;



/// <summary>
/// ScanV2.cs
/// truy xuất link trong domain và scan
/// </summary>
class ScanV2
{
    public class Links
    {
        public string href { get; set; }
        public bool checker { get; set; }
        /// <summary>
        /// Adds the argument to the shared static list rather than this instance, so any instance
        /// can be used as an entry point; the other three nested classes follow the same pattern.
        /// </summary>
        public void Add(Links links) { ScanV2.itemLink.Add(links); }
    }
    public class Regexs
    {
        public string href { get; set; }
        public string strRegex { get; set; }
        public void Add(Regexs regexs) { ScanV2.itemRegexs.Add(regexs); }
    }
    public class Emails
    {
        public string href { get; set; }
        public string email { get; set; }
        public void Add(Emails emails) { ScanV2.itemEmail.Add(emails); }
    }
    public class Mobiles
    {
        public string href { get; set; }
        public string mobile { get; set; }
        public void Add(Mobiles mobiles) { ScanV2.itemMobile.Add(mobiles); }
    }
    /// <summary>
    /// These lists are static and shared by every scanning thread, so they accumulate results until
    /// Clear empties them; the Total* properties below read their counts.
    /// </summary>
    public static List<Links> itemLink = new List<Links>();
    public static List<Regexs> itemRegexs = new List<Regexs>();
    public static List<Emails> itemEmail = new List<Emails>();
    public static List<Mobiles> itemMobile = new List<Mobiles>();

    private static Stopwatch testReadHtml, testLink;

    public static int NumberThread { set; get; }
    public static int LeverScan { get; set; }
    public static bool checkLinkIn { get; set; }
    public static string isHtml { get; set; }
    public static string isHtmlToText { get; set; }
    public static string isInput { get; set; }
    public static string isUrlInSite { get; set; }
    public static int TotalIdScan { get; set; }
    public static int NumberLinkSearch { get; set; }
    public static int TotalLink
    {
        get { return itemLink.Count; }
    }
    public static int TotalRegex
    {
        get { return itemRegexs.Count; }
    }
    public static int TotalEmail
    {
        get { return itemEmail.Count; }
    }
    public static int TotalMobile
    {
        get { return itemMobile.Count; }
    }
    /// <summary>
    /// Resets the thread list, the timer, the depth counters and all result lists for a new scan;
    /// NumberLinkSearch restarts at 1, not 0.
    /// </summary>
    public static void Clear()
    {
        SOLNOTIAMultiThread.itemThread.Clear();
        SOLNOTIAMultiThread.workerFinish = false;
        CountTime.Reset();
        NumberThread = 0;
        LeverScan = 0;
        isHtml = null;
        isHtmlToText = null;
        LeverFinish = 0;
        leverNext = 0;
        isUrlInSite = null;
        checkLinkIn = false;
        NumberLinkSearch = 1;
        TotalIdScan = 0;
        itemLink.Clear();
        itemRegexs.Clear();
        itemEmail.Clear();
        itemMobile.Clear();
    }
    /// <summary>
    /// Advances the scan cursor by at most one per call, and only when the link at the cursor has
    /// checker set to true.
    /// </summary>
    public static int TotalScan(object obj)
    {
        try
        {
            // When TotalIdScan is past the end of itemLink, the indexer throws and the empty catch
            // leaves the cursor unchanged, so the count stops at TotalLink.
            if (itemLink[TotalIdScan].checker) { TotalIdScan++; }
        }
        catch { }
        return TotalIdScan;
    }

    public static int leverNext { get; set; }
    public static int LeverFinish { get; set; }
    /// <summary>
    /// Decides whether another crawl level is allowed; on the first call and whenever the cursor
    /// reaches LeverFinish, the current link count becomes the end of the next level.
    /// </summary>
    private static bool checkLever(object obj)
    {
        if (TotalScan(obj) >= LeverFinish || LeverFinish <= 0)
        {
            LeverFinish = TotalLink;
            leverNext++;
        }
        // Returns true while leverNext is at most LeverScan; for example, with LeverScan 2 and 10
        // seed links, the first call sets LeverFinish to 10 and leverNext to 1, and the call once
        // the cursor reaches 10 sets LeverFinish to the grown TotalLink and leverNext to 2.
        if (leverNext - 1 < LeverScan)
        {
            return true;
        }
        else { return false; }
    }
    /// <summary>
    /// Calling this also runs TotalScan, so it can advance TotalIdScan as a side effect.
    /// </summary>
    public static bool ScanFinish(object obj)
    {
        if (LeverFinish == TotalScan(obj))
        {
            return true;
        }
        else { return false; }
    }

    public static void Scan(object obj,int id, string Url)
    {
        try
        {
            string tmpReadHtml;
            // Fetches are done under the shared lock, and the 3-second sleep is inside it, so
            // threads locking the same obj fetch one at a time at least 3 seconds apart.
            lock (obj)
            {
                testReadHtml = Stopwatch.StartNew();
                tmpReadHtml = HtmlPOSTDomain(obj, Url);
                testReadHtml.Stop();
                Thread.Sleep(3000);
            }
            // An empty string means both the POST and the GET attempt failed, so nothing is
            // extracted.
            if (!tmpReadHtml.Equals(""))
            {
                string tmpRemoveHtml = HtmlToText(tmpReadHtml);
                // New links are collected only below the depth limit; with LeverScan 2, once
                // leverNext reaches 2 pages are still mined for data but add no links.
                if (checkLever(obj) && leverNext < LeverScan)
                {
                    lock (obj)
                    {
                        testLink = Stopwatch.StartNew();
                        ScanRegexV2.AddLink(tmpReadHtml, Url);
                        testLink.Stop();
                    }
                }
                // Pattern matches are taken from the raw HTML, while e-mails and phones are taken
                // from the tag-free text.
                ScanRegexV2.AddRegex(tmpReadHtml, Url);
                ScanRegexV2.AddEmail(tmpRemoveHtml, Url);
                ScanRegexV2.AddMobile(tmpRemoveHtml, Url);
                Console.WriteLine("Lever:" + leverNext + " to " + LeverFinish + " | Thread: " + obj + " id: " 
                    + id + " ReadHtml " + SOLNOTIATestTime.Result(obj,testReadHtml) + " AddLink " + SOLNOTIATestTime.Result(obj, testLink) + " " + Url);
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine("ScanV2/639329826000000000", ex);
        }
    }
    /// <summary>
    /// Fills itemLink with the search results for isInput, each marked checker false; a null
    /// isInput, a failed request or a null Items collection throws, which is logged, and the list
    /// stays as it was.
    /// </summary>
    public static void AddLinkGoogle()
    {
        try
        {
            string KeyWord = isInput.ToString();
            var service = new CustomsearchService(new BaseClientService.Initializer { ApiKey = "YOUR_API_KEY" });
            var request = service.Cse.List(KeyWord);
            request.Cx = "YOUR_SEARCH_ENGINE_ID";
            Search search = request.Execute();
            foreach (Google.Apis.Customsearch.v1.Data.Result result in search.Items)
            {
                var link = result.Link.ToString();
                itemLink.Add(new Links { href = link, checker = false });
            }
        }
        catch (Exception ex)
        {
            Log.WriteLine("ScanV2/639329826010000000", ex);
        }
    }
    
    /// <summary>
    /// Seeds the scan from one page and always collects its links, without the depth check Scan
    /// applies; it passes null for obj, so no lock is taken.
    /// </summary>
    public static void AddLinkDomain(string Url)
    {
        try
        {
            string tmpReadHtml = HtmlPOSTDomain(null, Url);
            if (tmpReadHtml.Equals("")) return;
            isHtmlToText = HtmlToText(tmpReadHtml);
            ScanRegexV2.AddLink(tmpReadHtml, Url);
            ScanRegexV2.AddRegex(tmpReadHtml, Url);
            ScanRegexV2.AddEmail(isHtmlToText, Url);
            ScanRegexV2.AddMobile(isHtmlToText, Url);
            ScanConfigV2.info = "Scan: " + Url + " ---> Oki Load...";
        }
        catch (Exception ex)
        {
            Log.WriteLine("ScanV2/635927668866397222", ex);
        }
    }

    public static string HtmlGETDomain(object obj,string url)
    {
        // The request is created before the try, so a malformed URL throws to the caller instead
        // of returning an empty string.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        WebResponse response = null;
        try
        {
            //method
            request.Method = "GET";

            // set some http headers
            request.ContentType = "text/xml; charset=utf-8";

            // and read the response
            response = request.GetResponse();
            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            // A local copy: worker threads fetch at once, and a shared field would hand one
            // thread another's page.
            string isHtml = reader.ReadToEnd();
            // Every double quote becomes a single quote, so any pattern run on the returned HTML
            // sees only single-quoted attribute values.
            isHtml = isHtml.Replace("\"", "\'");
            reader.Close();
            response.Close();
            
            ScanConfigV2.info = "Scan: " + url + " ---> Oki Load...";
            return isHtml;
        }
        catch (WebException ex)
        {
            Console.WriteLine("-WebException: " + url + " " + ex.Message);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Exception: " + url + " " + ex.Message);
            ScanConfigV2.info = "---UnLoad---" + ex.Message + "\nUrl: " + url;
        }
        finally
        {
            // Also when reading fails, so the connection goes back to the pool.
            if (response != null) response.Close();
        }
        return "";
    }

    /// <summary>
    /// Tries a POST with an empty body first; any exception drops through to a GET of the same URL,
    /// so a failing page costs two requests.
    /// </summary>
    public static string HtmlPOSTDomain(object obj,string url)   
    {
        Stream os = null;
        WebResponse webResp = null;
        try
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            req.Method = "POST";
            req.UserAgent = "Foo";
            string postData = @"";
            byte[] reqBytes = Encoding.UTF8.GetBytes(postData);
            
            req.ContentType = "text/xml; charset=utf-8";
            req.ContentLength = reqBytes.Length;
            os = req.GetRequestStream();
            os.Write(reqBytes, 0, reqBytes.Length);
            os.Close();
            webResp = req.GetResponse();
            os = webResp.GetResponseStream();
            StreamReader reader = new StreamReader(os, Encoding.UTF8);
            string isHtml = reader.ReadToEnd();
            isHtml = isHtml.Replace("\"", "\'");
            os.Close();
            webResp.Close();
            ScanConfigV2.info = "Scan: " + url + " ---> Oki Load...";
            return isHtml;
        }
        catch (WebException ex)
        {
            Console.WriteLine("-WebException: " + url + " " + ex.Message);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Exception: " + url + " " + ex.Message);
            ScanConfigV2.info = "---UnLoad---" + ex.Message + "\nUrl: " + url;           
        }
        finally
        {
            // Closes what a failed step left open before the GET is sent.
            if (os != null) os.Close();
            if (webResp != null) webResp.Close();
        }
        return HtmlGETDomain(obj,url);       
    }

    /// <summary>
    /// Order matters: script and style blocks are removed whole before generic tags, so their
    /// contents do not survive as text once their tags are gone.
    /// </summary>
    private static string HtmlToText(string isHtml)
    {
        // A local copy, for the same reason as in the fetch methods.
        string isHtmlToText = isHtml;
        string stringPatternScript = @"(?s)(<script.*?</script>)";
        string stringPatternScriptImage = @"(?s)(<style.*?</style>)";
        string stringPatternTagHtml = @"(?s)<.*?>";

        isHtmlToText = Regex.Replace(isHtmlToText, stringPatternScript, " ");
        isHtmlToText = Regex.Replace(isHtmlToText, stringPatternScriptImage, " ");
        isHtmlToText = Regex.Replace(isHtmlToText, stringPatternTagHtml, " ");//bỏ toàn bộ mã nguồn html

        isHtmlToText = Regex.Replace(isHtmlToText, @"\t", " "); //bỏ ký tục tab

        isHtmlToText = Regex.Replace(isHtmlToText, @"\n", " "); //bỏ ký tục t line end
        isHtmlToText = Regex.Replace(isHtmlToText, @"\r", " "); //bỏ ký tục return
        // Collapses every whitespace run to one space; for example,
        // "<p>a</p>\n<script>x</script>b" becomes " a b".
        isHtmlToText = Regex.Replace(isHtmlToText, @"(?s)\s+", " ");//bỏ nhiều ký tục thừa trong text

        return isHtmlToText;
    }

    /// <summary>
    /// Sends a raw HTTP/1.0 request with Connection: Close, so the server closes the socket after
    /// the response and Receive returning 0 ends the loop.
    /// </summary>
    public static string MakeRequest(Socket client, string path, string server)
    {
        // Simple HTTP request
        string request = "GET " + path + " HTTP/1.0\r\nHost: " +
            server + "\r\nConnection: Close\r\n\r\n";

        // Convert string request to Byte array.
        Byte[] bytesSent = Encoding.ASCII.GetBytes(request);
        // Send request to host.
        client.Send(bytesSent);

        // Receive page into 1 KB receive buffer.
        Byte[] bytes = new Byte[1024];
        int count = client.Receive(bytes);
        Console.WriteLine("Receive() is OK...");

        StringBuilder builder = new StringBuilder();
        while (count != 0)
        {
            // ASCII maps one byte to one char, so the first count chars of the decoded buffer are
            // exactly the received bytes; bytes above 127 become '?', and the status line and
            // headers are kept in the result.
            builder.Append(Encoding.ASCII.GetChars(bytes), 0, count);
            count = client.Receive(bytes);
        }

        return builder.ToString();
    }

    static string xxx_HtmlPOSTDomain(string url)
    {
        System.Net.IPHostEntry entry = System.Net.Dns.Resolve("shop.example");
        IPAddress ip = entry.AddressList[0];
        return "shop.example";
    }

    //tmp download html
    static bool webload { get; set; }
    static WebBrowser Browser = new WebBrowser();
    private static void Browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        if (Browser.ReadyState != WebBrowserReadyState.Complete)
        {
            webload = true;
        }
    }
    /// <summary>
    /// WebBrowser is an ActiveX control and needs an STA thread; Application.DoEvents pumps
    /// messages so navigation can advance while this method waits.
    /// </summary>
    private static string HtmlBrowser(string url)
    {
        Browser.ScriptErrorsSuppressed = true;
        webload = false;
        Browser.Navigate(url);
        Browser.DocumentCompleted += Browser_DocumentCompleted;
        // The wait ends when ReadyState reaches Complete or when the DocumentCompleted handler has
        // set webload.
        while (Browser.ReadyState != WebBrowserReadyState.Complete)
        {
            Application.DoEvents();
            if (webload)
                break;
        }
        string text = Browser.DocumentText;
        return text;
    }
}
