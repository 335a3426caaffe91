/*
 * HelpFile._GetContent on each kind of file it reads (spreadsheet, Word document, text), and on
 * one it doesn't; SaveFile and ClearFile on the text file.
 */
using System;
using System.IO;
using Xunit;

public class HelpFileTests
{
    [Fact]
    public void GetContent_ReadsTheNonEmptyCellsOfASpreadsheet_ALineEach_AndClosesIt()
    {
        string before = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
        // ProgramFiles(x86) points at the temp folder only for this test, and the finally block
        // puts the earlier value back.
        Environment.SetEnvironmentVariable("ProgramFiles(x86)", Path.GetTempPath());
        try
        {
            Assert.Equal("sales@shop.test" + Environment.NewLine + "Shop" + Environment.NewLine + "42" + Environment.NewLine, HelpFile._GetContent("data/book.xlsx"));
            // Opening with FileShare.None succeeds only if _GetContent closed the workbook, since
            // the Excel stub keeps the file open until Close.
            File.Open("data/book.xlsx", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }
        finally
        {
            Environment.SetEnvironmentVariable("ProgramFiles(x86)", before);
        }
    }

    [Fact]
    public void GetContent_ReadsTheParagraphsOfAWordDocument()
    {
        // Each paragraph keeps the "\r" that Word ends it with.
        Assert.Equal("Dear customer,\rcall 0912345678\r", HelpFile._GetContent("data/letter.docx"));
    }

    [Fact]
    public void GetContent_ReadsTextLines_SaveFileAppends_ClearFileEmpties_OtherKindsGiveNull()
    {
        string path = Path.Combine(Path.GetTempPath(), "helpfile-test.txt");
        File.WriteAllText(path, "one\r\ntwo");
        HelpFile.SaveFile("three", path);
        // The file's "\r\n" comes back as "\n", and "three" is joined straight onto "two" because
        // the file had no final line break. So SaveFile appends the text and a "\n" with nothing
        // before it.
        Assert.Equal("one\ntwothree\n", HelpFile._GetContent(path));
        HelpFile.ClearFile(path);
        Assert.Equal("", HelpFile._GetContent(path));
        // A .html file is not a kind that _GetContent reads, so it gives null.
        Assert.Null(HelpFile._GetContent("data/page.html"));
    }
}
