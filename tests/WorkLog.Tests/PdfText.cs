using System.Text;
using iTextSharp.text.pdf;

namespace WorkLog.Tests
{
    /// <summary>
    /// Reads back what a PDF shows: the literal strings of the pages' text operators, and the
    /// images the pages use.
    /// </summary>
    public static class PdfText
    {
        /// <summary>
        /// The strings of every Tj, TJ, ' and " operator of every page, one line per operator.
        /// Fits fonts with a one-byte encoding (Helvetica, CP1252), not hex or Identity-H text.
        /// </summary>
        public static string Read(byte[] pdf)
        {
            var reader = new PdfReader(pdf);
            var text = new StringBuilder();
            for (var page = 1; page <= reader.NumberOfPages; page++)
            {
                var content = Encoding.Latin1.GetString(reader.GetPageContent(page));
                for (var i = 0; i < content.Length; i++)
                {
                    var c = content[i];
                    if (c == '(')
                    {
                        i = ReadString(content, i + 1, text);
                    }
                    else if (c == '\'' || c == '"' || (c == 'T' && i + 1 < content.Length && (content[i + 1] == 'j' || content[i + 1] == 'J')))
                    {
                        text.Append('\n');
                    }
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Count of the image XObjects that the pages draw (a logo or a photo in a cell); an image's
        /// soft mask, also listed in the resources, is not counted.
        /// </summary>
        public static int ImageCount(byte[] pdf)
        {
            var reader = new PdfReader(pdf);
            var count = 0;
            for (var page = 1; page <= reader.NumberOfPages; page++)
            {
                var xobjects = reader.GetPageN(page).GetAsDict(PdfName.Resources)?.GetAsDict(PdfName.Xobject);
                if (xobjects == null)
                {
                    continue;
                }
                var content = Encoding.Latin1.GetString(reader.GetPageContent(page));
                foreach (var key in xobjects.Keys)
                {
                    var xobject = PdfReader.GetPdfObject(xobjects.Get(key)) as PdfDictionary;
                    if (PdfName.Image.Equals(xobject?.Get(PdfName.Subtype)) && content.Contains(key + " Do"))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Appends the literal string starting after its "(" and returns the index of its ")".
        /// </summary>
        private static int ReadString(string content, int i, StringBuilder text)
        {
            var depth = 0;
            for (; i < content.Length; i++)
            {
                var c = content[i];
                if (c == '\\')
                {
                    c = content[++i];
                    if (c >= '0' && c <= '7')
                    {
                        var end = i;
                        while (end < i + 3 && end < content.Length && content[end] >= '0' && content[end] <= '7')
                        {
                            end++;
                        }
                        text.Append((char)System.Convert.ToInt32(content.Substring(i, end - i), 8));
                        i = end - 1;
                        continue;
                    }
                    var escaped = "nrtbf".IndexOf(c);
                    if (escaped >= 0)
                    {
                        text.Append("\n\r\t\b\f"[escaped]);
                    }
                    else if (c != '\r' && c != '\n')
                    {
                        text.Append(c);
                    }
                    continue;
                }
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')' && depth-- == 0)
                {
                    return i;
                }
                text.Append(c);
            }
            return i;
        }
    }
}
