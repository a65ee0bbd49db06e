/*
 * Builds one of several reports from session data, saves it as a PDF and writes script to the
 * response that opens the file in a new browser window. The caller sets the optional parameters
 * through write-only properties and then calls ExportReport with a report key. The key picks a
 * report builder, which gets the session's database name and group ID plus whichever stored
 * parameters it takes. A returned report gets a letter head made from session values and a themes
 * XML file, and the report engine renders it. The result is exported under the application's
 * TempExportFiles folder; if there is no report or no file, an alert script is written instead.
 */
#region NameSpaces
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data;
using System.IO;

using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared;
#endregion

namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Derives the Page and
    /// exports the report to pdf format and displays in the browser
    /// </summary>
    internal class PDFExport : Page
    {
        #region Variables
        
        private Bralerio.Shared.Report.Crystal.VMGold.ReportEngine reportEngine;
        private Bralerio.Shared.Report.Crystal.IReport report;
        /// <summary>
        /// Defaults to 10 and is passed only to the asset allocation report, so that report lists
        /// 10 top holdings unless ShowTop is set.
        /// </summary>
        private int showTop = 10;
        /// <summary>
        /// Used only by the folio ledger report, together with fromDate and toDate.
        /// </summary>
        private int folio = 0;
        private string fromDate;
        private string toDate;
        /// <summary>
        /// Passed to the portfolio summary, gain/loss and folio ledger reports; the other reports
        /// ignore it.
        /// </summary>
        private bool calculateXIRR = false;

        #endregion

        //constructor
        internal PDFExport()
        {

        }

        #region Properties
        /// <summary>
        /// These setters only store values. ExportReport reads them, so they must be set before it
        /// is called to affect the report.
        /// </summary>
        internal bool CalculateXIRR
        {

            set { calculateXIRR = value; }
        }

        internal string FromDate
        {
            set { fromDate = value; }
        }

        internal string ToDate
        {
            set { toDate = value; }
        }

        internal int ShowTop
        {
            set { showTop = value; }
        }

        internal int Folio
        {
            set { folio = value; }
        }

        /// <summary>
        /// start, end and period go only to the ShortLongTerm report.
        /// </summary>
        private string start;
        internal string Start
        {
            set { start = value; }
        }
        private string end;
        internal string End
        {
            set { end = value; }
        }
        private string period;
        internal string Period
        {
            set { period = value; }
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// exports the report to pdf format and displays in the browser
        /// </summary>
        internal void ExportReport(string reportName)
        {
            // Declared outside the try so the finally block can close and dispose the rendered
            // document however the method exits.
            CrystalDecisions.CrystalReports.Engine.ReportDocument repDoc = null;
            bool exportSuccess = false;
            try
            {                
                this.reportEngine = new Bralerio.Shared.Report.Crystal.VMGold.ReportEngine();

                #region Assigns the report instance to Crystal Report interface
                // Keys must match exactly, case included. An unknown key matches no case, so
                // report stays null, nothing is rendered and the no-data alert is written.
                switch (reportName)
                {
                    case "PortFoliSumm":
                        PortfolioSummary portfolioSummaryReport = new PortfolioSummary();
                        this.report = portfolioSummaryReport.GetReport(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]), this.calculateXIRR);
                        break;
                    case "GainLoss":
                        GainLoss gainLossReport = new GainLoss();
                        this.report = gainLossReport.GetReport(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]), this.calculateXIRR);
                        break;
                    case "FoliLedg":
                        FolioLedger folioLedgerReport = new FolioLedger();
                        this.report = folioLedgerReport.GetReport(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]), this.fromDate, this.toDate, this.folio, this.calculateXIRR);
                        break;
                    case "PortAsseAllo":
                        PortFolioAssetAllocation portAssetAllocRpt = new PortFolioAssetAllocation();
                        // The asset allocation builder gets showTop as its count of top holdings.
                        this.report = portAssetAllocRpt.GetReport(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]), this.showTop);
                        break;
                    case "PortExpo":
                        PortFolioExposure portFolioExpo = new PortFolioExposure();
                        this.report = portFolioExpo.GetReport(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]));
                        break;
                    case "PortFoliTranSumm":
                        PortfolioTransactionSummary portfiloiTranSummaryRpt = new PortfolioTransactionSummary();
                        this.report = portfiloiTranSummaryRpt.GetReport(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]));
                        break;

                        case "ShortLongTerm":
                        GetShortTermGainLoss ShortLongTermRpt = new GetShortTermGainLoss();
                        // The short/long term builder gets the start, end and period strings as
                        // they were set, with no checks here.
                        this.report = ShortLongTermRpt.GetReport(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]), this.start, this.end, this.period);
                        break;
                }
                #endregion

                // Builders return null when their data query gives no members, as
                // PortFolioAssetAllocation and PortFolioExposure do, and that skips rendering.
                if (this.report != null)
                {
                    // The letter head must be attached before GenerateReport, because rendering
                    // takes it from the report object.
                    this.report.LetterHead = this.GetLetterHead();
                    // GenerateReport is called through the
                    // Bralerio.Shared.Report.Crystal.ReportEngine type, to which the VMGold engine
                    // instance is cast.
                    repDoc = ((Bralerio.Shared.Report.Crystal.ReportEngine)this.reportEngine).GenerateReport(this.report);
                }
                if (repDoc != null)
                {
                    // The file name joins the session ID and the report key, so each session and
                    // report pair gets one file. For example, session "abc" exporting "GainLoss"
                    // writes TempExportFiles\abcGainLoss.pdf under the application root.
                    String fileSaveLocation = System.Web.HttpContext.Current.Request.PhysicalApplicationPath + "TempExportFiles\\" + System.Web.HttpContext.Current.Session.SessionID + reportName + ".pdf";
                    repDoc.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, fileSaveLocation);
                    // The browser is sent to the file only after the file is confirmed to exist on
                    // disk.
                    if (System.IO.File.Exists(fileSaveLocation))
                    {
                        // This relative URL names the same file as the disk path above, resolved
                        // from the current page's folder.
                        String filePath = "./TempExportFiles/" + System.Web.HttpContext.Current.Session.SessionID +
                            reportName + ".pdf";
                        // Script written into the response opens the PDF in a new window with
                        // scrollbars and resizing enabled.
                        System.Web.HttpContext.Current.Response.Write("<script language='javascript'>window.open('" + filePath +
                            "','','scrollbars=auto,resizable=yes,status=no')</script>");
                        exportSuccess = true;
                    }
                }


                // One alert covers both failure cases: no report came back, or the exported file
                // was not found.
                if (exportSuccess == false)
                {
                    System.Web.HttpContext.Current.Response.Write("<script language='javascript'>alert('Unable to generate report, no data exists.')</script>");
                }

            }
            catch
            {
                // The rethrow keeps the original stack trace, and the finally block still runs
                // first.
                throw;
            }
            finally
            {
                // Clears the fields even when an exception escapes, so a reused instance never
                // keeps a stale report; the report document is closed and disposed, which releases
                // what the renderer holds for it.
                report = null;

                this.reportEngine = null;
                if (repDoc != null)
                {
                    // Close comes before Dispose. Both run only when rendering produced a
                    // document.
                    repDoc.Close();
                    repDoc.Dispose();
                }
                repDoc = null;
            }
        }

        /// <summary>
        /// contracts the letter head object which has the Company Details and data source required for the report
        /// </summary>
        /// <returns>returns a object which has the details required for the report letter head</returns>
        private ILetterHead GetLetterHead()
        {
            // Each session value is copied only when present, so a missing value leaves that
            // letter head property at its default.
            ILetterHead letterHead = new LetterHead();
            System.Data.DataSet xmlDataset = new System.Data.DataSet();
            // The ReportFilePath setting names the folder that holds Themes.xml; a backslash is
            // added before the file name below.
            string themes = System.Configuration.ConfigurationSettings.AppSettings["ReportFilePath"];
            try
            {
                if (Session[SessionVariables.DistributorName] != null)
                {
                    letterHead.CompanyName = Session[SessionVariables.DistributorName].ToString();
                }
                if (Session[SessionVariables.SubHeading] != null)
                {
                    letterHead.CompanySubHeading = Session[SessionVariables.SubHeading].ToString();
                }
                if (Session[SessionVariables.Address1] != null)
                {
                    letterHead.AddressLine1 = Session[SessionVariables.Address1].ToString();
                }
                if (Session[SessionVariables.Address2] != null)
                {
                    letterHead.AddressLine2 = Session[SessionVariables.Address2].ToString();
                }
                // Telephone and WebAddress read as empty when absent from the session.
                if (Convert.ToString(Session[SessionVariables.Telephone]) != "")
                {
                    letterHead.AddressLine3 = Convert.ToString(Session[SessionVariables.Telephone]);
                }
                else
                {
                    letterHead.AddressLine3 = Convert.ToString(Session[SessionVariables.WebAddress]);
                }
                if (Convert.ToString(Session[SessionVariables.WebAddress]) != "" && Convert.ToString(Session[SessionVariables.Telephone]) != "")
                {
                    letterHead.AddressLine4 = Convert.ToString(Session[SessionVariables.WebAddress]);
                }
                letterHead.HeaderStyle = ReportLetterHeadStyle.LeftAlign;
                // ReadXml throws if Themes.xml is missing or malformed, and the exception passes
                // through to ExportReport's caller.
                xmlDataset.ReadXml(themes + "\\Themes.xml");
                letterHead.DataSource = xmlDataset;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return letterHead;

        }
        #endregion
    }
}
