// Stand-in for Crystal Reports' PDF export: writes a title, text lines and tables as a plain PDF 1.4 file
// (landscape A4, standard Helvetica, WinAnsi text).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal static class PlainPdf
    {
        const float PageWidth = 842, PageHeight = 595, Margin = 36, TitleSize = 12, TextSize = 7;
        const float LineWidth = PageWidth - 2 * Margin;

        // Helvetica advance widths (1/1000 em) of the characters 32 to 126.
        static readonly short[] Widths =
        {
            278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
            556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
            1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
            667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
            333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
            556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
        };

        /// <summary>
        /// Crystal Reports draws a report's designed layout, while this stub writes only
        /// left-aligned text. The title comes first, then each line, then each table as a blank
        /// line, its name, its column names and one or more wrapped lines per row, with cells
        /// joined by " | ".
        /// </summary>
        internal static byte[] Write(string title, IEnumerable<string> lines, IEnumerable<DataTable> tables)
        {
            List<KeyValuePair<float, string>> text = new List<KeyValuePair<float, string>>();
            Add(text, TitleSize, (title ?? "").Split(' '), " ");
            foreach (string line in lines) Add(text, TextSize, (line ?? "").Split(' '), " ");
            foreach (DataTable table in tables)
            {
                Add(text, TextSize, new[] { "" }, " ");
                if (!string.IsNullOrEmpty(table.TableName)) Add(text, TextSize, table.TableName.Split(' '), " ");
                Add(text, TextSize, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName), " | ");
                foreach (DataRow row in table.Rows) Add(text, TextSize, row.ItemArray.Select(Cell), " | ");
            }

            List<StringBuilder> pages = new List<StringBuilder>();
            float y = 0;
            foreach (KeyValuePair<float, string> line in text)
            {
                float leading = line.Key * 1.3f;
                if (pages.Count == 0 || y - leading < Margin)
                {
                    pages.Add(new StringBuilder());
                    y = PageHeight - Margin;
                }
                y -= leading;
                if (line.Value.Length > 0)
                    pages[pages.Count - 1].Append(string.Format(CultureInfo.InvariantCulture,
                        "BT /F1 {0} Tf {1} {2:0.##} Td ({3}) Tj ET\n", line.Key, Margin, y, Escape(line.Value)));
            }
            return Document(pages);
        }

        /// <summary>
        /// Dates and fractional numbers get fixed formats here, such as 05/03/2024 and 12.50, where
        /// Crystal applies each field's format from the report design.
        /// </summary>
        static string Cell(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            if (value is decimal || value is double || value is float)
                return ((IFormattable)value).ToString("0.00", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // Joins the parts with the separator into lines that fit the page width. A part wider than a line
        // starts a line of its own and is wrapped at its spaces; a word wider than a line is cut.
        static void Add(List<KeyValuePair<float, string>> text, float size, IEnumerable<string> parts, string separator)
        {
            float max = LineWidth * 1000 / size;
            StringBuilder line = new StringBuilder();
            bool started = false;
            foreach (string whole in parts)
            {
                string part = Clean(whole);
                if (Width(part) > max)
                {
                    if (started) text.Add(new KeyValuePair<float, string>(size, line.ToString()));
                    line.Clear();
                    started = false;
                    if (part.Contains(" "))
                    {
                        Add(text, size, part.Split(' '), " ");
                        continue;
                    }
                    while (Width(part) > max)
                    {
                        int n = 1;
                        while (Width(part.Substring(0, n + 1)) <= max) n++;
                        text.Add(new KeyValuePair<float, string>(size, part.Substring(0, n)));
                        part = part.Substring(n);
                    }
                }
                if (started && Width(line + separator + part) > max)
                {
                    text.Add(new KeyValuePair<float, string>(size, line.ToString()));
                    line.Clear();
                    started = false;
                }
                if (started) line.Append(separator);
                line.Append(part);
                started = true;
            }
            if (started) text.Add(new KeyValuePair<float, string>(size, line.ToString()));
        }

        // Keeps the characters WinAnsi shares with Latin-1; control characters become spaces, the rest '?'.
        static string Clean(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
                sb.Append(c < ' ' ? ' ' : (c > '~' && c < '\u00a0') || c > '\u00ff' ? '?' : c);
            return sb.ToString();
        }

        static float Width(string s) => s.Sum(c => c >= ' ' && c <= '~' ? Widths[c - ' '] : 1000);

        static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '(' || c == ')' || c == '\\') sb.Append('\\').Append(c);
                else if (c > '~') sb.Append('\\').Append(Convert.ToString(c, 8).PadLeft(3, '0'));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static byte[] Document(List<StringBuilder> pages)
        {
            MemoryStream pdf = new MemoryStream();
            List<long> offsets = new List<long>();
            Action<string> emit = s => { byte[] b = Encoding.ASCII.GetBytes(s); pdf.Write(b, 0, b.Length); };
            Action<string> obj = body =>
            {
                offsets.Add(pdf.Position);
                emit(offsets.Count + " 0 obj\n" + body + "\nendobj\n");
            };
            emit("%PDF-1.4\n");
            pdf.Write(new byte[] { (byte)'%', 0xE2, 0xE3, 0xCF, 0xD3, (byte)'\n' }, 0, 6);
            obj("<< /Type /Catalog /Pages 2 0 R >>");
            obj("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>");
            obj("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                string content = pages[i].ToString();
                obj("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + PageWidth + " " + PageHeight + "] /Resources << /Font << /F1 3 0 R >> >> /Contents "
                    + (5 + 2 * i) + " 0 R >>");
                obj("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            long xref = pdf.Position;
            emit("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets) emit(offset.ToString("D10") + " 00000 n \n");
            emit("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return pdf.ToArray();
        }
    }
}
