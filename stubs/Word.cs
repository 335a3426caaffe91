/*
 * Stand-in for Microsoft.Office.Interop.Word (Word is a host program this machine lacks): only
 * what HelpFile._GetContent calls. Documents.Open reads a .docx, a zip whose word/document.xml
 * holds the text, and gives each paragraph ended by "\r" as Word does; a file it can't read
 * makes Open throw.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        public Documents Documents { get; } = new Documents();

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Documents
    {
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert,
            ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding,
            ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog,
            ref object XMLTransform)
        {
            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            var text = new StringBuilder();
            using (var zip = new ZipArchive(File.OpenRead((string)FileName)))
            using (var xml = zip.GetEntry("word/document.xml").Open())
            {
                foreach (var paragraph in XDocument.Load(xml).Descendants(w + "p"))
                    text.Append(string.Concat(paragraph.Descendants(w + "t").Select(t => t.Value))).Append('\r');
            }
            return new Document { Content = new Range { Text = text.ToString() } };
        }
    }

    public class Document
    {
        public Range Content { get; set; }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class Range
    {
        public string Text { get; set; }
    }
}
