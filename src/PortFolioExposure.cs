/*
 * Builds the fund class exposure report for one group, and also reduces its data to a table of
 * class totals and percentage shares. GetReport and GetReportDataTable both store the database
 * name and group ID in fields before calling GetReportData. GetReportData first loads the group's
 * details to get its GrouID and LookUpID, then sends them with the NavUpTo value and today's date
 * to the exposure bridge. GetReportObject wraps the result with the report file and runtime
 * fields, and returns null when no data members come back. GetReportDataTable sums each value
 * column of the first result table, adds a market value total row, and gives every row its share
 * of that total.
 */
#region NameSpaces
using System;
using System.Data;

using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared;
#endregion

namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Creates an instance of Report and get the reportSource / ReportFields for the report 
    /// </summary>
    class PortFolioExposure
    {
        #region Variables
        private IReport report;
        private string appDBName;
        private string groupID;
        /// <summary>
        /// Set only through NavUpTo. If that is never called, null is sent as NavDateUpTo.
        /// </summary>
        private string navUpTo;
        /// <summary>
        /// Overwritten with today's date on each data query.
        /// </summary>
        private string transUptoDate = "";
        /// <summary>
        /// Filled by GetGroupDetails. GetReportData reads only its first row.
        /// </summary>
        DataTable grDetail = null;
        /// <summary>
        /// Rebuilt from scratch on each GetReportDataTable call, which also returns it.
        /// </summary>
        DataTable reportTable = null;

        #endregion

        //constructor
        internal PortFolioExposure()
        {

        }
        #region Methods
        /// <summary>
        /// Get the Report which has the details of Report Source
        /// </summary>
        /// <param name="appDBName"></param>
        /// <param name="groupID"></param>
        /// <returns>the report which has the details of Report Source</returns>
        internal IReport GetReport(string appDBName, string groupID)
        {
            // The fields must be set first, because GetReportObject reaches them through
            // GetReportData.
            try
            {
                this.appDBName = appDBName;
                this.groupID = groupID;
                return this.GetReportObject();
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Sets the NavUpTo Date
        /// </summary>
        public string NavUpTo
        {
            // Must be set before GetReport or GetReportDataTable to reach the bridge.
            set
            {
                this.navUpTo = value;
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns the instance of IReportsource containting the details of ReportName,DataSourceFileName and ReportSourceType
        /// </summary>
        /// <returns>IReportSource</returns>
        private IReportSource GetReportSource()
        {
            IReportSource rptSource = null;
            try
            {
                rptSource = new ReportSource();
                rptSource.SourceType = ReportSourceType.ERD;
                // The file name is appended directly to the ReportFilePath setting, so the setting
                // must end with a separator.
                rptSource.ReportName = System.Configuration.ConfigurationSettings.AppSettings["ReportFilePath"] + "PortfolioExposureReport.rpt";
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
            return rptSource;
        }

        /// <summary>
        /// Gets the group details containing the GroupID and LookUpID from the database
        /// </summary>
        private void GetGroupDetails()
        {
            CommonFunctions commonFunctions = null;
            CreateDataConfig createDataConfig = null;
            try
            {
                createDataConfig = new CreateDataConfig();
                commonFunctions = new CommonFunctions();
                // The common library bridge is obtained through a separate data config from the
                // one GetReportData uses for the report bridge.
                ICommonLibBridge commonLibBridge = (ICommonLibBridge) commonFunctions.GetBridgeObject(createDataConfig, BridgeFactoryClassList.CommonLibBridge);
                // groupID is converted to an int here. A non-numeric value throws FormatException
                // and a null one becomes 0.
                this.grDetail = commonLibBridge.GetGroupDetails(this.appDBName,Convert.ToInt32(this.groupID));
            }
            catch
            {
                throw;
            }
            finally
            {
                commonFunctions = null;
                // This data config is disposed even when the lookup throws.
                if (createDataConfig != null)
                    createDataConfig.DisposeDataConfigObject();
            }
        }

        /// <summary>
        /// Creates an instance of ReClientFatory and Gets the Report Data
        /// </summary>
        /// <returns>DataMembers</returns>
        private DataMembers GetReportData()
        {
            IReportProcess reReportClientBridge = null;
            CreateDataConfig createDataConfig = null;
            MFREClientBridgeFactory reClientFactory = null;
            DataRow dr = null;
            try
            {
                DataTable dtGroupIDs = new DataTable();
                ProcessParameters procParam = new ProcessParameters();
                // Group details load first, because their GrouID and LookUpID fill the table
                // passed to the bridge.
                GetGroupDetails();
                createDataConfig = new CreateDataConfig();
                reClientFactory = new MFREClientBridgeFactory(createDataConfig.GetDataConfigObject());
                reReportClientBridge = reClientFactory.GetMFREClientBridge(REClient.PortfolioExposure);
                dtGroupIDs.Columns.Add("GrouID", typeof(System.String));
                dtGroupIDs.Columns.Add("LookUpID", typeof(System.String));

                // Only the first group row is used. With no rows, the bridge receives an empty
                // DataViewGroups table.
                if (grDetail.Rows.Count != 0)
                {
                    dr = dtGroupIDs.NewRow();
                    dr["GrouID"] = grDetail.Rows[0]["GrouID"];
                    dr["LookUpID"] = grDetail.Rows[0]["LookUpID"];
                    dtGroupIDs.Rows.Add(dr);
                }
                // Stored in a field and passed as the transactions cut-off date.
                this.transUptoDate = DateLibrary.ConvertDateToInternational(System.DateTime.Now);
                procParam.Add(new ProcessParameter("DataViewGroups", dtGroupIDs.DefaultView));
                procParam.Add(new ProcessParameter("ShowGraphs", true));
                procParam.Add(new ProcessParameter("AppDBName", this.appDBName));
                procParam.Add(new ProcessParameter("TransactionsUptoDate", this.transUptoDate));
                procParam.Add(new ProcessParameter("callByMail", 1));
                // Passes the value set through NavUpTo, or null if it was never set.
                procParam.Add(new ProcessParameter("NavDateUpTo", this.navUpTo));

                // The finally block disposes the data config after ProcessData returns or throws.
                return reReportClientBridge.ProcessData(procParam);
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
            finally
            {
                if (createDataConfig != null)
                {
                    createDataConfig.DisposeDataConfigObject();
                    createDataConfig = null;
                }
                reReportClientBridge = null;
                reClientFactory = null;
            }
        }

        /// <summary>
        /// Returns the instance of IReport containing the Report Source,Data Members and Report Field Definitions
        /// </summary>
        /// <returns></returns>
        private IReport GetReportObject()
        {

            try
            {
                this.report = new Report();
                this.report.ReportTitle = "Fund Class Exposure Report";
                this.report.PageFormat = ReportPageFormat.Portrait;
                // ReportName and ReportTitle are set to different strings; the title is "Fund
                // Class Exposure Report".
                this.report.ReportName = "Portfolio Exposure Report";
                report.ReportSource = this.GetReportSource();

                ReportSettings reportSettings = new ReportSettings();

                report.ReportFieldDefinitions = new FieldDefinitions();

                FieldDefinition reportSubTitle = new FieldDefinition(ReportObjectType.ReportProperty, "MainReport", ReportFieldType.RuntimeField, "?ShowReportSubTitle", "");
                report.ReportFieldDefinitions.Add(reportSubTitle);

                // Runtime fields on MainReport set an empty subtitle, graphs on and page breaks
                // off, passed as booleans.
                FieldDefinition showGraph = new FieldDefinition(ReportObjectType.ReportProperty, "MainReport", ReportFieldType.RuntimeField, "?ShowGraphs", true);
                report.ReportFieldDefinitions.Add(showGraph);

                FieldDefinition pageBreak = new FieldDefinition(ReportObjectType.ReportProperty, "MainReport", ReportFieldType.RuntimeField, "?PageBreak", false);
                report.ReportFieldDefinitions.Add(pageBreak);

                DataMembers dataMember = this.GetReportData();

                // An empty result returns null, which ExportReport reports as no data.
                if (dataMember.Count > 0)
                {
                    this.report.DataSource = dataMember;
                    return this.report;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exception)
            {
                throw exception;

            }
        }
        #endregion

        #region Get Report DataTable
        /// <summary>
        /// Method is used to get the report datatable (used to send equity debt blanced ratio to mail
        /// </summary>
        /// <param name="appDBName">database name</param>
        /// <param name="groupID">group id</param>
        /// <returns>DataTable</returns>
        public DataTable GetReportDataTable(string appDBName, string groupID)
        {
            // Sets the same fields GetReport sets, because GetReportData reads them.
            this.appDBName = appDBName;
            this.groupID = groupID;
            DataTable reportData = null;
            DataMembers dataMember = this.GetReportData();
            if (dataMember != null && dataMember.Count > 0)
            {
                // Only the first table of the first data member is summarised.
                reportData = dataMember.Item(0).DataSource.Tables[0];
            }
            else
            {
                return null;
            }


            // total holds one column's running sum. sum gathers each column's rounded total, so
            // the grand total adds rounded values.
            decimal total = 0;
            decimal sum = 0;
            DataRow reportRow = null;
            // Rows are later read by position: index 2 is Total, 3 the percent text and 4 the
            // numeric share.
            this.reportTable = new DataTable();
            this.reportTable.Columns.Add("Heading", typeof(System.String));
            this.reportTable.Columns.Add("SubHeading", typeof(System.String));
            this.reportTable.Columns.Add("Total", typeof(System.Decimal));
            this.reportTable.Columns.Add("Total(%)", typeof(System.String));
            this.reportTable.Columns.Add("Perc", typeof(System.Decimal));

            // Columns from index 5 on are treated as values, up to the members' Total column,
            // the last, which the grand total row stands for; the heading mapping assumes the
            // layout ends at 15, and later columns get no Heading.
            for (int j = 5; j < reportData.Columns.Count - 1; j++)
            {
                reportRow = this.reportTable.NewRow();
                // A column index with no case leaves Heading DBNull while SubHeading is still
                // filled.
                switch (j)
                {
                    case (5):
                    case (6):
                    case (7):
                    case (8):
                        reportRow["Heading"] = "Equity";
                        break;
                    case (9):
                    case (10):
                    case (11):
                        reportRow["Heading"] = "Debt";
                        break;
                    case (12):
                    case (13):
                        reportRow["Heading"] = "Balanced";
                        break;
                    case (14):
                        reportRow["Heading"] = "Other";
                        break;
                    case (15):
                        reportRow["Heading"] = "Total";
                        break;
                }

                // The source column name becomes the SubHeading, except that a column named Other
                // shows "-".
                if (reportData.Columns[j].ColumnName != "Other")
                    reportRow["SubHeading"] = reportData.Columns[j].ColumnName;
                else
                    reportRow["SubHeading"] = "-";

                // Total is rewritten on every row, so it ends as the rounded full sum of the
                // column. sum adds that value once, on the last row. For example, 10.4 and 20.3
                // give a running 30.7, so Total is 31 and sum rises by 31. With no rows, Total
                // stays DBNull and sum is unchanged.
                for (int i = 0; i < reportData.Rows.Count; i++)
                {
                    total += (reportData.Rows[i][j] == System.DBNull.Value) ? 0 : System.Convert.ToDecimal(reportData.Rows[i][j]);
                    reportRow["Total"] = System.Math.Round(total, 0);
                    if (i == reportData.Rows.Count - 1)
                        sum += System.Math.Round(total, 0);
                }
                // Reset so the next column's sum starts from zero.
                total = 0;
                this.reportTable.Rows.Add(reportRow);
            }
            // The grand total row is added before the share loop, so its own share is 100 whenever
            // sum is non-zero. Its SubHeading stays unset.
            reportRow = this.reportTable.NewRow();
            reportRow["Heading"] = "Total Market Value";
            reportRow["Total"] = System.Math.Round(sum, 0);
            this.reportTable.Rows.Add(reportRow);
            for (int i = 0; i < this.reportTable.Rows.Count; i++)
            {
                // If every column sums to zero (or there are no rows), every share is 0. For
                // example, 25 out of 200 gives 12.5.
                total = sum == 0 ? 0 : (System.Convert.ToDecimal(this.reportTable.Rows[i][2]) / sum) * 100;
                // The share is stored twice: as text with a percent sign appended, and as a
                // decimal rounded to two places.
                this.reportTable.Rows[i][3] = System.Math.Round(total, 2).ToString() + "%";
                this.reportTable.Rows[i][4] = System.Math.Round(total, 2);
            }
            // The table is returned and also kept in the reportTable field.
            return this.reportTable;
        }
        #endregion
    }
}
