/*
 * Builds a group-wise portfolio valuation for one group, either as a Crystal report object or as a
 * flattened DataTable with header, subtotal and grand-total rows. Both entry points, GetReport and
 * GetReportDatatable, first store the database name and group ID in fields and then call
 * GetReportData. GetReportData reads those fields to build the process parameters and fetches data
 * through the PortfolioValWeb bridge. GetReport passes the result to GetReportObject, which wraps
 * it in a report bound to the file from GetReportSource. GetReportDatatable instead sorts the
 * first returned table by member and inserts summary rows into it; because the fields are
 * overwritten on each call, concurrent calls on one instance would share them.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web.UI.WebControls;


using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;

using Bralerio.Shared.VMGold.MF;

using Bralerio.AppServices.BridgeFactory.VMGold.MF;

namespace Bralerio.Web.UI.MF
{
	internal class PortfolioSummary 
    {

        #region private Members

        /// <summary>
        /// Holds the report built by the last GetReportObject call that found data; each such call
        /// replaces it.
        /// </summary>
        IReport report;
		Bralerio.Shared.Report.Crystal.VMGold.ReportEngine reportEngine;

        /// <summary>
        /// Set by GetReport or GetReportDatatable and read by GetReportData, so they must be
        /// assigned before that call.
        /// </summary>
        string appDBName;
        string groupID;
        #endregion

        #region Constructors
        internal PortfolioSummary() {}
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the fixed key text DBName, not the name of any database.
        /// </summary>
        public static string DBName{ get { return "DBName";} }
		#endregion

		#region Internal Methods
        /// <summary>
        /// Stores the inputs in fields, fetches the data and returns a configured report, or null
        /// when the fetch yields no data members.
        /// </summary>
        internal IReport GetReport(string appDBName, string groupID, bool calculateXIRR)
        {
            try
            {
                this.appDBName = appDBName;
                this.groupID = groupID;
                DataMembers dataMembers = GetReportData(calculateXIRR);
                return GetReportObject(dataMembers);
            }
            catch (System.SystemException e) { throw e; }
        }
		#endregion

		#region Private Methods
		/// <summary>
		/// Builds the parameter list for the PortfolioValWeb bridge and returns its DataMembers.
		/// The only customer filter is a one-row table whose LookUpID column holds the group ID;
		/// branch, sales-channel and distributor filters are passed as null.
		/// </summary>
		private DataMembers GetReportData(bool calculateXIRR)
		{
			Bralerio.Shared.Report.IReportProcess processObject = null;
			CreateDataConfig dataConfig = null;
			MFREClientBridgeFactory mfReClientFac = null;
            CommonFunctions commmonFunctions = null;

			try
			{
                DataTable tempCust = new DataTable();
                Bralerio.Shared.Report.ProcessParameters parameters = new ProcessParameters();
                dataConfig = new CreateDataConfig();
                // The factory is given the data config object, which the finally block disposes
                // only after ProcessData has returned.
                mfReClientFac = new MFREClientBridgeFactory(dataConfig.GetDataConfigObject());
                
				processObject = mfReClientFac.GetMFREClientBridge(Bralerio.Shared.VMGold.MF.REClient.PortfolioValWeb);
                commmonFunctions = new CommonFunctions();
                tempCust.Columns.Add("LookUpID", typeof(string));
                tempCust.Rows.Add(this.groupID);

                parameters.Add(new ProcessParameter("TempCustomers", tempCust.DefaultView));
                parameters.Add(new ProcessParameter("TempBranches", null));
                parameters.Add(new ProcessParameter("TempSaleChannels", null));
                parameters.Add(new ProcessParameter("TempDistributor", null));
                // callByMail and ChangFromPrev are passed as the constant 1, while CalculateXIRR
                // forwards the caller's flag.
                parameters.Add(new ProcessParameter("callByMail", 1));
                parameters.Add(new ProcessParameter("AppDBName", this.appDBName));
                parameters.Add(new ProcessParameter("ChangFromPrev", 1));
                parameters.Add(new ProcessParameter("CalculateXIRR", calculateXIRR));
                parameters.Add(new ProcessParameter("ShowPartialFolioNo", commmonFunctions.ShowPartialFolioNo()));

				return processObject.ProcessData(parameters);
			}
			catch(System.SystemException sysException){ throw sysException;	}
			finally
			{
				// Runs on success and on failure, so the data config object is disposed even when
				// ProcessData throws.
				if(dataConfig != null)
				{
					dataConfig.DisposeDataConfigObject();
					dataConfig = null;
				}
				processObject = null;
				mfReClientFac = null;
                commmonFunctions=null;
			}
		}
        
        /// <summary>
        /// Returns null when no data members came back. Otherwise it builds a portrait report
        /// titled Portfolio Valuation Report with a Group Wise subtitle and binds the data members
        /// as its source.
        /// </summary>
        public IReport GetReportObject(Bralerio.Shared.Report.DataMembers dataMembers)
		{
            string ReportSubTitle = "";
			if(dataMembers.Count > 0)
			{
				report = new Bralerio.Shared.Report.Crystal.VMGold.Report();
                report.ReportTitle = "Portfolio Valuation Report";
                ReportSubTitle = "";
				report.ReportTitle				= "Portfolio Valuation Report";
                ReportSubTitle = String.Empty;
                report.ReportSubTitle = "Group Wise";
                report.ReportName = "Portfolio Valuation";
                report.PageFormat = Bralerio.Shared.Report.ReportPageFormat.Portrait;

				report.ReportSource				= GetReportSource();

                ReportSettings ss = new ReportSettings();
				report.ReportFieldDefinitions	= new FieldDefinitions();

                // Formula fields in MainReport are set by name. Address, email, mobile and
                // landline display are switched off, and so is the customer-group page break.
                FieldDefinition showReportSubTitle = new FieldDefinition(ReportObjectType.Field, "MainReport", ReportFieldType.Formula,
                                 "?ShowReportSubTitle", ReportSubTitle);
                report.ReportFieldDefinitions.Add(showReportSubTitle);

                FieldDefinition showAddress = new FieldDefinition(ReportObjectType.Field, "MainReport", ReportFieldType.Formula,
                                 "?ShowAddress", false);
                report.ReportFieldDefinitions.Add(showAddress);

                FieldDefinition showEmail = new FieldDefinition(ReportObjectType.Field, "MainReport", ReportFieldType.Formula,
                               "?ShowEmail", false);
                report.ReportFieldDefinitions.Add(showEmail);

                FieldDefinition showMobile = new FieldDefinition(ReportObjectType.Field, "MainReport", ReportFieldType.Formula,
                               "?ShowMobile", false);
                report.ReportFieldDefinitions.Add(showMobile);

                FieldDefinition showLandLine = new FieldDefinition(ReportObjectType.Field, "MainReport", ReportFieldType.Formula,
                               "?ShowLandLine", false);
                report.ReportFieldDefinitions.Add(showLandLine);

                FieldDefinition pageBreakCustGroup = new FieldDefinition(ReportObjectType.Field, "MainReport", ReportFieldType.Formula,
                               "?PageBreakCustGroup", false);
                report.ReportFieldDefinitions.Add(pageBreakCustGroup);

                report.DataSource = dataMembers;
				return report;
            }
            else

                return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The ReportFilePath setting is joined to the file name by plain concatenation, so it must
        /// end with a path separator.
        /// </summary>
        private IReportSource GetReportSource()
		{
			IReportSource reportSource				= new ReportSource();			
			reportSource.SourceType					= ReportSourceType.File;
			reportSource.ReportName					= ConfigurationSettings.AppSettings["ReportFilePath"] + "PortfolioSummary.rpt";			
			return reportSource;
        }

        #endregion
        /// <summary>
        /// Returns the first fetched table, sorted by MembInde. A header row goes before each
        /// member, a subtotal follows each member with two or more data rows, and a grand total
        /// closes the table when the source had at least three rows. Returns null when no data
        /// members came back. For member 1 with rows A and B and member 2 with row C, the result is
        /// H1, A, B, S1, H2, C, G.
        /// </summary>
        public DataTable GetReportDatatable(string appDBName, string groupID, bool calculateXIRR)
        {
            this.appDBName = appDBName;
            this.groupID = groupID;
            DataTable dtnew = null;
            DataTable dt = null;
            int currMemberIndex = 0;
            int prevMemberIndex = 0; int prevCustID = 0; int currCustId = 0;
            int currRowLoc = 0; int totcount; int count = 0;
            decimal Customertotalinvested = 0, CustomertotalRealized = 0, CustomerSumDividend = 0;
            decimal CustomertotalPMV = 0, Customerabsret = 0, Customerxirr = 0,Amountpayble = 0;
            decimal Grandtotalinvested = 0, GrandtotalRealized = 0, GrandSumDividend = 0;
            decimal GrandtotalPMV = 0, Grandabsret = 0, Grandxirr = 0,GrandAmountpayble = 0;
            DataRow dr = null;
            totcount = 0;
            DataMembers dataMembers = GetReportData(calculateXIRR);
            if (dataMembers != null && dataMembers.Count > 0)
            {
                dt = dataMembers.Item(0).DataSource.Tables[0];
            }
            else
            {
                return null;
            }
            // Clone copies these two new columns into dtnew, and the loop fills them for each data
            // row.
            dt.Columns.Add("Sequence", typeof(int));
            dt.Columns.Add("Days", typeof(int));
            // totcount is the source row count less one, so the later test totcount > 1 needs at
            // least three source rows.
            totcount = dt.Rows.Count-1;
           // Group Sorting
            dtnew = dt.Clone();
            // Copies the rows in ascending MembInde order so that each member's rows sit together.
            DataRow[] Foundrows = dt.Select("", "MembInde");
            for (int k = 0; k < Foundrows.Length; k++)
            {
                dtnew.ImportRow(Foundrows[k]);
            }
            // dtnew grows as marker rows are inserted at currRowLoc. That position is always past
            // every processed row, so earlier rows keep their indexes and each Sequence value
            // equals the row's final position.
            while (currRowLoc <= dtnew.Rows.Count - 1)
            {
                // prevMemberIndex and prevCustID start at 0, so the first row enters the header
                // branch unless both of its keys are 0.
                currMemberIndex = Convert.ToInt16(dtnew.Rows[currRowLoc]["MembInde"]);
                currCustId = Convert.ToInt32(dtnew.Rows[currRowLoc]["GrouID"]);
                // A row whose member or group differs from the previous row is visited twice.
                // First the else branch inserts a header before it and moves currRowLoc past the
                // header. The next pass re-reads the same row, which now matches, and processes it
                // as detail.
                if (currMemberIndex == prevMemberIndex && currCustId == prevCustID)
                {
                    // For a member index other than 0 this equals the member's data-row count,
                    // because the header shares the index and subtotal rows carry 0.
                    count = dtnew.Select("MembInde=" + currMemberIndex).Length-1;
                    dtnew.Rows[currRowLoc]["Sequence"] = currRowLoc;
                    // A negative XIRR is blanked and a missing NAV becomes 0.
                    if (dtnew.Rows[currRowLoc]["XIRR"] != DBNull.Value && Convert.ToDecimal(dtnew.Rows[currRowLoc]["XIRR"]) < 0)
                        dtnew.Rows[currRowLoc]["XIRR"] = DBNull.Value;
                    dtnew.Rows[currRowLoc]["NAV"] = dtnew.Rows[currRowLoc]["NAV"] == DBNull.Value ? 0 : dtnew.Rows[currRowLoc]["NAV"];
                    DateTime dtcurdate = DateTime.Now.Date;
                    // Days is the holding's age in whole days, from the InvestedSince date to
                    // today's date.
                    TimeSpan ts = dtcurdate.Subtract(Convert.ToDateTime(dtnew.Rows[currRowLoc]["InvestedSince"]).Date);
                    dtnew.Rows[currRowLoc]["Days"] = ts.Days;

                    // Null amounts count as 0, and Dividend is rounded to whole units before it is
                    // added.
                    Customertotalinvested = Customertotalinvested + (dtnew.Rows[currRowLoc]["TotalInvested"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["TotalInvested"]));
                    CustomertotalRealized = CustomertotalRealized + (dtnew.Rows[currRowLoc]["AmountRealized"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["AmountRealized"]));
                    CustomerSumDividend = CustomerSumDividend + (dtnew.Rows[currRowLoc]["Dividend"] == DBNull.Value ? 0 : Math.Round(Convert.ToDecimal(dtnew.Rows[currRowLoc]["Dividend"]), 0));
                    CustomertotalPMV = CustomertotalPMV + (dtnew.Rows[currRowLoc]["PresentMarketValue"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["PresentMarketValue"]));
                    // MembXirr is assigned rather than summed, so the subtotal carries the last
                    // row's value.
                    Customerxirr = (dtnew.Rows[currRowLoc]["MembXirr"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["MembXirr"]));
                    Amountpayble = Amountpayble + ((dtnew.Rows[currRowLoc]["AmountPayable"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["AmountPayable"])));

                    Grandtotalinvested = Grandtotalinvested + (dtnew.Rows[currRowLoc]["TotalInvested"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["TotalInvested"]));
                    GrandtotalRealized = GrandtotalRealized + (dtnew.Rows[currRowLoc]["AmountRealized"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["AmountRealized"]));
                    GrandSumDividend = GrandSumDividend + (dtnew.Rows[currRowLoc]["Dividend"] == DBNull.Value ? 0 : Math.Round(Convert.ToDecimal(dtnew.Rows[currRowLoc]["Dividend"]), 0));
                    GrandtotalPMV = GrandtotalPMV + (dtnew.Rows[currRowLoc]["PresentMarketValue"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["PresentMarketValue"]));
                    // GroupXirr and Adjustdue are also assigned rather than summed, so the grand
                    // total takes them from the last data row.
                    Grandxirr = (dtnew.Rows[currRowLoc]["GroupXirr"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["GroupXirr"]));
                    GrandAmountpayble = (dtnew.Rows[currRowLoc]["Adjustdue"] == DBNull.Value ? 0 : Convert.ToDecimal(dtnew.Rows[currRowLoc]["Adjustdue"]));


                    // On the last row the pending member subtotal and the grand total are emitted
                    // after it, and the method returns from here.
                    if (currRowLoc == dtnew.Rows.Count - 1)
                    {
                        // After this increment currRowLoc equals Rows.Count, so each InsertAt
                        // below appends at the end of the table.
                        currRowLoc++;
                        if (count > 1)
                        {
                            dr = dtnew.NewRow();
                            dr["GrouID"] = 0;
                            dr["Sequence"] = currRowLoc;
                            dr["MembInde"] = 0;
                            dr["AmountPayable"] = Decimal.Round(Amountpayble,0);
                            dr["TotalInvested"] = Decimal.Round(Customertotalinvested,0);
                            dr["AmountRealized"] = Decimal.Round(CustomertotalRealized,0);
                            dr["Dividend"] = Decimal.Round(CustomerSumDividend,0);
                            dr["PresentMarketValue"] = Decimal.Round(CustomertotalPMV,0);

                            // Absolute return is 100 when nothing was invested. It is 0 when
                            // realized plus dividend plus market value minus payable is zero;
                            // otherwise it is (value / invested - 1) × 100. For invested 1000,
                            // realized 200, dividend 50, market value 900 and payable 0, it is
                            // (1150 / 1000 - 1) × 100 = 15.
                            if (Customertotalinvested == 0)
                                Customerabsret = 100;
                            else if ((CustomertotalRealized + CustomerSumDividend + CustomertotalPMV-Amountpayble) == 0)
                                Customerabsret = 0;
                            else
                                Customerabsret = ((Convert.ToDecimal((CustomertotalRealized + CustomerSumDividend + CustomertotalPMV - Amountpayble) / Customertotalinvested)) - 1) * 100;

                            dr["AbsRet"] = Customerabsret;
                            // A negative member XIRR is left null on the subtotal, as on detail
                            // rows.
                            if (Customerxirr < 0)
                                dr["XIRR"] = DBNull.Value;
                            else
                                dr["XIRR"] = Customerxirr;
                            dtnew.Rows.InsertAt(dr, currRowLoc);
                            Customertotalinvested = 0;
                            CustomertotalRealized = 0;
                            CustomerSumDividend = 0;
                            CustomertotalPMV = 0;
                            Customerabsret = 0;
                            Customerxirr = 0;
                            Amountpayble = 0;
                            currRowLoc++;
                        }

                        // The grand-total row is marked with GrouID 0 and MembInde 0, like a
                        // subtotal. Every amount except PresentMarketValue is rounded to whole
                        // units.
                        if (totcount > 1)
                        {
                            dr = dtnew.NewRow();
                            dr["GrouID"] = 0;
                            dr["Sequence"] = currRowLoc;
                            dr["MembInde"] = 0;
                            dr["AmountPayable"] = Decimal.Round(GrandAmountpayble, 0);
                            dr["TotalInvested"] = Decimal.Round(Grandtotalinvested,0);
                            dr["AmountRealized"] = Decimal.Round(GrandtotalRealized,0);
                            dr["Dividend"] = Decimal.Round(GrandSumDividend,0);
                            dr["PresentMarketValue"] = GrandtotalPMV;

                            // Applies the same absolute-return rule as the subtotal to the grand
                            // sums.
                            if (Grandtotalinvested == 0)
                                Grandabsret = 100;
                            else if ((GrandtotalRealized + GrandSumDividend + GrandtotalPMV-GrandAmountpayble) == 0)
                                Grandabsret = 0;
                            else
                                Grandabsret = ((Convert.ToDecimal((GrandtotalRealized + GrandSumDividend + GrandtotalPMV - GrandAmountpayble) / Grandtotalinvested)) - 1) * 100;


                            dr["AbsRet"] = Grandabsret;
                            if (Grandxirr < 0)
                                dr["XIRR"] = DBNull.Value;
                            else
                                dr["XIRR"] = Grandxirr;
                            dtnew.Rows.InsertAt(dr, currRowLoc);
                        }
                        return dtnew;
                    }
                }
                else
                {
                    // Closes the previous member with a subtotal before the new header, except at
                    // the first row or when that member had a single data row.
                    if (currRowLoc != 0 && count > 1)
                    {
                        dr = dtnew.NewRow();
                        dr["GrouID"] = 0;
                        dr["Sequence"] = currRowLoc;
                        dr["MembInde"] = 0;
                        dr["AmountPayable"] = Decimal.Round(Amountpayble, 0);
                        dr["TotalInvested"] = Decimal.Round(Customertotalinvested,0);
                        dr["AmountRealized"] = Decimal.Round(CustomertotalRealized,0);
                        dr["Dividend"] = Decimal.Round(CustomerSumDividend,0);
                        dr["PresentMarketValue"] = Decimal.Round(CustomertotalPMV,0);

                        if (Customertotalinvested == 0)
                            Customerabsret = 100;
                        else if ((CustomertotalRealized + CustomerSumDividend + CustomertotalPMV-Amountpayble) == 0)
                            Customerabsret = 0;
                        else
                            Customerabsret = ((Convert.ToDecimal((CustomertotalRealized + CustomerSumDividend + CustomertotalPMV - Amountpayble) / Customertotalinvested)) - 1) * 100;

                        dr["AbsRet"] = Customerabsret;
                        if (Customerxirr < 0)
                            dr["XIRR"] = DBNull.Value;
                        else
                            dr["XIRR"] = Customerxirr;
                        // Inserting before the current row shifts it down one place, so currRowLoc
                        // is advanced to keep pointing at it.
                        dtnew.Rows.InsertAt(dr, currRowLoc);
                        currRowLoc++;
                    }
                    // The header row carries GrouID 0, the member's MembInde and the Investor name
                    // in FundShorName, with no amounts.
                    dr = dtnew.NewRow();
                    dr["GrouID"] = Decimal.Round(0,0);
                    dr["Sequence"] = currRowLoc;
                    dr["MembInde"] = Convert.ToInt16(dtnew.Rows[currRowLoc]["MembInde"]);
                    dr["FundShorName"] = Convert.ToString(dtnew.Rows[currRowLoc]["Investor"]);
                    
                    dtnew.Rows.InsertAt(dr, currRowLoc);
                    // Starts the new member's sums at zero; when no subtotal was emitted, the
                    // previous member's sums are discarded.
                    Customertotalinvested = 0;
                    CustomertotalRealized = 0;
                    CustomerSumDividend = 0;
                    CustomertotalPMV = 0;
                    Customerabsret = 0;
                    Customerxirr = 0;
                    Amountpayble = 0;

                }
                // Moves past the header just inserted, or to the next row after detail processing.
                currRowLoc++;
                prevMemberIndex = currMemberIndex;
                prevCustID = currCustId;
            }           
            // Reached when the table has no rows, and returns the empty sorted copy.
            return dtnew;
        }

	}
}
