/*
 * Fetches portfolio transaction data for one group through a bridge report process and returns it
 * either as a Crystal report object or as a flat table with header and total rows inserted.
 * GetReport and GetReportDatatable both store the database name and group ID in fields first and
 * then call GetReportData, which reads those fields to build its parameters. If GetReportData ran
 * without that setup, it would send null values. GetReport passes the result to GetReportObject,
 * which attaches a predefined report file from GetReportSource. GetReportDatatable instead walks
 * the first returned table in member order, adding a header per member block, member subtotals and
 * a grand total.
 */
#region References
using System;
using System.Data;
using System.Configuration;

using Bralerio.Shared;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.VMGold.MF.Common;
using Bralerio.Shared.VMGold.MF.Reports.DataObjects.MFWE;
using Bralerio.Shared.Web.VMGold;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared.CommonLibrary;

using Bralerio.AppServices.IBridge.VMGold.CommonLib;
using Bralerio.AppServices.BridgeFactory.VMGold.CommonLib;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.MF.LookUp;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.LookUp;
using Bralerio.AppServices.IBridge.VMGold.LookUp;
using Bralerio.AppServices.BridgeFactory.VMGold.LookUp;

using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.REClient;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.DashBoard;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.RECommon;
using Bralerio.AppServices.IBridge.VMGold.MF.DashBoard;
using Bralerio.AppServices.IBridge.VMGold.MF.RECommon;
#endregion

namespace Bralerio.Web.UI.MF
{
	#region class PortfolioTransactionSummary

    /// <summary>
    /// Cs class file for  Portfolio Transaction Summary
    /// </summary>
	internal class PortfolioTransactionSummary
	{
        #region Class level Variables

        /// <summary>
        /// Holds the report last built by GetReportObject; a non-empty call replaces it and an
        /// empty call leaves it as it was.
        /// </summary>
        private IReport report;
        private Bralerio.Shared.Report.Crystal.VMGold.ReportEngine reportEngine;
        /// <summary>
        /// Database name sent to the data process as AppDBName; GetReport or GetReportDatatable
        /// assigns it before GetReportData reads it.
        /// </summary>
        private string appDBName;
        static public string DBName
        {
            // Returns the constant text "DBName", the same value as SessionVariables.DBName; it
            // does not hold the database name stored in appDBName.
            get { return "DBName"; }
        }
        /// <summary>
        /// Group identifier sent as the single LookUpID row of the TempCustomers parameter; like
        /// appDBName, it must be assigned before GetReportData runs.
        /// </summary>
        private string groupID;
        #endregion

        #region GetReportData

		/// <summary>
		/// Runs the bridge data process for the stored group and returns its DataMembers. The data
		/// config object created here is disposed in the finally block whether the call returns or
		/// throws.
		/// </summary>
		private DataMembers GetReportData()
		{
            IReportProcess reportProcess = null;

            CreateDataConfig objCreateDataConfig = null;

            MFREClientBridgeFactory mfreClientBridgeFactory = null;
            CommonFunctions cf = null;
            try
            {
                DataTable _table = new DataTable();

                ProcessParameters _parameters = new ProcessParameters();

                objCreateDataConfig = new CreateDataConfig();
                // The factory is built over the data config object, so that object has to stay
                // alive until ProcessData returns; it is disposed only in finally.
                mfreClientBridgeFactory = new MFREClientBridgeFactory(objCreateDataConfig.GetDataConfigObject());
                reportProcess = mfreClientBridgeFactory.GetMFREClientBridge(REClient.Revml);
                cf = new CommonFunctions();
                // The customer filter is a view over a one-column table that holds only groupID,
                // so the process receives exactly one lookup ID.
                _table.Columns.Add("LookUpID", typeof(string));
                _table.Rows.Add(new object[] { groupID });
                _parameters.Add(new ProcessParameter("TempCustomers", _table.DefaultView));
                // Branch, sale channel and distributor filters are sent as null references rather
                // than as views.
                _parameters.Add(new ProcessParameter("TempBranches", null));
                _parameters.Add(new ProcessParameter("TempSaleChannels", null));
                _parameters.Add(new ProcessParameter("TempDistributor", null));
                _parameters.Add(new ProcessParameter("callByMail", 1));
                _parameters.Add(new ProcessParameter("AppDBName", appDBName));
                _parameters.Add(new ProcessParameter("tranPeriodCheck", null));
                _parameters.Add(new ProcessParameter("TranDateUpTo", null));
                // Start and end dates are sent as the literal string "NULL", not as null
                // references like the other empty parameters.
                _parameters.Add(new ProcessParameter("StartDate", "NULL"));
                _parameters.Add(new ProcessParameter("EndDate", "NULL"));
                _parameters.Add(new ProcessParameter("Format", "1"));
                // Today's date with no time part; it becomes NavDateSpecified, while the other two
                // NAV parameters stay null.
                DateTime _date = System.DateTime.Today;
                _parameters.Add(new ProcessParameter("NavDateUpTo", null));
                _parameters.Add(new ProcessParameter("NavUpTo", null));
                _parameters.Add(new ProcessParameter("NavDateSpecified", _date));
                _parameters.Add(new ProcessParameter("activeFundsOnly", 0));
                // Whether folio numbers are shown partially comes from CommonFunctions, not from
                // the caller.
                _parameters.Add(new ProcessParameter("ShowPartialFolioNo", cf.ShowPartialFolioNo()));
                return reportProcess.ProcessData(_parameters);
			}
			catch (SystemException exception)
			{
				throw exception;
			}
			finally
			{
                // The null check covers a failure before or inside the CreateDataConfig
                // constructor, when there is nothing to dispose.
                if (objCreateDataConfig != null)
                {
                    objCreateDataConfig.DisposeDataConfigObject();
                    objCreateDataConfig = null;
                }
                reportProcess = null;
                mfreClientBridgeFactory = null;
                cf = null;
            }
		}

