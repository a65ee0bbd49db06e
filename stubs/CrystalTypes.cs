// Stand-in for Crystal Reports' ReportDocument and ExportFormatType: a report of a title, text lines and
// tables, exported as a plain PDF.
using System.Collections.Generic;
using System.Data;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { PortableDocFormat }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    // The site's report engine fills Title, Lines (letterhead, sub-title, parameters) and Tables;
    // Close lets them go; Dispose is a component's.
    public class ReportDocument : System.ComponentModel.Component
    {
        public string Title { get; set; }
        public List<string> Lines { get; } = new List<string>();
        public List<DataTable> Tables { get; } = new List<DataTable>();

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            File.WriteAllBytes(fileName, PlainPdf.Write(Title, Lines, Tables));
        }

        public void Close()
        {
            Lines.Clear();
            Tables.Clear();
        }
    }
}
