/*
 * The main window. Takes a start address or a keyword, the patterns from Regex.txt, the number of
 * threads, the crawl depth and whether to keep to the site; Start seeds and runs the crawl, Pause
 * holds and resumes it, and a timer moves the results into the three grids and refreshes the
 * status, time and counts until the workers finish.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Every bit of scan state sits in static members of ScanV2, ScanConfigV2, ScanRegexV2 and
/// SOLNOTIAMultiThread. The form writes its settings into them before a crawl and reads them back
/// on each tick, so only one crawl can exist at a time.
/// </summary>
public class FormScaner : Form
{
    /// <summary>
    /// This is the row cap handed to each ShowData call, so each grid is given at most 1000 rows
    /// however many findings the crawl gathers.
    /// </summary>
    private const int RowsShown = 1000;
    private readonly TextBox textBoxInput = new TextBox { Name = "textBoxInput", Location = new Point(12, 12), Width = 560 };
    private readonly Button buttonStart = new Button { Name = "buttonStart", Text = "Start", Location = new Point(580, 10) };
    private readonly Button buttonPause = new Button { Name = "buttonPause", Text = "Pause", Location = new Point(660, 10), Enabled = false };
    private readonly Button buttonAbout = new Button { Name = "buttonAbout", Text = "About", Location = new Point(740, 10) };
    private readonly ComboBox comboBoxRegex = Combo("comboBoxRegex", 12);
    private readonly ComboBox comboBoxEmail = Combo("comboBoxEmail", 160);
    private readonly ComboBox comboBoxMobile = Combo("comboBoxMobile", 308);
    /// <summary>
    /// The thread count runs from 1 to 50 and starts at 5. The crawl level below runs from 1 to 10
    /// and starts at 2.
    /// </summary>
    private readonly NumericUpDown numericUpDownThread = new NumericUpDown { Name = "numericUpDownThread", Location = new Point(520, 44), Width = 60, Minimum = 1, Maximum = 50, Value = 5 };
    private readonly NumericUpDown numericUpDownLever = new NumericUpDown { Name = "numericUpDownLever", Location = new Point(640, 44), Width = 60, Minimum = 1, Maximum = 10, Value = 2 };
    private readonly CheckBox checkBoxLinkIn = new CheckBox { Name = "checkBoxLinkIn", Text = "In site", Location = new Point(720, 44), Checked = true };
    private readonly Label labelInfo = new Label { Name = "labelInfo", Location = new Point(12, 76), Width = 800, Height = 32 };
    private readonly Label labelTime = new Label { Name = "labelTime", Location = new Point(12, 110), Width = 100 };
    private readonly Label labelCount = new Label { Name = "labelCount", Location = new Point(120, 110), Width = 690 };
    private readonly DataGridView dataGridViewRegex = Grid("dataGridViewRegex", "Regex", 12);
    private readonly DataGridView dataGridViewEmail = Grid("dataGridViewEmail", "Email", 286);
    private readonly DataGridView dataGridViewMobile = Grid("dataGridViewMobile", "Mobile", 560);
    /// <summary>
    /// This is a Windows Forms timer, so its ticks run on the UI thread. That is why timer_Tick may
    /// fill the grids and labels directly while the workers run on their own threads.
    /// </summary>
    private readonly Timer timer = new Timer { Interval = 100 };

    public FormScaner()
    {
        Text = SOLNOTIACode.isTitle + " " + SOLNOTIACode.isVersion;
        ClientSize = new Size(836, 540);
        Controls.AddRange(new Control[] { textBoxInput, buttonStart, buttonPause, buttonAbout, comboBoxRegex, comboBoxEmail, comboBoxMobile,
            new Label { Text = "Threads", Location = new Point(460, 46), Width = 60 }, numericUpDownThread,
            new Label { Text = "Level", Location = new Point(590, 46), Width = 50 }, numericUpDownLever, checkBoxLinkIn,
            labelInfo, labelTime, labelCount, dataGridViewRegex, dataGridViewEmail, dataGridViewMobile });

        // All three combo boxes share one item list. Email and Mobile are preselected by their
        // item text, while comboBoxRegex starts with nothing selected, so its pattern is "" until
        // the user picks one.
        var items = new DropDown().isComboBoxData.ToArray();
        foreach (var combo in new[] { comboBoxRegex, comboBoxEmail, comboBoxMobile })
            combo.Items.AddRange(items);
        comboBoxEmail.SelectedItem = Array.Find(items, item => item.Text == "Email");
        comboBoxMobile.SelectedItem = Array.Find(items, item => item.Text == "Mobile");

        buttonStart.Click += buttonStart_Click;
        buttonPause.Click += buttonPause_Click;
        buttonAbout.Click += buttonAbout_Click;
        timer.Tick += timer_Tick;
        // The timer is started here and runs for the life of the form, ticking whether or not a
        // scan runs. It is disposed together with the form.
        Disposed += (sender, e) => timer.Dispose();
        timer.Start();
    }

    private static ComboBox Combo(string name, int x)
    {
        return new ComboBox { Name = name, Location = new Point(x, 44), Width = 140, DropDownStyle = ComboBoxStyle.DropDownList };
    }

    private static DataGridView Grid(string name, string found, int x)
    {
        var grid = new DataGridView { Name = name, Location = new Point(x, 136), Size = new Size(266, 392), ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        grid.Columns.Add(found, found);
        grid.Columns.Add("Link", "Link");
        return grid;
    }

    private static string Pattern(ComboBox combo)
    {
        // With no selection, or an item that is not a DropDown.Item, this gives "". RuleTests
        // shows that an empty pattern switches that kind of match off.
        return (combo.SelectedItem as DropDown.Item)?.Value ?? "";
    }

    private void buttonStart_Click(object sender, EventArgs e)
    {
        // The earlier results and grids are cleared before the new settings are written, so each
        // Start begins from empty lists and zero counts.
        ScanV2.Clear();
        ScanConfigV2.Clear();
        dataGridViewRegex.Rows.Clear();
        dataGridViewEmail.Rows.Clear();
        dataGridViewMobile.Rows.Clear();
        ScanRegexV2.patternRegex = Pattern(comboBoxRegex);
        ScanRegexV2.patternEmail = Pattern(comboBoxEmail);
        ScanRegexV2.patternMobile = Pattern(comboBoxMobile);
        ScanV2.NumberThread = (int)numericUpDownThread.Value;
        ScanV2.LeverScan = (int)numericUpDownLever.Value;
        ScanV2.checkLinkIn = checkBoxLinkIn.Checked;
        ScanV2.isInput = textBoxInput.Text;
        // Input that validateDomail accepts is crawled as a site: it becomes the in-site address
        // and the first link. Any other text is treated as a keyword, and AddLinkGoogle seeds the
        // links from a search instead.
        if (SOLNOTIAConfig.validateDomail(textBoxInput.Text))
        {
            ScanV2.isUrlInSite = textBoxInput.Text;
            ScanV2.AddLinkDomain(textBoxInput.Text);
        }
        else
            ScanV2.AddLinkGoogle();
        // TrangThai is used as 0 for idle, 1 for running and 2 for paused. Start, Pause and the
        // tick move it between these values, and it decides which buttons are enabled.
        ScanConfigV2.TrangThai = 1;
        CountTime.Start();
        new SOLNOTIAMultiThread().RunWork();
        // The tick is run at once so the buttons and labels change now, not up to 100 ms later.
        timer_Tick(this, EventArgs.Empty);
    }

    private void buttonPause_Click(object sender, EventArgs e)
    {
        // A click while idle (0) changes no state and only refreshes the display. The clock stops
        // while paused, so the time shown covers only the running spans.
        if (ScanConfigV2.TrangThai == 1)
        {
            SOLNOTIAMultiThread.MultiThread.Pause();
            CountTime.Stop();
            ScanConfigV2.TrangThai = 2;
        }
        else if (ScanConfigV2.TrangThai == 2)
        {
            SOLNOTIAMultiThread.MultiThread.Resume();
            CountTime.Start();
            ScanConfigV2.TrangThai = 1;
        }
        timer_Tick(this, EventArgs.Empty);
    }

    private void buttonAbout_Click(object sender, EventArgs e)
    {
        MessageBox.Show(SOLNOTIACode.isProduct + "\nVersion: " + SOLNOTIACode.isVersion + "\n" + SOLNOTIACode.isDescription + "\n"
            + SOLNOTIACode.isCompany + "\n" + SOLNOTIACode.isCopyright + "\nKey: " + SOLNOTIALicense111.KeyApp, "Thông báo");
    }

    /// <summary>
    /// The grids are refreshed first, then the end check, then the labels. This order lets the last
    /// tick show the final counts together with the stopped time.
    /// </summary>
    private void timer_Tick(object sender, EventArgs e)
    {
        ScanConfigV2.ShowDataRegex(dataGridViewRegex, RowsShown);
        ScanConfigV2.ShowDataEmail(dataGridViewEmail, RowsShown);
        ScanConfigV2.ShowDataMobile(dataGridViewMobile, RowsShown);
        // The end is checked only while running, so a paused crawl never ends here. A TotalLink of
        // 0 covers a keyword search that found no link, where the workers may have nothing to
        // report.
        if (ScanConfigV2.TrangThai == 1 && (SOLNOTIAMultiThread.workerFinish || ScanV2.TotalLink == 0))
        {
            CountTime.Stop();
            ScanConfigV2.TrangThai = 0;
        }
        labelInfo.Text = ScanConfigV2.info;
        labelTime.Text = CountTime.GetTime;
        labelCount.Text = "Link: " + ScanV2.TotalIdScan + "/" + ScanV2.TotalLink + "   Regex: " + ScanV2.TotalRegex
            + "   Email: " + ScanV2.TotalEmail + "   Mobile: " + ScanV2.TotalMobile;
        // Start can be clicked only when idle, and Pause only during a crawl, where it reads
        // Resume while paused.
        buttonStart.Enabled = ScanConfigV2.TrangThai == 0;
        buttonPause.Enabled = ScanConfigV2.TrangThai != 0;
        buttonPause.Text = ScanConfigV2.TrangThai == 2 ? "Resume" : "Pause";
    }
}
