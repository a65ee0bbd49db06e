using System;

namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Exports the report the query names (reportName, with fromDate and toDate) through
    /// PDFExport, which opens the PDF.
    /// </summary>
    public class ReportViewer : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            PDFExport export = new PDFExport();
            export.FromDate = Request.QueryString["fromDate"];
            export.ToDate = Request.QueryString["toDate"];
            export.ExportReport(Request.QueryString["reportName"]);
        }
    }
}