        #endregion

        #region GetReportObject

        /// <summary>
        /// Builds the report only when dataMembers has at least one entry and returns null
        /// otherwise, so callers must check for null. The layout is landscape, the .rpt file comes
        /// from GetReportSource, and the data is attached last.
        /// </summary>
        public IReport GetReportObject(DataMembers dataMembers)
        {
            string tmpSubTitle = "";
            if (dataMembers.Count > 0)
            {
                report = new Report();
                report.ReportTitle = "Portfolio Transaction Summary Report";
                report.ReportSubTitle = "Group Wise";
                report.ReportName = "Portfolio Transaction Summary";

                report.PageFormat = ReportPageFormat.Landscape;
                report.ReportSource = this.GetReportSource();
             
                ReportSettings reportSettings = new ReportSettings();
                
                report.ReportFieldDefinitions = new FieldDefinitions();
                // The ShowReportSubTitle formula field receives tmpSubTitle, which is always an
                // empty string here; it is set separately from the ReportSubTitle property above.
                FieldDefinition reportSubTitle = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?ShowReportSubTitle", tmpSubTitle);
                report.ReportFieldDefinitions.Add(reportSubTitle);
                // Each formula field from here through chkNAVUpTo, including the contact,
                // page-break and period fields, is passed false; only the subtitle formula above
                // carries a string.
                FieldDefinition showAddress = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?ShowAddress", false);
                report.ReportFieldDefinitions.Add(showAddress);
                FieldDefinition showEmail = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?ShowEmail", false);
                report.ReportFieldDefinitions.Add(showEmail);
                FieldDefinition showMobile = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?ShowMobile", false);
                report.ReportFieldDefinitions.Add(showMobile);
                FieldDefinition showLandLine = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?ShowLandLine", false);
                report.ReportFieldDefinitions.Add(showLandLine);
                FieldDefinition pageBreakCustGroup = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?PageBreakCustGroup", false);
                report.ReportFieldDefinitions.Add(pageBreakCustGroup);
                DateTime Today = System.DateTime.Today;
                FieldDefinition chkTransactionPeriodUpTo = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?chkTransactionPeriodUpTo", false);
                report.ReportFieldDefinitions.Add(chkTransactionPeriodUpTo);
                FieldDefinition chkNAVUpTo = new FieldDefinition(ReportObjectType.CrystalReport, "MainReport", ReportFieldType.FormulaField, "?chkNAVUpTo", false);
                report.ReportFieldDefinitions.Add(chkNAVUpTo);
                // The returned report is also kept in the report field.
                report.DataSource = dataMembers;
                return report;
            }
            return null;
        }
        #endregion

        #region GetReport

