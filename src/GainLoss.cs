/*
 * Builds a group-wise portfolio gain-loss report for one group, either as a report object bound to
 * a report file or as a single DataTable laid out for a grid. Both public entry points store the
 * database name and group ID in fields and then call GetReportData, so those fields must be set
 * before it runs. GetReportData fetches the data through the gain-loss bridge, with parameters
 * built from the fields. GetReport wraps that data in a portrait report with fixed titles and
 * field switches, and returns null when no data comes back. GetReportDatatable instead takes the
 * first table and inserts member header, member subtotal and group total rows into it in place
 * while walking it.
 */
using System;
using System.Data;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.VMGold.MF;
using System.Configuration;
using System.IO;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared;

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// ReportProcess
	/// </summary>
	internal class GainLoss
	{
		#region -  -

        /// <summary>
        /// Built anew on each GetReportObject call and returned to the caller only when data is
        /// present.
        /// </summary>
        private Bralerio.Shared.Report.Crystal.IReport report = null;
        private Bralerio.Shared.Report.Crystal.VMGold.ReportEngine reportEngine = null;
        private IReportProcess iReportProcess = null;

        /// <summary>
        /// Set by GetReport or GetReportDatatable and read by GetReportData as the AppDBName
        /// parameter.
        /// </summary>
        private string appDBName;
        /// <summary>
        /// Set by the same entry points and passed to the data process as the single LookUpID row
        /// of the TempCustomers view.
        /// </summary>
        private string groupID;

		#endregion	

        #region -  Constructors -
        internal GainLoss()
		{
		}
        #endregion

        #region -  GetReport -
        /// <summary>
        /// Stores both arguments in fields for GetReportData, then builds the report; the result is
        /// null when the data process yields no data members.
        /// </summary>
        internal IReport GetReport(string appDBName, string groupID, bool calculateXIRR)
        {
            try
            {
                this.appDBName = appDBName;
                this.groupID = groupID;

                return GetReportObject(calculateXIRR);
            }
            catch (System.SystemException ex)
            {
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// Returns the literal text "DBName", not a configured value.
        /// </summary>
        internal static string DBName
        {
            get { return "DBName"; }
        }


		#region -  GetReportSource()

		/// <summary>
		/// Gets the report source.
		/// </summary>
		/// <returns>Report Source</returns>
		private IReportSource GetReportSource()
		{
			IReportSource reportSource = null;
			try
			{
                reportSource = new ReportSource();
                reportSource.SourceType = ReportSourceType.File;
                // The file name is appended directly to the ReportFilePath setting, so the setting
                // needs a trailing path separator; if the setting is absent, concatenation treats
                // null as empty and the name is just "GainLoss.rpt".
                reportSource.ReportName = System.Configuration.ConfigurationSettings.AppSettings["ReportFilePath"] + "GainLoss.rpt";
			}
			catch(System.SystemException ex)
			{
				throw ex;
			}
			return reportSource;
		}
		#endregion

		/// <summary>
		/// Runs the gain-loss data process for the current appDBName and groupID fields and returns
		/// its data members unchanged.
		/// </summary>
		private DataMembers GetReportData(bool calculateXIRR)
		{
            CreateDataConfig mfdc = null;
            IReportProcess iReportProcess = null;
            MFREClientBridgeFactory factREClient = null;
            CommonFunctions commonFunctions = null;
			try
			{
                DataTable tempCust = new DataTable();
                ProcessParameters paras = new ProcessParameters();
                string tranUpdatedTo = "";

                // The data configuration created here is disposed in the finally block whether
                // ProcessData succeeds or throws.
                mfdc = new CreateDataConfig();
                factREClient = new MFREClientBridgeFactory(mfdc.GetDataConfigObject());
                iReportProcess = factREClient.GetMFREClientBridge(REClient.GainLoss);
                commonFunctions = new CommonFunctions();

                // A one-row table whose LookUpID column carries the group ID, so the process
                // covers only that group.
                tempCust.Columns.Add("LookUpID", typeof(string));
                tempCust.Rows.Add(new object[] { groupID });
                
                // Transactions are taken up to the current date, formatted by DateLibrary.
                tranUpdatedTo = DateLibrary.ConvertDateToInternational(DateTime.Now);
                paras.Add(new ProcessParameter("callByMail", 1));
                paras.Add(new ProcessParameter("TempBranches", null));
                paras.Add(new ProcessParameter("TempDistributor", null));
                paras.Add(new ProcessParameter("TempSaleChannels", null));
                paras.Add(new ProcessParameter("TempCustomers", tempCust.DefaultView));
                paras.Add(new ProcessParameter("tranPeriodCheck", true));
                paras.Add(new ProcessParameter("TranDateUpTo", tranUpdatedTo));
                paras.Add(new ProcessParameter("AppDBName", appDBName));
                paras.Add(new ProcessParameter("CalculateXIRR", calculateXIRR));
                paras.Add(new ProcessParameter("ShowPartialFolioNo", commonFunctions.ShowPartialFolioNo()));

                return iReportProcess.ProcessData(paras);
			}
			catch(System.SystemException ex)
			{
				throw ex;
			}
            finally
            {
                // Guarded because mfdc stays null if its constructor threw.
                if (mfdc != null)
                {
                    mfdc.DisposeDataConfigObject();
                    mfdc = null;
                }

                iReportProcess = null;
                factREClient = null;
            }        
		}

		#region -  GetReportObject()

		/// <summary>
		/// Gets the report object.
		/// </summary>
		/// <returns>Report Object</returns>
        private IReport GetReportObject(bool calculateXIRR)
		{
			try
			{
                this.report = new Bralerio.Shared.Report.Crystal.VMGold.Report();
                this.report.ReportTitle = "Gain Loss Report";
                this.report.ReportSubTitle = "Group Wise";
                this.report.ReportName = "Portfolio Gain-Loss Report";
                this.report.PageFormat = Bralerio.Shared.Report.ReportPageFormat.Portrait;
                this.report.ReportSource = this.GetReportSource();

                ReportSettings rptsettings = new ReportSettings();
                this.report.LetterHead = null;


                // Each of the six field definitions targets the main report as an SQL expression;
                // ShowReportSubTitle gets an empty string, while the address, contact and
                // page-break switches get false.
                this.report.ReportFieldDefinitions = new FieldDefinitions();

                FieldDefinition showReportSubTitle = new FieldDefinition(ReportObjectType.Main, "MainReport", ReportFieldType.SQLExpression, "?ShowReportSubTitle", "");
                this.report.ReportFieldDefinitions.Add(showReportSubTitle);

                FieldDefinition showAddress = new FieldDefinition(ReportObjectType.Main, "MainReport", ReportFieldType.SQLExpression, "?ShowAddress", false);
                this.report.ReportFieldDefinitions.Add(showAddress);

                FieldDefinition showEmail = new FieldDefinition(ReportObjectType.Main, "MainReport", ReportFieldType.SQLExpression, "?ShowEmail", false);
                this.report.ReportFieldDefinitions.Add(showEmail);

                FieldDefinition showMobile = new FieldDefinition(ReportObjectType.Main, "MainReport", ReportFieldType.SQLExpression, "?ShowMobile", false);
                this.report.ReportFieldDefinitions.Add(showMobile);

                FieldDefinition showLandLine = new FieldDefinition(ReportObjectType.Main, "MainReport", ReportFieldType.SQLExpression, "?ShowLandLine", false);
                this.report.ReportFieldDefinitions.Add(showLandLine);

                FieldDefinition pageBreakCustGroup = new FieldDefinition(ReportObjectType.Main, "MainReport", ReportFieldType.SQLExpression, "?PageBreakCustGroup", false);
                this.report.ReportFieldDefinitions.Add(pageBreakCustGroup);

                #region -  Get Report Data
                // Data is fetched after the report is configured; an empty member list makes the
                // method return null rather than a report without data.
                DataMembers reportData = GetReportData(calculateXIRR);
                if (reportData.Count > 0)
                {
                    this.report.DataSource = reportData;
                    return this.report;
                }
                return null;
				#endregion
			}
			catch(System.SystemException ex)
			{
				throw ex;
			}
        }
		#endregion

        /// <summary>
        /// Returns the first table of the first data member, rearranged for a grid, or null when
        /// the process returns nothing.
        /// </summary>
        public DataTable GetReportDatatable(string appDBName, string groupID, bool calculateXIRR)
        {
            this.appDBName = appDBName;
            this.groupID = groupID;

            DataTable grdtbl = null;
            DataMembers reportData = GetReportData(calculateXIRR);
            if (reportData != null && reportData.Count > 0)
            {
                // Later data members and tables are ignored.
                grdtbl = reportData[0].DataSource.Tables[0];
            }
            else
            {
                return null;
            }
            

            // Sequence holds the row position at the time it is written, and Days holds whole days
            // since InvestedSince; inserted rows get only Sequence and the totals.
            grdtbl.Columns.Add("Sequence", typeof(int));
            grdtbl.Columns.Add("Days", typeof(int));

            int currMemb = 0;
            int prevMemb = 0;
            int i = 0;
            DataRow dr = null;
            int GroupCnt = 0;
            int MembCnt = 0;

            // Per-member running totals, reset when a new member starts and after a member
            // subtotal is written.
            decimal tmpAmountInvested = 0;
            decimal tmpMarketValue = 0;
            decimal tmpNettGainLoss = 0;
            decimal tmpRealized = 0;
            decimal tmpDividend = 0;

            // Group totals accumulate over every data row and are never reset.
            decimal tmpGrpAmountInvested = 0;
            decimal tmpGrpMarketValue = 0;
            decimal tmpGrpNettGainLoss = 0;
            decimal tmpGrpRealized = 0;
            decimal tmpGrpDividend = 0;

            // XIRR values are not summed: each holds the value from the latest data row read, so a
            // subtotal shows that row's member or group XIRR.
            decimal membXirr = 0;
            decimal grpXirr = 0;

            // Taken from the original row count before any inserts. For example, three data rows
            // give 2, enough for a group total.
            GroupCnt = grdtbl.Rows.Count - 1;
            // Rows.Count is reread on each pass, so inserted rows extend the loop. Trace for rows
            // A and B (member 1) and C (member 2): header H1 goes before A; A and B are summed; at
            // C, subtotal S1 and header H2 are inserted; C is summed; the group total goes last.
            // The result is H1 A B S1 H2 C T.
            while (i <= grdtbl.Rows.Count - 1)
            {
                currMemb = System.Convert.ToInt16(grdtbl.Rows[i]["MembInde"]);
                // prevMemb starts at 0. If the first row's member index is also 0, that member gets
                // no header row.
                if (currMemb == prevMemb)
                {
                    // Counts rows with this MembInde, including the header already inserted with
                    // the same index, minus one, giving the member's data-row count. For example,
                    // H1, A and B give 3 - 1 = 2.
                    MembCnt = grdtbl.Select("MembInde=" + currMemb).Length - 1;

                    grdtbl.Rows[i]["Sequence"] = i;
                    // Negative XIRR values are blanked rather than shown.
                    if (grdtbl.Rows[i]["XIRR"] != DBNull.Value)
                    {
                        if (System.Convert.ToDecimal(grdtbl.Rows[i]["XIRR"]) < 0)
                            grdtbl.Rows[i]["XIRR"] = DBNull.Value;        
                    }
                    // A null gain or loss becomes 0 in the row itself, so the grid shows 0.
                    if (grdtbl.Rows[i]["NettGainLoss"] == DBNull.Value)
                        grdtbl.Rows[i]["NettGainLoss"] = 0;

                    TimeSpan t;

                    // Both dates are cut to midnight, so Days counts calendar days; a purchase
                    // late yesterday gives 1.
                    DateTime d = DateTime.Now;
                    d = d.Date;
                    t = d.Subtract(System.Convert.ToDateTime(grdtbl.Rows[i]["InvestedSince"]).Date);
                    grdtbl.Rows[i]["Days"] = t.Days;

                    // Null amounts count as zero in both the member and group totals.
                    tmpAmountInvested = tmpAmountInvested + (grdtbl.Rows[i]["AmountInvested"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["AmountInvested"]));
                    tmpMarketValue = tmpMarketValue + (grdtbl.Rows[i]["MarketValue"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["MarketValue"]));
                    tmpNettGainLoss = tmpNettGainLoss + (grdtbl.Rows[i]["NettGainLoss"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["NettGainLoss"]));
                    tmpRealized = tmpRealized + (grdtbl.Rows[i]["AmountRealized"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["AmountRealized"]));
                    tmpDividend = tmpDividend + (grdtbl.Rows[i]["Dividend"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["Dividend"]));

                    membXirr = (grdtbl.Rows[i]["MembXirr"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["MembXirr"]));

                    tmpGrpAmountInvested = tmpGrpAmountInvested + (grdtbl.Rows[i]["AmountInvested"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["AmountInvested"]));
                    tmpGrpRealized = tmpGrpRealized + (grdtbl.Rows[i]["AmountRealized"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["AmountRealized"]));
                    tmpGrpDividend = tmpGrpDividend + (grdtbl.Rows[i]["Dividend"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["Dividend"]));
                    tmpGrpMarketValue = tmpGrpMarketValue + (grdtbl.Rows[i]["MarketValue"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["MarketValue"]));
                    grpXirr = (grdtbl.Rows[i]["GroupXirr"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["GroupXirr"]));

                    tmpGrpNettGainLoss = tmpGrpNettGainLoss + (grdtbl.Rows[i]["NettGainLoss"] == DBNull.Value ? 0 : System.Convert.ToDecimal(grdtbl.Rows[i]["NettGainLoss"]));

                   

                    // Last data row: write the pending member subtotal and the group total after
                    // it, then return.
                    if (i == grdtbl.Rows.Count - 1)
                    {
                        // Moves i past the last data row, so the rows inserted below land at the
                        // end.
                        i = i + 1;
                        // A subtotal is written only when the member has at least two data rows.
                        if (MembCnt > 1)
                        {
                            dr = grdtbl.NewRow();
                            dr["GrouID"] = 0;
                            dr["Sequence"] = i;
                            dr["MembInde"] = 0;
                            dr["AmountInvested"] = tmpAmountInvested;
                            dr["MarketValue"] = tmpMarketValue;
                            dr["NettGainLoss"] = tmpNettGainLoss;
                            dr["AmountRealized"] = tmpRealized;
                            dr["Dividend"] = tmpDividend;
                            if (membXirr < 0)
                                dr["XIRR"] = DBNull.Value;
                            else
                                dr["XIRR"] = membXirr;

                            // i is then advanced past the inserted row.
                            grdtbl.Rows.InsertAt(dr, i);

                            i = i + 1;
                            MembCnt = 0;
                            // This increment lets a single-member table with two data rows still
                            // get a group total: GroupCnt goes from 1 to 2.
                            GroupCnt = GroupCnt + 1;

                            tmpAmountInvested = 0;
                            tmpMarketValue = 0;
                            tmpNettGainLoss = 0;
                            tmpRealized = 0;
                            tmpDividend = 0;
                        }
                        
                        // The group total is inserted at i, after the rows above.
                        if (GroupCnt > 1)
                        {
                            dr = grdtbl.NewRow();
                            dr["GrouID"] = 0;
                            dr["Sequence"] = i;
                            dr["MembInde"] = 0;
                            dr["AmountInvested"] = tmpGrpAmountInvested;
                            dr["MarketValue"] = tmpGrpMarketValue;
                            dr["NettGainLoss"] = tmpGrpNettGainLoss;
                            dr["AmountRealized"] = tmpGrpRealized;
                            dr["Dividend"] = tmpGrpDividend;
                            if (grpXirr < 0)
                                dr["XIRR"] = DBNull.Value;
                            else
                                dr["XIRR"] = grpXirr;
                            grdtbl.Rows.InsertAt(dr, i);
                            
                        }

                        return grdtbl;
                    }
                }
                else
                {
                    // At the first row there is no previous member to close.
                    if (i != 0)
                    {
                        if (MembCnt > 1)
                        {
                            dr = grdtbl.NewRow();
                            dr["GrouID"] = 0;
                            dr["Sequence"] = i ;
                            dr["MembInde"] = 0;
                            dr["AmountInvested"] = tmpAmountInvested;
                            dr["MarketValue"] = tmpMarketValue;
                            dr["NettGainLoss"] = tmpNettGainLoss;
                            dr["AmountRealized"] = tmpRealized;
                            dr["Dividend"] = tmpDividend;
                            if (membXirr < 0)
                                dr["XIRR"] = DBNull.Value;
                            else
                                dr["XIRR"] = membXirr;

                            // Inserted before the new member's first data row, which moves down to
                            // i + 1 before the header below is placed.
                            grdtbl.Rows.InsertAt(dr, i);
                            i = i + 1;
                        }
                    }

                    // The header carries the member index, plus the ShorName of the member's first
                    // data row in Fund. After insertion that data row sits at i + 1, and the
                    // increment below makes the next pass sum it as a member row.
                    dr = grdtbl.NewRow();
                    dr["GrouID"] = 0;
                    dr["Sequence"] = i;
                    // The lowercase column name still resolves, because DataRow name lookup
                    // ignores case when there is no exact match.
                    dr["MembInde"] = System.Convert.ToInt16(grdtbl.Rows[i]["membInde"]);
                    dr["Fund"] = System.Convert.ToString(grdtbl.Rows[i]["ShorName"]);

                    grdtbl.Rows.InsertAt(dr, i);
                    MembCnt = 0;

                    tmpAmountInvested = 0;
                    tmpMarketValue = 0;
                    tmpNettGainLoss = 0;
                    tmpRealized = 0;
                    tmpDividend = 0;
                }

                // Advances to the next row and remembers this row's member for the change check.
                i = i + 1;
                prevMemb = currMemb;
            }
            
            // Reached when the table has no rows; otherwise the last data row returns from inside
            // the loop.
            return grdtbl;
        }

	}
}
