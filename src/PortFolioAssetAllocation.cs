/*
 * Builds the portfolio asset allocation report for one group and also gives its data as a DataSet
 * with total rows. GetReport and GetReportDatatable both store the database name, group ID and
 * top-holding count in fields first. GetReportData reads those fields, passes them with today's
 * date to the asset allocation bridge, and returns its data members. GetReportObject adds the
 * report file and runtime field values and returns null when no data members come back.
 * GetReportDatatable copies the first two tables of the first member after adding a summed total
 * row to each non-empty one.
 */
#region NameSpaces
using System;
using System.Data;

using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared;
#endregion

namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Creates an instance of Report and get the ReportData for the Asset Allocation Report
    /// </summary>
    class PortFolioAssetAllocation
    {
        #region Variables

        private IReport report;
        private Bralerio.Shared.Report.Crystal.VMGold.ReportEngine reportEngine;
        private string appDBName;
        private string groupID;
        private DataTable grDetail = null;
        /// <summary>
        /// Set by either public entry point and read by GetReportData as the ShowTop parameter.
        /// </summary>
        private int showTop = 0;
        
        #endregion

        internal PortFolioAssetAllocation()
        {
            try
            {
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
        }

        /// <summary>
        /// The fields are set before GetReportObject because GetReportData reads them rather than
        /// taking arguments. The result is null when there is no data, which ExportReport treats as
        /// nothing to show.
        /// </summary>
        internal IReport GetReport(string appDBName, string groupID, int showTop)
        {
            try
            {
                this.appDBName = appDBName;
                this.groupID = groupID;
                this.showTop = showTop;
                return this.GetReportObject();
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
        }

        #region Protected Methods
        /// <summary>
        /// Sets the Source Format required of the report source interface
        /// </summary>
        /// <returns>IReportSource which has details of the engine Type,ReportName,DataSet Filename</returns>
        private IReportSource GetReportSource()
        {
            IReportSource rptSource = null;
            try
            {
                // An ERD source loads the .rpt file named below.
                rptSource = new ReportSource();
                rptSource.SourceType = ReportSourceType.ERD;
                // The file name is appended directly to the ReportFilePath setting with no
                // separator added, so the setting must end with one.
                rptSource.ReportName = System.Configuration.ConfigurationSettings.AppSettings["ReportFilePath"] + "PortfolioAssetAllocation.rpt";
                
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
            return rptSource;
        }

        /// <summary>
        /// Creates an instance of ReClientBridgeFactory and Get the ReportData
        /// </summary>
        /// <returns>DataMembers</returns>
        private DataMembers GetReportData()
        {
            string transactionasUptoDate = "";
            CreateDataConfig createDataConfig = null;
            MFREClientBridgeFactory reClientFactory = null;
            IReportProcess reReportClientBridge = null;
            try
            {
                // The bridge takes the group as a one-column, one-row table passed as a DataView.
                // The column name is kept exactly as written.
                DataTable dtGroupIDs = new DataTable();
                ProcessParameters procParam = new ProcessParameters();
                createDataConfig = new CreateDataConfig();
                // The data config made here is disposed in the finally block, after ProcessData
                // has returned or failed.
                reClientFactory = new MFREClientBridgeFactory(createDataConfig.GetDataConfigObject());
                reReportClientBridge = reClientFactory.GetMFREClientBridge(REClient.AssetAllocation);
                dtGroupIDs.Columns.Add("GrouID", typeof(System.String));
                dtGroupIDs.Rows.Add(this.groupID);
                // Transactions are counted up to the current date, in the format DateLibrary
                // produces.
                transactionasUptoDate = DateLibrary.ConvertDateToInternational(System.DateTime.Now);
                procParam.Add(new ProcessParameter("TempCustomers", dtGroupIDs.DefaultView));
                procParam.Add(new ProcessParameter("graphs", "true"));
                procParam.Add(new ProcessParameter("groupWise", 1));
                // The value comes from the field set by the caller; this class adds no range
                // check.
                procParam.Add(new ProcessParameter("ShowTop", this.showTop));
                procParam.Add(new ProcessParameter("PageBreak", null));
                procParam.Add(new ProcessParameter("AppDBName", this.appDBName));
                procParam.Add(new ProcessParameter("TransactionsUptoDate", transactionasUptoDate));
                // The finally block runs after this call returns, so the data config lives through
                // the whole query.
                return reReportClientBridge.ProcessData(procParam);
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
            finally
            {
                // Only the data config needs disposal; the factory and bridge references are just
                // cleared.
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
                // A new report object is built on every call and also kept in the report field.
                this.report = new Report();
                this.report.ReportTitle = "Portfolio Asset Allocation Report";
                this.report.ReportSubTitle = "";
                this.report.PageFormat = ReportPageFormat.Portrait;
                report.ReportSource = this.GetReportSource();

                ReportSettings reportSettings = new ReportSettings();
                report.ReportFieldDefinitions = new FieldDefinitions();
                // Runtime fields on MainReport set group page breaks on, an empty subtitle, the
                // graph flag as the string "true" and the configured disclaimer text.
                FieldDefinition pageBreakFieldDef = new FieldDefinition(ReportObjectType.ReportProperty, "MainReport", ReportFieldType.RuntimeField, "?PageBreakGroup", true);
                report.ReportFieldDefinitions.Add(pageBreakFieldDef);
                FieldDefinition reportSubTitle = new FieldDefinition(ReportObjectType.ReportProperty, "MainReport", ReportFieldType.RuntimeField, "?ShowReportSubTitle", "");
                report.ReportFieldDefinitions.Add(reportSubTitle);
                FieldDefinition showGraph = new FieldDefinition(ReportObjectType.ReportProperty, "MainReport", ReportFieldType.RuntimeField, "?Showgraph", "true");
                report.ReportFieldDefinitions.Add(showGraph);
                // If the Disclaimer setting is absent, ToString throws and the exception leaves
                // this method.
                string disClaimer = System.Configuration.ConfigurationSettings.AppSettings["Disclaimer"].ToString();
                FieldDefinition parameterDisclaimer = new FieldDefinition(ReportObjectType.ReportProperty, "MainReport", ReportFieldType.RuntimeField, "?Disclaimer", disClaimer);
                report.ReportFieldDefinitions.Add(parameterDisclaimer);

                // Data is fetched after the layout is defined. An empty result returns null
                // instead of a report with no rows.
                DataMembers dataMember = this.GetReportData();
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

        #region Get Report DataSet
        /// <summary>
        /// Gets the asset allocation tables, each with a total row of market value and holding percentage
        /// </summary>
        /// <param name="appDBName">database name</param>
        /// <param name="groupID">group id</param>
        /// <param name="showTop">number of top holdings to show</param>
        /// <returns>DataSet</returns>
        public DataSet GetReportDatatable(string appDBName, string groupID, int showTop)
        {
            // The same fields as in GetReport are set here, because GetReportData reads them.
            this.appDBName = appDBName;
            this.groupID = groupID;
            this.showTop = showTop;
            DataSet assetAllocationData = new DataSet("AssetAllocationData");
            DataTable firstTable = null;
            DataTable secondTable = null;
            DataMembers dataMember = this.GetReportData();
            // Null or empty data members give null, so callers must check before using the
            // DataSet.
            if (dataMember != null && dataMember.Count > 0)
            {
                // Only the first data member is used, and its DataSet must hold at least two
                // tables.
                firstTable = dataMember.Item(0).DataSource.Tables[0];
                secondTable = dataMember.Item(0).DataSource.Tables[1];
            }
            else
            {
                return null;
            }

            // DBNull values count as zero. For example, MarketValue cells of 100, DBNull and 50
            // give a total of 150.
            decimal percHold = 0;
            decimal marketValue = 0;
            DataRow totalRow = null;
            for (int i = 0; i < firstTable.Rows.Count; i++)
            {
                marketValue += Convert.ToDecimal(firstTable.Rows[i]["MarketValue"] == DBNull.Value ? 0 : firstTable.Rows[i]["MarketValue"]);
                percHold += Convert.ToDecimal(firstTable.Rows[i]["PERCHOLD"] == DBNull.Value ? 0 : firstTable.Rows[i]["PERCHOLD"]);
            }
            // An empty table gets no total row. The total row fills only MarketValue and PERCHOLD
            // and leaves other columns DBNull.
            if (firstTable.Rows.Count > 0)
            {
                totalRow = firstTable.NewRow();
                totalRow["MarketValue"] = marketValue;
                totalRow["PERCHOLD"] = percHold;
                // The total row is added to the bridge's own table, so the data member's DataSet
                // now holds it too.
                firstTable.Rows.Add(totalRow);
            }

            // Both totals are reset so the second table's sums start from zero.
            percHold = 0;
            marketValue = 0;
            totalRow = null;
            for (int i = 0; i < secondTable.Rows.Count; i++)
            {
                marketValue += Convert.ToDecimal(secondTable.Rows[i]["MarketValue"] == DBNull.Value ? 0 : secondTable.Rows[i]["MarketValue"]);
                percHold += Convert.ToDecimal(secondTable.Rows[i]["PERCHOLD"] == DBNull.Value ? 0 : secondTable.Rows[i]["PERCHOLD"]);
            }
            if (secondTable.Rows.Count > 0)
            {
                totalRow = secondTable.NewRow();
                totalRow["MarketValue"] = marketValue;
                totalRow["PERCHOLD"] = percHold;
                secondTable.Rows.Add(totalRow);
            }

            // Copies are added because a DataTable can belong to only one DataSet, and these
            // tables still belong to the data member's DataSet. The copies include the total rows.
            assetAllocationData.Tables.Add(firstTable.Copy());
            assetAllocationData.Tables.Add(secondTable.Copy());
            return assetAllocationData;
        }
        #endregion
    }
}
