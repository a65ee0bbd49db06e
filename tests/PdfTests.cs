/*
 * Checks the PDF files the report pages write. A PDF-button post makes the page answer with a
 * window.open script that names a file under TempExportFiles. Opened downloads that file with the
 * signed-in client and turns it into text with the external pdftotext tool. Each test compares the
 * text, with white space folded to single spaces, against grid rows the same page showed in HTML
 * or against counts read from the database. Cells appear between | marks in that text, so a value
 * is matched together with its separators.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The PDF of each report, as its page's PDF button and the report viewer export it.
    /// </summary>
    public class PdfTests
    {
        /// <summary>
        /// This is the heading expected after each report's title. It is written with single spaces
        /// because Opened folds all white space in the PDF text.
        /// </summary>
        private const string LetterHead = "Sunshine Investments 12 MG Road, Bengaluru 560001 Karnataka, India Phone:080-25550101,Fax:080-25550102 www.sunshine-investments.example";

        /// <summary>Posts the page's PDF button with these fields and reads the PDF it opens.</summary>
        private static string Export(Site site, string page, string report, params string[] fields)
        {
            // An image button posts both click coordinates, name.x and name.y, so both are added
            // to the fields the caller gives.
            site.Post(page, fields.Concat(new[] { "btnPDF.x=1", "btnPDF.y=1" }).ToArray());
            return Opened(site, report);
        }

        /// <summary>The text of the PDF the last page opened, read back by pdftotext.</summary>
        private static string Opened(Site site, string report)
        {
            // The file name must end in the report's name and .pdf, with a varying word prefix
            // before it. When there is no match, the page text goes into the assertion message, so
            // an alert shown instead of a file can be read from the failure.
            Match file = Regex.Match(site.Html, @"window\.open\('\./(TempExportFiles/\w+" + report + @"\.pdf)'");
            Assert.True(file.Success, report + ": " + site.Text);
            // pdftotext reads the downloaded temp file and writes its text to standard output
            // because the output argument is "-". The file is removed once the process has exited.
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, site.Download(file.Groups[1].Value));
            Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", path + " -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = pdftotext.StandardOutput.ReadToEnd();
            // Output is read to the end before waiting, so the child process never blocks on a
            // full pipe.
            pdftotext.WaitForExit();
            File.Delete(path);
            // Folding every run of white space to one space lets phrases that span line breaks in
            // the PDF match.
            return Regex.Replace(text, @"\s+", " ");
        }

        [Fact]
        public void EachReportPageExportsItsRowsWithTitleAndLetterhead()
        {
            Site site = new Site().SignIn();
            site.Follow();
            // The checkbox posts back through __EVENTTARGET. The last grid row, which is the grand
            // total, carries the group XIRR in column 12, and that value must reappear in the PDF.
            site.Post("PortfolioValuationReport.aspx", "__EVENTTARGET=chkCalCulateXIRR", "chkCalCulateXIRR=on");
            string groupXirr = Site.Rows(site.Html, "grdPortfolioReport").Last()[12];
            // The checkbox is not a hidden field, so Post would not resend it; it is repeated here
            // so that the export includes XIRR too.
            string pdf = Export(site, "PortfolioValuationReport.aspx", "PortFoliSumm", "chkCalCulateXIRR=on");
            Assert.StartsWith("Portfolio Valuation Report " + LetterHead + " Group Wise", pdf.Trim());
            Assert.Contains("| LQ-77001 |", pdf);
            Assert.Contains(" " + groupXirr + " ", pdf);
            // This folio number belongs to the other sign-in's group, so it must not appear in
            // this group's export.
            Assert.DoesNotContain("5566778/90", pdf);

            site.Get("GainLossReport.aspx");
            pdf = Export(site, "GainLossReport.aspx", "GainLoss");
            Assert.StartsWith("Gain Loss Report " + LetterHead, pdf.Trim());
            Assert.Contains("Sunrise Liquid-G | LQ-77001 | 300000.00 |", pdf);

            site.Get("FolioLedgerReport.aspx");
            pdf = Export(site, "FolioLedgerReport.aspx", "FoliLedg", "tranFromDate=01/01/2026", "tranToDate=31/05/2026");
            Assert.StartsWith("Folio Ledger Report " + LetterHead + " Group Wise From 01-Jan-2026 To 31-May-2026", pdf.Trim());
            // Each ledger line in the PDF begins with a date in months 01 to 05, then a separator
            // and a transaction type letter. The number of such lines must equal the database
            // count of group 1 transactions in the period.
            Assert.Equal(Site.Query("SELECT COUNT(*) FROM TranDeta t JOIN FoliMast o ON o.FoliID = t.FoliID JOIN MembMast m ON m.MembID = o.MembID " +
                "WHERE m.GrouID = 1 AND t.TranDate BETWEEN '2026-01-01' AND '2026-05-31'").Rows[0][0].ToString(), Regex.Matches(pdf, @"\d\d/0[1-5]/2026 \| [A-Z]").Count.ToString());

            site.Get("PortfolioAssetAllocationReport.aspx");
            // The post selects the top three entries, with both the company and sector options
            // chosen, and the export below repeats the same fields.
            site.Post("PortfolioAssetAllocationReport.aspx", "__EVENTTARGET=cmbShowTop", "cmbShowTop=3", "Company=rdoShowTopCompany", "Sector=rdoShowTopSector");
            string[] companies = Site.Rows(site.Html, "UltraWebGrid1").Select(r => r[0]).ToArray();
            pdf = Export(site, "PortfolioAssetAllocationReport.aspx", "PortAsseAllo", "cmbShowTop=3", "Company=rdoShowTopCompany", "Sector=rdoShowTopSector");
            Assert.StartsWith("Portfolio Asset Allocation Report " + LetterHead, pdf.Trim());
            // The text between the CompanyWise and SectorWise headings is the company section.
            // Each of its three rows carries the group's code and name, and the first three
            // companies of the HTML grid must appear there.
            string companyWise = Regex.Match(pdf, "CompanyWise (.*) SectorWise").Groups[1].Value;
            Assert.Equal(3, Regex.Matches(companyWise, "G0001 \\| Sharma Family").Count);
            Assert.All(companies.Take(3), company => Assert.Contains(company + " |", companyWise));

            site.Get("PortfolioExposureReport.aspx");
            pdf = Export(site, "PortfolioExposureReport.aspx", "PortExpo");
            Assert.StartsWith("Fund Class Exposure Report " + LetterHead, pdf.Trim());
            Assert.Contains("| Large Cap | Mid Cap |", pdf);
            Assert.Contains("| Arjun Sharma |", pdf);

            site.Get("PortfolioTransactionSummaryReport.aspx");
            pdf = Export(site, "PortfolioTransactionSummaryReport.aspx", "PortFoliTranSumm");
            Assert.StartsWith("Portfolio Transaction Summary Report " + LetterHead, pdf.Trim());
            Assert.Contains("| 1234567/89 | 45 Residency Road", pdf);

            site.Get("ShortTermGainLoss.aspx");
            // The first year option whose value starts with 01/04 is taken as the year to export.
            string lastYear = Regex.Match(site.Html, "<option value=\"(01/04/\\d{4}[^\"]*)\"").Groups[1].Value;
            pdf = Export(site, "ShortTermGainLoss.aspx", "ShortLongTerm", "filterYear1=" + lastYear);
            Assert.StartsWith("Long/Short term gain/loss report " + LetterHead, pdf.Trim());
            // The fund is expected to have exactly two dated rows in that year's export.
            Assert.Equal(2, Regex.Matches(pdf, "\\| Sunrise Bluechip-G \\| \\d\\d/\\d\\d/\\d{4} \\|").Count);
        }

        [Fact]
        public void AReportWithNoDataAnswersSoAndTheFilterPreviewsTheLedgerOfItsDates()
        {
            Site site = new Site().SignIn();
            site.Get("ShortTermGainLoss.aspx");
            // For a year with no data, a PDF post answers with an alert instead of a window.open
            // script.
            site.Post("ShortTermGainLoss.aspx", "filterYear1=01/04/2020 00:00:00", "btnPDF.x=1", "btnPDF.y=1");
            Assert.Contains("alert('Unable to generate report, no data exists.')", site.Html);

            site.Get("ReportFilter.aspx");
            // A from date later than the to date sets off the compare validator; an empty from
            // date sets off the required-field validator.
            site.Post("ReportFilter.aspx", "tranFromDate=01/06/2026", "tranToDate=01/01/2026", "btnPreview=Preview");
            Assert.Matches("id=\"dtCompare\"[^>]*style=\"color:Red;\"", site.Html);
            site.Post("ReportFilter.aspx", "tranFromDate=", "tranToDate=01/01/2026", "btnPreview=Preview");
            Assert.Matches("id=\"fromDtReqValid\"[^>]*style=\"color:Red;\"", site.Html);

            site.Post("ReportFilter.aspx", "tranFromDate=01/01/2026", "tranToDate=31/05/2026", "btnPreview=Preview");
            // Preview opens the report viewer with both dates written as day-month name-year.
            // Fetching that viewer page yields the same kind of window.open script, so Opened can
            // read the ledger PDF from it.
            Match viewer = Regex.Match(site.Html, "window.open\\('(ReportViewer.aspx\\?reportName=FoliLedg&fromDate=01-Jan-2026&toDate=31-May-2026)'");
            Assert.True(viewer.Success);
            site.Get(viewer.Groups[1].Value);
            Assert.Contains("From 01-Jan-2026 To 31-May-2026", Opened(site, "FoliLedg"));
        }
    }
}
