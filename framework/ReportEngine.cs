using System.Data;
using CrystalDecisions.CrystalReports.Engine;

namespace Bralerio.Shared.Report.Crystal
{
    /// <summary>
    /// Fills the report renderer's document of a report: its title; its letterhead, sub-title and
    /// text field values as lines; the tables of its data members.
    /// </summary>
    public class ReportEngine
    {
        public ReportDocument GenerateReport(IReport report)
        {
            ReportDocument document = new ReportDocument();
            document.Title = report.ReportTitle;
            if (report.LetterHead != null)
                foreach (string line in new[] { report.LetterHead.CompanyName, report.LetterHead.CompanySubHeading, report.LetterHead.AddressLine1,
                    report.LetterHead.AddressLine2, report.LetterHead.AddressLine3, report.LetterHead.AddressLine4 })
                    AddLine(document, line);
            AddLine(document, report.ReportSubTitle);
            if (report.ReportFieldDefinitions != null)
                foreach (FieldDefinition field in report.ReportFieldDefinitions)
                    AddLine(document, field.Value as string);
            if (report.DataSource != null)
                for (int i = 0; i < report.DataSource.Count; i++)
                    foreach (DataTable table in report.DataSource.Item(i).DataSource.Tables)
                        document.Tables.Add(table);
            return document;
        }

        private static void AddLine(ReportDocument document, string line)
        {
            if (!string.IsNullOrEmpty(line))
                document.Lines.Add(line);
        }
    }
}

namespace Bralerio.Shared.Report.Crystal.VMGold
{
    /// <summary>
    /// The engine of the MF reports.
    /// </summary>
    public class ReportEngine : Bralerio.Shared.Report.Crystal.ReportEngine
    {
    }
}