        /// <summary>
        /// Stores appDBName and groupID in fields before calling GetReportData, because that method
        /// reads them instead of taking arguments. Returns null when the process yields no data
        /// members, and exceptions reach the caller.
        /// </summary>
        internal IReport GetReport(string appDBName, string groupID)
        {
            try
            {
                this.appDBName = appDBName;
                this.groupID = groupID;

                DataMembers dataMembers = this.GetReportData();
                return this.GetReportObject(dataMembers);
            }
            catch (SystemException systemException)
            {
                throw systemException;
            }
        }

        #endregion

        #region GetReportSource


        /// <summary>
        /// Points the report at a predefined .rpt file. Its path is the ReportFilePath app setting
        /// joined by plain concatenation, so the setting must end with a path separator. If the
        /// setting is missing, AppSettings returns null and only the bare file name remains.
        /// </summary>
        private IReportSource GetReportSource()
        {
            IReportSource reportSource = new ReportSource();
            reportSource.SourceType = ReportSourceType.PreDefined;
            reportSource.ReportName = ConfigurationSettings.AppSettings["ReportFilePath"] + "PortfolioTransactionSummary.rpt";
            return reportSource;
        }

        #endregion

        #region GetReportDatatable

        /// <summary>
        /// Returns the first table of the first data member, reordered by member and extended with
        /// a Sequence column. It adds a header row before each member block, a subtotal after each
        /// member with more than one data row, and a grand total when the source had at least three
        /// rows. Returns null when there are no data members. The source table gets the Sequence
        /// column too, because the column is added before cloning.
        /// </summary>
        internal DataTable GetReportDatatable(string appDBName, string groupID)
        {
            this.appDBName = appDBName;
            this.groupID = groupID;

            //Data Table Declaration
            DataMembers dataMembers = null;
            DataTable dtPrintPortfolioTransactionSummary = null;
            DataRow rowTotal = null;

            //Intialization of variables
            dataMembers = GetReportData();
            if (dataMembers != null && dataMembers.Count > 0)
            {
                // Only Tables[0] of the first data member is used; any other tables or members are
                // ignored.
                dtPrintPortfolioTransactionSummary = dataMembers.Item(0).DataSource.Tables[0];
            }
            else
            {
                return null;
            }

            // Added Sequence Column to store the sequence of columns while printing and Intilaize Variables
            dtPrintPortfolioTransactionSummary.Columns.Add("Sequence", typeof(int));
            // Previous IDs start at 0, so the first row opens a new member block unless both its
            // member and group IDs are 0.
            int iPrevMemberID = 0;
            int iMemberID = 0;
            int iRowCount = 0;
            int iPrevGroupID = 0;
            int iGroupID = 0;
            int iTotalRows = 0;
            int iMemberRowcount = 0;

            decimal iInvestAmt = new decimal();
            decimal iSIPAmt = new decimal();
            decimal iInAdjAmt = new decimal();
            decimal iRedempAmt = new decimal();
            decimal iSWPAmt = new decimal();
            decimal iOutAdjAmt = new decimal();
            decimal iSwitchIn = new decimal();
            decimal iSwitchOut = new decimal();
            decimal iDivReInvst = new decimal();
            decimal iDivPayOut = new decimal();
            decimal iNetCurrInv = new decimal();
            decimal iMarVal = new decimal();

            decimal iInvestGrTot = new decimal();
            decimal iSIPGrTot = new decimal();
            decimal iInAdjGrTot = new decimal();
            decimal iRedempGrTot = new decimal();
            decimal iSWPGrTot = new decimal();
            decimal iOutAdjGrTot = new decimal();
            decimal iSwitchInGrTot = new decimal();
            decimal iSwitchOutGrTot = new decimal();
            decimal iDivReInvstGrTot = new decimal();
            decimal iDivPayOutGrTot = new decimal();
            decimal iNetCurrInvGrTot = new decimal();
            decimal iMarValGrTot = new decimal();

            // Index of the last source row. The grand total needs this to exceed 1: 3 source rows
            // give 2 and get a grand total, while 2 rows give 1 and do not.
            iTotalRows = dtPrintPortfolioTransactionSummary.Rows.Count - 1;

            // Sort Data based on Member Id
            DataTable dtTempTotal = dtPrintPortfolioTransactionSummary.Clone();
            // An empty filter returns every row, sorted ascending by MembInde. Importing them in
            // that order keeps each member's rows together, which the header and subtotal logic
            // depends on.
            DataRow[] arrCurRows = dtPrintPortfolioTransactionSummary.Select("", "MembInde");

            for (int iCnt = 0; iCnt < arrCurRows.Length; iCnt++)
            {
                dtTempTotal.ImportRow(arrCurRows[iCnt]);
            }

            // Rows.Count is reread on each pass because header and total rows are inserted as the
            // loop runs. Example: members 5 (two rows) and 8 (one row) become header 5, both rows,
            // subtotal 5, header 8, row 8 and a grand total.
            while (iRowCount <= dtTempTotal.Rows.Count - 1)
            {
                // A row is summed only when its member and group match the previous pass. On a new
                // member or group, a header is inserted in front of the row, and the next pass
                // revisits the same data row, where the IDs then match.
                iMemberID = Convert.ToInt32(dtTempTotal.Rows[iRowCount]["MembInde"]);
                iGroupID = Convert.ToInt32(dtTempTotal.Rows[iRowCount]["GrouID"]);
                //compairing member Ids and Group Ids
                if (iMemberID == iPrevMemberID && iGroupID == iPrevGroupID)
                {
                    // Counts rows with this member ID and subtracts one. The member's header row
                    // carries the ID too, so 3 data rows give 4 - 1 = 3. Subtotal and grand total
                    // rows carry member 0 and are not counted.
                    iMemberRowcount = dtTempTotal.Select("MembInde=" + iMemberID).Length - 1;
                    // Stores the row's current index. Rows are only inserted at or after the loop
                    // position, so earlier indexes never shift and Sequence matches the final row
                    // order.
                    dtTempTotal.Rows[iRowCount]["Sequence"] = iRowCount;
                    // A null NAV is replaced by 0 in the row itself, not only in the sums.
                    dtTempTotal.Rows[iRowCount]["NAV"] = (dtTempTotal.Rows[iRowCount]["NAV"] == DBNull.Value) ? 0 : dtTempTotal.Rows[iRowCount]["NAV"];

                    // Member subtotals; a null amount adds 0.
                    iInvestAmt = iInvestAmt + ((dtTempTotal.Rows[iRowCount]["IAAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["IAAmount"]));
                    iSIPAmt = iSIPAmt + ((dtTempTotal.Rows[iRowCount]["SIPAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SIPAmount"]));
                    // Inward adjustment and switch-in amounts are rounded to whole units before
                    // adding, using Math.Round's default to-even rounding, so 12.5 adds 12 and
                    // 13.5 adds 14. The other amounts are added unrounded.
                    iInAdjAmt = iInAdjAmt + ((dtTempTotal.Rows[iRowCount]["InAdjAmount"] == System.DBNull.Value) ? 0 : System.Math.Round(Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["InAdjAmount"]), 0));
                    iRedempAmt = iRedempAmt + ((dtTempTotal.Rows[iRowCount]["RedempAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["RedempAmount"]));
                    iSWPAmt = iSWPAmt + ((dtTempTotal.Rows[iRowCount]["SWPAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SWPAmount"]));
                    iOutAdjAmt = iOutAdjAmt + ((dtTempTotal.Rows[iRowCount]["OutAdjAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["OutAdjAmount"]));
                    iSwitchIn = iSwitchIn + ((dtTempTotal.Rows[iRowCount]["SInAmount"] == System.DBNull.Value) ? 0 : System.Math.Round(Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SInAmount"]), 0));
                    iSwitchOut = iSwitchOut + ((dtTempTotal.Rows[iRowCount]["SOutAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SOutAmount"]));
                    iDivReInvst = iDivReInvst + ((dtTempTotal.Rows[iRowCount]["DiviReinAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["DiviReinAmount"]));
                    iDivPayOut = iDivPayOut + ((dtTempTotal.Rows[iRowCount]["DiviPayAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["DiviPayAmount"]));
                    iNetCurrInv = iNetCurrInv + ((dtTempTotal.Rows[iRowCount]["NetCurrInv"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["NetCurrInv"]));
                    iMarVal = iMarVal + ((dtTempTotal.Rows[iRowCount]["MarVal"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["MarVal"]));

                    // Grand totals repeat the same additions, including the rounding, but are
                    // never reset, so they cover every data row.
                    iInvestGrTot = iInvestGrTot + ((dtTempTotal.Rows[iRowCount]["IAAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["IAAmount"]));
                    iSIPGrTot = iSIPGrTot + ((dtTempTotal.Rows[iRowCount]["SIPAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SIPAmount"]));
                    iInAdjGrTot = iInAdjGrTot + ((dtTempTotal.Rows[iRowCount]["InAdjAmount"] == System.DBNull.Value) ? 0 : System.Math.Round(Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["InAdjAmount"]), 0));
                    iRedempGrTot = iRedempGrTot + ((dtTempTotal.Rows[iRowCount]["RedempAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["RedempAmount"]));
                    iSWPGrTot = iSWPGrTot + ((dtTempTotal.Rows[iRowCount]["SWPAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SWPAmount"]));
                    iOutAdjGrTot = iOutAdjGrTot + ((dtTempTotal.Rows[iRowCount]["OutAdjAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["OutAdjAmount"]));
                    iSwitchInGrTot = iSwitchInGrTot + ((dtTempTotal.Rows[iRowCount]["SInAmount"] == System.DBNull.Value) ? 0 : System.Math.Round(Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SInAmount"]), 0));
                    iSwitchOutGrTot = iSwitchOutGrTot + ((dtTempTotal.Rows[iRowCount]["SOutAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["SOutAmount"]));
                    iDivReInvstGrTot = iDivReInvstGrTot + ((dtTempTotal.Rows[iRowCount]["DiviReinAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["DiviReinAmount"]));
                    iDivPayOutGrTot = iDivPayOutGrTot + ((dtTempTotal.Rows[iRowCount]["DiviPayAmount"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["DiviPayAmount"]));
                    iNetCurrInvGrTot = iNetCurrInvGrTot + ((dtTempTotal.Rows[iRowCount]["NetCurrInv"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["NetCurrInv"]));
                    iMarValGrTot = iMarValGrTot + ((dtTempTotal.Rows[iRowCount]["MarVal"] == System.DBNull.Value) ? 0 : Convert.ToDecimal(dtTempTotal.Rows[iRowCount]["MarVal"]));

                    //For last row in the data table insert total row and second total row if member or group wise
                    if (iRowCount == dtTempTotal.Rows.Count - 1)
                    {
                        // The subtotal is inserted after the current data row.
                        iRowCount = iRowCount + 1;
                        // A member subtotal is written only when the member has more than one data
                        // row.
                        if (iMemberRowcount > 1)
                        {
                            rowTotal = dtTempTotal.NewRow();
                            rowTotal["GrouID"] = 0;
                            rowTotal["Sequence"] = iRowCount;
                            rowTotal["MembInde"] = 0;
                            rowTotal["IAAmount"] = iInvestAmt;
                            rowTotal["SIPAmount"] = iSIPAmt;
                            rowTotal["InAdjAmount"] = iInAdjAmt;
                            rowTotal["RedempAmount"] = iRedempAmt;
                            rowTotal["SWPAmount"] = iSWPAmt;
                            rowTotal["OutAdjAmount"] = iOutAdjAmt;
                            rowTotal["SInAmount"] = iSwitchIn;
                            rowTotal["SOutAmount"] = iSwitchOut;
                            rowTotal["DiviReinAmount"] = iDivReInvst;
                            rowTotal["DiviPayAmount"] = iDivPayOut;
                            rowTotal["NetCurrInv"] = iNetCurrInv;
                            rowTotal["MarVal"] = iMarVal;
                            dtTempTotal.Rows.InsertAt(rowTotal, iRowCount);

                            iInvestAmt = new decimal();
                            iSIPAmt = new decimal();
                            iInAdjAmt = new decimal();
                            iRedempAmt = new decimal();
                            iSWPAmt = new decimal();
                            iOutAdjAmt = new decimal();
                            iSwitchIn = new decimal();
                            iSwitchOut = new decimal();
                            iDivReInvst = new decimal();
                            iDivPayOut = new decimal();
                            iNetCurrInv = new decimal();
                            iMarVal = new decimal();
                            // Steps past the subtotal so that the grand total is inserted after
                            // it.
                            iRowCount = iRowCount + 1;
                        }
                        // Requires at least three source rows; see iTotalRows above.
                        if (iTotalRows > 1)
                        {
                            rowTotal = dtTempTotal.NewRow();
                            rowTotal["GrouID"] = 0;
                            rowTotal["Sequence"] = iRowCount;
                            rowTotal["MembInde"] = 0;
                            rowTotal["IAAmount"] = iInvestGrTot;
                            rowTotal["SIPAmount"] = iSIPGrTot;
                            rowTotal["InAdjAmount"] = iInAdjGrTot;
                            rowTotal["RedempAmount"] = iRedempGrTot;
                            rowTotal["SWPAmount"] = iSWPGrTot;
                            rowTotal["OutAdjAmount"] = iOutAdjGrTot;
                            rowTotal["SInAmount"] = iSwitchInGrTot;
                            rowTotal["SOutAmount"] = iSwitchOutGrTot;
                            rowTotal["DiviReinAmount"] = iDivReInvstGrTot;
                            rowTotal["DiviPayAmount"] = iDivPayOutGrTot;
                            rowTotal["NetCurrInv"] = iNetCurrInvGrTot;
                            rowTotal["MarVal"] = iMarValGrTot;
                            dtTempTotal.Rows.InsertAt(rowTotal, iRowCount);
                        }

                        // With at least one row, the loop always ends here, since the last data
                        // row is always revisited in this branch; the return after the loop is
                        // reached only for an empty table.
                        return dtTempTotal;
                    }
                }
                else
                {
                    // If last record not a total add total else add folio header Row
                    if (iRowCount != 0)
                    {
                        // The block that just ended gets its subtotal first, inserted at the
                        // current position so it sits before the new header. iMemberRowcount still
                        // holds the count from that ended block.
                        if (iMemberRowcount > 1)
                        {
                            rowTotal = dtTempTotal.NewRow();
                            rowTotal["GrouID"] = 0;
                            rowTotal["Sequence"] = iRowCount;
                            rowTotal["MembInde"] = 0;
                            rowTotal["IAAmount"] = iInvestAmt;
                            rowTotal["SIPAmount"] = iSIPAmt;
                            rowTotal["InAdjAmount"] = iInAdjAmt;
                            rowTotal["RedempAmount"] = iRedempAmt;
                            rowTotal["SWPAmount"] = iSWPAmt;
                            rowTotal["OutAdjAmount"] = iOutAdjAmt;
                            rowTotal["SInAmount"] = iSwitchIn;
                            rowTotal["SOutAmount"] = iSwitchOut;
                            rowTotal["DiviReinAmount"] = iDivReInvst;
                            rowTotal["DiviPayAmount"] = iDivPayOut;
                            rowTotal["NetCurrInv"] = iNetCurrInv;
                            rowTotal["MarVal"] = iMarVal;
                            dtTempTotal.Rows.InsertAt(rowTotal, iRowCount);
                            iRowCount = iRowCount + 1;
                        }
                    }
                    // The header takes the member ID and puts the Investor value in FundShorName,
                    // with all amounts left null. It is inserted in front of the current data row,
                    // which moves down one place.
                    rowTotal = dtTempTotal.NewRow();
                    rowTotal["GrouID"] = 0;
                    rowTotal["Sequence"] = iRowCount;
                    rowTotal["MembInde"] = Convert.ToInt32(dtTempTotal.Rows[iRowCount]["MembInde"]);
                    rowTotal["FundShorName"] = Convert.ToString(dtTempTotal.Rows[iRowCount]["Investor"]);
                    dtTempTotal.Rows.InsertAt(rowTotal, iRowCount);

                    // Member sums restart for the new block; the grand totals carry on.
                    iInvestAmt = new decimal();
                    iSIPAmt = new decimal();
                    iInAdjAmt = new decimal();
                    iRedempAmt = new decimal();
                    iSWPAmt = new decimal();
                    iOutAdjAmt = new decimal();
                    iSwitchIn = new decimal();
                    iSwitchOut = new decimal();
                    iDivReInvst = new decimal();
                    iDivPayOut = new decimal();
                    iNetCurrInv = new decimal();
                    iMarVal = new decimal();
                }

                // After a header insert, this step lands back on the same data row, so that row is
                // summed on the next pass.
                iRowCount = iRowCount + 1;
                iPrevMemberID = iMemberID;
                iPrevGroupID = iGroupID;
            }
            return dtTempTotal;
        }
        #endregion
	}
	#endregion
}
