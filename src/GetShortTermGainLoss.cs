/*
 * Builds the long/short term gain/loss report for one member group, both as a Crystal report
 * object and as the rows of an Infragistics web grid. GetReport or GetReportDataTable store the
 * query inputs in fields, and GetReportData reads them to call the ShortTermGainLoss bridge, whose
 * first table feeds both paths. For the grid, the rows are sorted and walked once, which inserts a
 * header row per member, a total row per member with two or more detail rows, and a grand total
 * when there are several members, numbering every row in a Sequence column. MergeRow then styles
 * those inserted rows by their zero GrouID and MembInde, and uses noOfMembers, counted during the
 * walk, to label the grand total. FormatGrid hides helper columns, orders the visible ones and
 * builds a two-row header over them.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.Shared;

using Bralerio.Shared.Web.VMGold.Utility.MF;
using Bralerio.Shared.Report;

using ReportData = Bralerio.Shared.Report.Crystal;

using REClient = Bralerio.Shared.VMGold.MF.REClient;
using MFREClientBFactory = Bralerio.AppServices.BridgeFactory.VMGold.MF.MFREClientBridgeFactory;
using IMFREClient = Bralerio.Shared.Report.IReportProcess;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.REClient;
using Bralerio.Shared.VMGold.MF.Common;
using CrystalDecisions.CrystalReports.Engine;

namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Page to dispaly short term gain/loss report
    /// </summary>
    internal class GetShortTermGainLoss : System.Web.UI.Page
    {
        #region Fields

        /// <summary>
        /// Holds the report object that GetReportObject builds; it is assigned before the data
        /// check, so after a call that returns null it still holds that report without a data
        /// source. ProcessReportData hands it to the engine.
        /// </summary>
        private ReportData.IReport report;
        /// <summary>
        /// Created anew on each ProcessReportData call and used there to turn the report object
        /// into a ReportDocument.
        /// </summary>
        private ReportData.VMGold.ReportEngine reportEngine;

        /// <summary>
        /// Counts the member header rows inserted by GetReportDatatable or GetReportDataTable, one
        /// per change of member. MergeRow reads it after binding, and the last row is labelled
        /// Grand Total only when it is above 1. The shown code only ever increases it.
        /// </summary>
        private int noOfMembers = 0;
        /// <summary>
        /// appDBName, groupID, startDate, endDate and periodRange are the inputs GetReportData
        /// sends to the bridge; GetReport and GetReportDataTable set them, and GetReportDatatable
        /// and GetReportObject use them as an earlier call left them. The period sent is
        /// periodRange, not the Period property. typeId names the column GetReportDataTable
        /// compares to find where a member ends.
        /// </summary>
        private string typeId = "", appDBName, startDate = "", endDate = "", periodRange = "", groupID, period;
        /// <summary>
        /// Used only by GetReportDataTable: reportTempTable is the table returned by the bridge and
        /// reportTable the sorted copy that receives header and total rows and is returned.
        /// </summary>
        private DataTable reportTable = null, reportTempTable = null;
        /// <summary>
        /// When true, a member is told apart by MembID, otherwise by GrouID; GetReportDataTable
        /// also sorts by GrouName instead of ShorName when it is set. It is read only while a table
        /// is built, so it must be set before that.
        /// </summary>
        private bool isGroup = false;
        private int invID = 0;
        private string dbInUse = "";

        /// <summary>
        /// The ordinal of each member matches the position of the same column in
        /// GetReportDataTableStructure, from MembID at 0 to GrouID at 26. MergeRow uses the ordinal
        /// of Fund, 7, to find the cell that carries a member's name.
        /// </summary>
        private enum ReportGridField : int
        {
            MembID, MembInde, ShorName, GrouCode, GrouName, FoliNumb, FundID, Fund, RedemDate, TranID, RedemAmount, RedemUnits, SaleRate,
            PurcDate, Amount, PurcUnit, PurcRate, LongTerm, ShorTerm, landLine, Mobile, ConsAddr, BusiEmai, FoliID, STT, Days, GrouID
        }
        #endregion

        #region Properties

        internal bool IsGroup
        {
            get { return isGroup; }
            set { isGroup = value; }
        }
        internal int CustomerID
        {
            get { return invID; }
            set { invID = value; }
        }
        internal string Period
        {
            get { return period; }
            set { period = value; }
        }
        public string DBName
        {
            get { return dbInUse; }
            set { dbInUse = value; }
        }
        #endregion

        #region Constructor
        internal GetShortTermGainLoss()
            : base()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method to get daata from DB and bind the same to grid
        /// </summary>
        /// <param name="isStructureOnly">Flag to indicate structure only</param>
        /// <param name="ugShortTermData">Grid to be filled</param>
        /// <param name="crystalparameter">Paramters to be passed to Crystal</param>
        /// <param name="reportparameter">Paramters to be passed to report call</param>
        internal void GetData(bool isStructureOnly, UltraWebGrid ugShortTermData, ProcessParameters crystalparameter, ProcessParameters reportparameter)
        {
            // This local hides the reportTable field, which this overload leaves untouched.
            DataTable reportTable = null;
            try
            {
                // An empty table with the report's columns gives the grid its columns and no rows,
                // for the case where there is nothing to show.
                reportTable = GetReportDataTableStructure();
                ugShortTermData.DataSource = reportTable;
                ugShortTermData.DataBind();
            }
            catch
            {
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Same result as the overload above: binds the empty structure, whatever the flag.
        /// </summary>
        internal void GetData(bool isStructureOnly, UltraWebGrid ugShortTermData)
        {
            DataTable reportTable = null;
            try
            {
                reportTable = GetReportDataTableStructure();
                ugShortTermData.DataSource = reportTable;
                ugShortTermData.DataBind();
            }
            catch
            {
                throw;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Fills the grid with real data: the table built by GetReportDatatable is bound through a
        /// view sorted on Sequence, and MergeRow then styles header and total rows. With no data
        /// the grid is bound to the empty structure instead, so it still gets its columns.
        /// </summary>
        internal void GetData(UltraWebGrid ugShortTermData, ProcessParameters crystalparameter, ProcessParameters reportparameter)
        {
            bool first = false;
            DataTable reportDetailData = null;
            DataView reportDetailView = null;
            try
            {
                // Uses the query inputs already held in the fields, so GetReport or
                // GetReportDataTable must have set them first. This call also raises noOfMembers,
                // which MergeRow reads below.
                reportDetailData = GetReportDatatable();

                if (reportDetailData != null && reportDetailData.Rows.Count > 0)
                {
                    reportDetailView = new DataView(reportDetailData);
                    // Sequence holds each row's final position in the built table, so this sort
                    // keeps header, detail and total rows in the order they were inserted.
                    // MergeRow walks this same view, so view row i and grid row i are the same
                    // row.
                    reportDetailView.Sort = "Sequence";

                    ugShortTermData.DataSource = reportDetailView;
                    ugShortTermData.DataBind();
                    // Must come after DataBind, since it styles grid rows that exist only once the
                    // view is bound.
                    MergeRow(reportDetailView, ugShortTermData);
                }
                else
                { // Format the grid structure
                    // Reached when GetReportDatatable returns null or a table with no rows; the
                    // crystal and report parameters are only passed along.
                    GetData(true, ugShortTermData, crystalparameter, reportparameter);
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Styles the rows that GetReportDatatable inserted, found by their zero GrouID: rows whose
        /// MembInde is also 0 are totals, the others are member headers. Detail rows keep the
        /// grid's default look.
        /// </summary>
        private void MergeRow(DataView dv, UltraWebGrid ugShortTermData)
        {
            UltraGridRow row = null;
            UltraGridCell nameCell = null;

            // Fund has ordinal 7 in ReportGridField, so the member name goes into cell 6, the
            // column just before Fund in the structure order.
            int intCellIndex = Convert.ToInt32(ReportGridField.Fund) - 1;
            // For a band of 28 columns, as built by GetReportDataTableStructure, this gives 26, so
            // the name cell stops at the second-to-last column.
            int intEndCellIndex = ugShortTermData.DisplayLayout.Bands[0].Columns.Count - 2;

            for (int i = 0; i < dv.Count; i++)
            {
                // Zero GrouID together with zero MembInde marks a total row; the builders write
                // both as 0 for member totals and grand totals alike.
                if (Convert.ToInt32(dv[i]["GrouID"]) == 0 && Convert.ToInt32(dv[i]["MembInde"]) == 0)
                {
                    row = ugShortTermData.Rows[i];
                    // The grand total is inserted last and only when there are several members, so
                    // the final row counts as Grand Total only under the same condition. With one
                    // member, a final zero row is that member's total and is labelled Total.
                    if (i == dv.Count - 1 && noOfMembers > 1)
                    {
                        row.Style.BackgroundImage = "../../images/grand_bg.gif";
                        row.Style.CssClass = "trebeuchet11boldbg1";
                        row.Cells[0].Text = "Grand Total";
                    }
                    else
                    {
                        row = ugShortTermData.Rows[i];
                        row.Style.CssClass = "trebeuchet11bold";
                        row.Cells[0].Text = "Total";
                    }
                }
                else if (Convert.ToInt32(dv[i]["GrouID"]) == 0)
                {
                    // A zero GrouID with a non-zero MembInde is a member header, which carries
                    // only MembInde and ShorName; the name is put into one cell widened across the
                    // row.
                    nameCell = ugShortTermData.Rows[i].Cells[intCellIndex];
                    nameCell.Value = Convert.ToString(dv[i]["ShorName"]);
                    nameCell.Style.CssClass = "trebeuchet13black";
                    nameCell.Style.Height = Unit.Pixel(30);
                    nameCell.Activated = false;
                    // With cell 6 and end 26 from the example above, the cell spans 26 - 6 + 1 =
                    // 21 columns.
                    nameCell.ColSpan = intEndCellIndex - intCellIndex + 1;
                    nameCell.Text = Convert.ToString(dv[i]["ShorName"]);
                    nameCell.Style.HorizontalAlign = HorizontalAlign.Center;
                    nameCell.Style.Font.Bold = true;
                }
            }
        }
        /// <summary>
        /// Builds an empty table whose columns mirror those of the report data, plus Sequence; the
        /// first two GetData overloads bind it when no rows are to be shown. Sequence is Int16
        /// here, while the data path adds it as Int32.
        /// </summary>
        internal DataTable GetReportDataTableStructure()
        {
            DataTable reportData = null;

            // Create datatable to bind to Grid
            reportData = new DataTable();

            // Add columns to datatable
            reportData.Columns.Add("MembID", typeof(Int32));
            reportData.Columns.Add("MembInde", typeof(Int16));
            reportData.Columns.Add("ShorName", typeof(String));
            reportData.Columns.Add("GrouCode", typeof(String));
            reportData.Columns.Add("GrouName", typeof(String));
            reportData.Columns.Add("FoliNumb", typeof(String));
            reportData.Columns.Add("FundID", typeof(Int32));
            reportData.Columns.Add("Fund", typeof(String));
            reportData.Columns.Add("RedemDate", typeof(DateTime));
            reportData.Columns.Add("TranID", typeof(Int32));
            reportData.Columns.Add("RedemAmount", typeof(Decimal));
            reportData.Columns.Add("RedemUnits", typeof(Decimal));
            reportData.Columns.Add("SaleRate", typeof(Decimal));
            reportData.Columns.Add("PurcDate", typeof(DateTime));
            reportData.Columns.Add("Amount", typeof(Decimal));
            reportData.Columns.Add("PurcUnit", typeof(Decimal));
            reportData.Columns.Add("PurcRate", typeof(Decimal));
            reportData.Columns.Add("LongTerm", typeof(int));
            reportData.Columns.Add("ShortTerm", typeof(int));
            reportData.Columns.Add("landLine", typeof(String));
            reportData.Columns.Add("Mobile", typeof(String));
            reportData.Columns.Add("ConsAddr", typeof(String));
            reportData.Columns.Add("BusiEmai", typeof(String));
            reportData.Columns.Add("FoliID", typeof(Int32));
            reportData.Columns.Add("STT", typeof(Decimal));
            reportData.Columns.Add("Days", typeof(Int32));
            reportData.Columns.Add("GrouID", typeof(Int32));
            reportData.Columns.Add("Sequence", typeof(Int16));
            return reportData;
        }

        /// <summary>
        /// Method to get report data
        /// </summary>
        private DataMembers GetReportData()
        {
            CreateDataConfig datacnfg = null;
            IMFREClient mfClient = null;
            MFREClientBFactory mfBFactory = null;
            CommonFunctions cfObj = null;
            try
            {
                // The bridge receives the group as a one-row table with a LookUpID column; its
                // DefaultView is what goes into the TempCustomers parameter below.
                DataTable tblCustomers = new DataTable();
                tblCustomers.Columns.Add("LookUpID", typeof(string));
                tblCustomers.Rows.Add(groupID);

                ProcessParameters processPara = new ProcessParameters();
                //Read data from COnfg file
                datacnfg = new CreateDataConfig();

                //Get the Data based on the Config File
                mfBFactory = new MFREClientBFactory(datacnfg.GetDataConfigObject());
                // The factory is built from the configuration object and asked for the
                // ShortTermGainLoss client; that configuration object is disposed in finally.
                mfClient = mfBFactory.GetMFREClientBridge(REClient.ShortTermGainLoss);

                cfObj = new CommonFunctions();

                // All query values come from the fields set by GetReport or GetReportDataTable; if
                // neither has run, the field initial values are sent.
                processPara.Add(new ProcessParameter("AppDBName", appDBName));
                processPara.Add(new ProcessParameter("StartDate", startDate));
                processPara.Add(new ProcessParameter("EndDate", endDate));
                processPara.Add(new ProcessParameter("TempCustomers", tblCustomers.DefaultView));
                processPara.Add(new ProcessParameter("PageBreakCustGroup", false));
                processPara.Add(new ProcessParameter("callByMail", true));
                processPara.Add(new ProcessParameter("Period", periodRange));
                processPara.Add(new ProcessParameter("ReportType", 0));
                // The partial folio setting is read from CommonFunctions on every call.
                processPara.Add(new ProcessParameter("ShowPartialFolioNo", cfObj.ShowPartialFolioNo()));

                // The return value is computed before finally runs, so the configuration object is
                // disposed only after ProcessData has finished, and also when ProcessData throws.
                return mfClient.ProcessData(processPara);
            }
            catch (SystemException e)
            {
                throw e;
            }
            finally
            {
                if (datacnfg != null)
                {
                    datacnfg.DisposeDataConfigObject();
                    datacnfg = null;
                }

                mfClient = null;
                mfBFactory = null;
                cfObj = null;
            }
        }

        /// <summary>
        /// Method to proces report data
        /// </summary>
        private ReportDocument ProcessReportData()
        {
            // Returns null when GetReportObject finds no data; otherwise the engine renders the
            // report object into a Crystal ReportDocument.
            ReportDocument reportDoc = null;

            try
            {
                //Get the Data
                reportEngine = new ReportData.VMGold.ReportEngine();
                //Create the Report Object 
                report = GetReportObject();

                if (report == null)
                {
                    return null;
                }

                //Get the Report to Display
                reportDoc = reportEngine.GenerateReport(report);
            }
            catch (SystemException e)
            {
                throw e;
            }
            return reportDoc;
        }

        /// <summary>
        /// Method to get report object to convert to crystal report
        /// </summary>
        internal ReportData.IReport GetReport(string appDBName, string groupID, string start, string end, string period)
        {
            // The arguments are stored in fields before GetReportObject runs, because
            // GetReportData reads them from there. They stay set for later calls such as
            // GetReportDatatable.
            try
            {
                //Set all the Paratmeters 
                this.appDBName = appDBName;
                this.groupID = groupID;
                this.startDate = start;
                this.endDate = end;
                periodRange = period;
                //Get the Report to Display
                return GetReportObject();
            }
            catch (SystemException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Method to get report object
        /// </summary>
        internal ReportData.IReport GetReportObject()
        {
            MFREClientBFactory mfBFactory = null;
            CreateDataConfig datacnfg = null;
            Bralerio.Shared.Report.IReportProcess mfReport = null;

            try
            {
                string strReportSubTitle = "";
                bool pageBrk = false;
                string strGroupName = "";
                bool paraGroupName = false;
                bool showTotalAmount = false;
                bool showTotalUnit = false;
                string strPeriod = "";

                // Assigns the report field itself, not a local, so the field holds this new object
                // whether or not data is found below.
                report = new ReportData.VMGold.Report();

                strPeriod = periodRange;

                // Title, subtitle and page format are fixed here; the layout comes from the .rpt
                // file that GetReportSource names.
                report.ReportTitle = "Long/Short term gain/loss report";
                report.ReportSubTitle = "Group Wise";
                report.PageFormat = Bralerio.Shared.Report.ReportPageFormat.A4Portrait;
                report.ReportSource = GetReportSource();

                Bralerio.Shared.VMGold.MF.ReportSettings reportSettings = new Bralerio.Shared.VMGold.MF.ReportSettings();

                // Add Paramater

                report.ReportFieldDefinitions = new ReportData.FieldDefinitions();


                // Three formula values go to the main report: PageBreakCustGroup as false,
                // ShowReportSubTitle as empty text and Period as the periodRange given by the
                // caller.
                ReportData.FieldDefinition pageBreakCustGroup = new ReportData.FieldDefinition(ReportObjectType.Report, "MainReport", ReportData.ReportFieldType.Formula, "?PageBreakCustGroup", pageBrk);
                report.ReportFieldDefinitions.Add(pageBreakCustGroup);

                ReportData.FieldDefinition showReportSubTitle = new ReportData.FieldDefinition(ReportObjectType.Report, "MainReport", ReportData.ReportFieldType.Formula, "?ShowReportSubTitle", strReportSubTitle);
                report.ReportFieldDefinitions.Add(showReportSubTitle);

                ReportData.FieldDefinition reportPeriod = new ReportData.FieldDefinition(ReportObjectType.Report, "MainReport", ReportData.ReportFieldType.Formula, "?Period", strPeriod);
                report.ReportFieldDefinitions.Add(reportPeriod);


                // The data is fetched only after the report object is set up. The report is
                // returned only when the bridge gives back at least one data member; otherwise
                // null, which ProcessReportData passes on.
                DataMembers crpdata = GetReportData();
                if (crpdata.Count > 0)
                {
                    report.DataSource = crpdata;
                    return report;
                }
                return null;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (datacnfg != null)
                {
                    datacnfg.DisposeDataConfigObject();
                    datacnfg = null;
                }

                mfReport = null;
                mfBFactory = null;
            }
        }

        /// <summary>
        /// Method to get reportsource object for populating the report object 
        /// </summary>
        private ReportData.IReportSource GetReportSource()
        {
            ReportData.IReportSource reportSource = null;

            try
            {
                reportSource = new ReportData.ReportSource();

                reportSource.SourceType = Bralerio.Shared.Report.ReportSourceType.File;
                // The setting and the file name are joined as they are, with no separator added,
                // so ReportFilePath must end with one. A missing setting gives null, and string
                // concatenation then yields the bare file name.
                reportSource.ReportName = ConfigurationSettings.AppSettings["ReportFilePath"] + "ShortTermGainLoss.rpt";
            }
            catch (SystemException e)
            {
                throw e;
            }

            return reportSource;
        }

        /// <summary>
        /// Builds the grid table: source rows are sorted by MembInde and walked once, which inserts
        /// a header row before each member, a total row after each member with two or more detail
        /// rows, and a grand total at the end when there are several members. Every row gets its
        /// final position in Sequence.
        /// </summary>
        internal DataTable GetReportDatatable()
        {
            DataTable dataList = null, table = null;

            DataMembers crpData = GetReportData();
            if (crpData != null && crpData.Count > 0)
            {
                // Only the first table of the first data member is used.
                table = crpData.Item(0).DataSource.Tables[0];
            }
            else
            {
                return null;
            }

            // Adding Sequence before the Clone below puts the column into dataList; it also adds
            // the column to the bridge's own table.
            table.Columns.Add("Sequence", typeof(Int32));

            // intCounter is the current position in dataList, which grows as rows are inserted;
            // the dec* sums are for the current member, and the other five sums are for the whole
            // report.
            int intMembInde = 0, intPrevMembInde = 0, intCounter = 0, intPrevMemIde = 0, intMemIde = 0, intDefaultMember = 0, intRowCounter = 0;
            decimal decRedemptionAmount = 0, decSTTAmount = 0, decPurcAmount = 0, decTotallongTerm = 0, decTotalshortTerm = 0;
            decimal redemamonunttotal = 0, sttamonunttotal = 0, purcamonunttotal = 0, longterm = 0, shortterm = 0;

            DataRow dr = null;

            dataList = table.Clone();

            // Select with no filter returns every row, here in ascending MembInde order, so rows
            // with the same MembInde end up next to each other.
            DataRow[] lis = table.Select("", "MembInde");

            for (int ilPosition = 0; ilPosition < lis.Length; ilPosition++)
            {
                dataList.ImportRow(lis[ilPosition]);
            }

            // The bound is read again on each pass because inserts lengthen the table.
            while (intCounter <= dataList.Rows.Count - 1)
            {
                intMembInde = Convert.ToInt32(dataList.Rows[intCounter]["MembInde"]);

                // The second key used to detect a change of member: MembID when isGroup is set,
                // else GrouID. A DBNull in either key column makes Convert.ToInt32 throw.
                if (isGroup)
                {
                    intMemIde = Convert.ToInt32(dataList.Rows[intCounter]["MembID"]);
                }
                else
                {
                    intMemIde = Convert.ToInt32(dataList.Rows[intCounter]["GrouID"]);
                }

                // Both keys equal to those of the previous row mean a detail row of the current
                // member. A row that starts a new member takes the else branch first, gets a
                // header inserted before it, and is then reached again, one place further down,
                // through this branch. The previous keys start at 0, so the first row takes the
                // else branch unless both of its keys are 0.
                if (intMembInde == intPrevMembInde && intMemIde == intPrevMemIde)
                {
                    // Counts every row in the table with this MembInde, which includes the header
                    // inserted for it, so subtracting 1 leaves the detail rows. A header plus two
                    // details gives 2, which later calls for a total row; a header plus one detail
                    // gives 1 and no total.
                    intRowCounter = dataList.Select("MembInde=" + intMembInde).Length - 1;
                    // Rows are inserted only at or after intCounter, so this position does not
                    // change later, and Sequence ends up equal to the row's final index.
                    dataList.Rows[intCounter]["Sequence"] = intCounter;

                    //Calculations are for Total
                    decRedemptionAmount += (dataList.Rows[intCounter]["RedemAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(dataList.Rows[intCounter]["RedemAmount"]);
                    // STT, LongTerm and ShortTerm are rounded to whole numbers row by row before
                    // adding, while the amounts are added as they are. Math.Round rounds halves to
                    // even, so STT values 2.5 and 3.5 add up to 2 + 4 = 6. A DBNull cell counts as
                    // 0.
                    decSTTAmount += (dataList.Rows[intCounter]["STT"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(dataList.Rows[intCounter]["STT"]), 0);
                    decPurcAmount += (dataList.Rows[intCounter]["Amount"] == DBNull.Value) ? 0 : Convert.ToDecimal(dataList.Rows[intCounter]["Amount"]);
                    decTotallongTerm += (dataList.Rows[intCounter]["LongTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(dataList.Rows[intCounter]["LongTerm"]), 0);
                    decTotalshortTerm += (dataList.Rows[intCounter]["ShortTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(dataList.Rows[intCounter]["ShortTerm"]), 0);

                    //Calculations are for GrandTotal of the Data

                    redemamonunttotal += (dataList.Rows[intCounter]["RedemAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(dataList.Rows[intCounter]["RedemAmount"]);
                    purcamonunttotal += (dataList.Rows[intCounter]["Amount"] == DBNull.Value) ? 0 : Convert.ToDecimal(dataList.Rows[intCounter]["Amount"]);
                    sttamonunttotal += (dataList.Rows[intCounter]["STT"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(dataList.Rows[intCounter]["STT"]), 0);
                    longterm += (dataList.Rows[intCounter]["LongTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(dataList.Rows[intCounter]["LongTerm"]), 0);
                    shortterm += (dataList.Rows[intCounter]["ShortTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(dataList.Rows[intCounter]["ShortTerm"]), 0);

                    // Reached only on the last row of the table. The member total and grand total
                    // go after that row, and the method returns at once.
                    if (intCounter == (dataList.Rows.Count - 1))
                    {
                        intCounter = intCounter + 1;
                        // Only a member with two or more detail rows gets a total; its row goes
                        // right after its last detail row.
                        if (intRowCounter > 1)
                        {
                            dr = dataList.NewRow();
                            dr["GrouID"] = 0;
                            dr["Sequence"] = intCounter;
                            dr["MembInde"] = 0;
                            dr["RedemAmount"] = decRedemptionAmount;
                            dr["STT"] = decSTTAmount;
                            dr["Amount"] = decPurcAmount;
                            dr["LongTerm"] = decTotallongTerm;
                            dr["ShortTerm"] = decTotalshortTerm;
                            // The counter is then moved past the inserted row.
                            dataList.Rows.InsertAt(dr, intCounter);

                            decRedemptionAmount = 0;
                            decSTTAmount = 0;
                            decPurcAmount = 0;
                            decTotallongTerm = 0;
                            decTotalshortTerm = 0;

                            intCounter = intCounter + 1;
                            intDefaultMember = intDefaultMember + 1;
                            intRowCounter = 0;
                        }

                        // The grand total follows the member total, if one was added. Example:
                        // member A with two rows and member B with one give header A, two details,
                        // total A, header B, detail B, grand total, with noOfMembers at 2.
                        if (noOfMembers > 1)
                        {
                            dr = dataList.NewRow();
                            dr["GrouID"] = 0;
                            dr["Sequence"] = intCounter;
                            dr["MembInde"] = 0;
                            dr["RedemAmount"] = redemamonunttotal;
                            dr["STT"] = sttamonunttotal;
                            dr["Amount"] = purcamonunttotal;
                            dr["LongTerm"] = longterm;
                            dr["ShortTerm"] = shortterm;
                            dataList.Rows.InsertAt(dr, intCounter);
                        }
                        return dataList;
                    }
                }
                else
                {
                    // A change of member: count it, close the previous member with a total if it
                    // had two or more detail rows, then insert the new member's header.
                    noOfMembers = noOfMembers + 1;

                    // intCounter is 0 only for the first row, where there is no previous member to
                    // close.
                    if ((intCounter != 0) && (intRowCounter > 1))
                    {
                        dr = dataList.NewRow();
                        dr["GrouID"] = 0;
                        dr["Sequence"] = intCounter;
                        dr["MembInde"] = 0;
                        dr["RedemAmount"] = decRedemptionAmount;
                        dr["STT"] =  decSTTAmount;
                        dr["Amount"] = decPurcAmount;
                        dr["LongTerm"] = decTotallongTerm;
                        dr["ShortTerm"] = decTotalshortTerm;
                        dataList.Rows.InsertAt(dr, intCounter);
                        intCounter = intCounter + 1;

                        decRedemptionAmount = 0;
                        decSTTAmount = 0;
                        decPurcAmount = 0;
                        decTotallongTerm = 0;
                        decTotalshortTerm = 0;
                        intRowCounter = 0;
                    }
                    decRedemptionAmount = decSTTAmount = decPurcAmount = decTotallongTerm = decTotalshortTerm = 0;

                    dr = dataList.NewRow();
                    dr["GrouID"] = 0;
                    dr["Sequence"] = intCounter;
                    // dataList.Rows[intCounter] is the detail row that started this member,
                    // because any total went in before it and intCounter moved past that total.
                    // The header copies its MembInde and ShorName and keeps GrouID at 0 so
                    // MergeRow can find it.
                    dr["MembInde"] = Convert.ToInt32(dataList.Rows[intCounter]["MembInde"]);
                    dr["ShorName"] = Convert.ToString(dataList.Rows[intCounter]["ShorName"]);
                    dataList.Rows.InsertAt(dr, intCounter);
                }

                // After a header insert this lands back on the same detail row, which the next
                // pass sums.
                intCounter = intCounter + 1;
                intPrevMembInde = intMembInde;
                intPrevMemIde = intMemIde;
            }
            // Reached only when the table has no rows; otherwise the last row always ends up in
            // the branch above, which returns.
            return dataList;
        }

        /// <summary>
        /// Method to format the grid
        /// </summary>
        /// <param name="ugShortTermData">Grid to be formatted</param>
        internal void FormatGrid(ref UltraWebGrid ugShortTermData)
        {
            string columnName = "";

            ugShortTermData.Height = Unit.Percentage(100);
            ugShortTermData.Width = Unit.Percentage(100);

            //Add Hidding Columns
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("MembId").Hidden = true;
            // Key, contact and helper columns stay bound but hidden. GrouID, MembInde and ShorName
            // must still be in the data because MergeRow reads them from the view, and Sequence
            // must stay because GetData sorts on it.
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("MembInde").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ShorName").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("GrouName").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("FundID").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("TranID").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("landLine").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Mobile").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ConsAddr").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("FoliID").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Days").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("GrouID").Hidden = true;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Sequence").Hidden = true;

            //Width
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Header.Caption = "FundName";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Width = 125;

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Header.Caption = "Folio No.";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Width = 70;

            //Redemption
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Header.Caption = "Date";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Width = 75;
            // Dates show as a two-digit day, month and year, separated by slashes.
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Format = "dd/MM/yy";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").AllowUpdate = Infragistics.WebUI.UltraWebGrid.AllowUpdate.No;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").CellStyle.HorizontalAlign = HorizontalAlign.Left;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").CellStyle.Padding.Left = 5;

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Header.Style.Padding.Left = 5;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Header.Style.HorizontalAlign = HorizontalAlign.Left;

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Header.Caption = "Amount";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Width = 95;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            // Amounts and units show three decimal places, so 1234.5 appears as 1234.500.
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Format = "0.000";

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("STT").Header.Caption = "STT";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("STT").Width = 65;

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Header.Caption = "Units";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Width = 85;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Format = "0.000";

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").Header.Caption = "Sale Rate";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").Width = 60;

            //Purchase Date
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Header.Caption = "Date";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Width = 75;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Format = "dd/MM/yy";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").AllowUpdate = Infragistics.WebUI.UltraWebGrid.AllowUpdate.No;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").CellStyle.HorizontalAlign = HorizontalAlign.Left;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").CellStyle.Padding.Left = 5;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Header.Style.Padding.Left = 5;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Header.Style.HorizontalAlign = HorizontalAlign.Left;

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Header.Caption = "Amount";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Width = 95;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Amount").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Format = "0.000";

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Header.Caption = "Unit";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Width = 85;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Format = "0.000";

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").Header.Caption = "Purc. Rate";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").Width = 60;

            //GainLoss
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Header.Caption = "LongTerm";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Width = 40;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            // The gain columns show no decimals; the total rows already hold whole numbers because
            // each row is rounded before it is added.
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Format = "0";

            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Header.Caption = "ShortTerm";
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Width = 40;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Format = "0";


            // These thirteen moves fix the visible order at positions 0 to 12. The OriginX and
            // SpanX values of the group headers below assume exactly this order, so the two must
            // be changed together.
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Move(0);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Move(1);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Move(2);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Move(3);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("STT").Move(4);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Move(5);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").Move(6);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Move(7);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Move(8);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Move(9);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").Move(10);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Move(11);
            ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Move(12);


            ugShortTermData.Width = Unit.Percentage(100);
            ugShortTermData.Height = Unit.Percentage(100);

            foreach (UltraGridColumn ugColumn in ugShortTermData.DisplayLayout.Bands[0].Columns)
            {
                // Every column header goes to the second header row, which leaves row 0 for the
                // group captions added next.
                ugColumn.Header.RowLayoutColumnInfo.OriginY = 1;
            }

            ColumnHeader headerHeader;

            // Add header starts
            headerHeader = new ColumnHeader(true);
            // Spans positions 2 to 6: RedemDate, RedemAmount, STT, RedemUnits and SaleRate.
            headerHeader.Caption = "Redemption Details";
            headerHeader.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
            headerHeader.Style.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Bottom;
            headerHeader.Style.Padding.Bottom = System.Web.UI.WebControls.Unit.Pixel(3);
            headerHeader.RowLayoutColumnInfo.OriginY = 0;
            headerHeader.RowLayoutColumnInfo.SpanX = 5;
            headerHeader.RowLayoutColumnInfo.OriginX = 2;
            headerHeader.Style.CssClass = "trebeuchet11black";
            ugShortTermData.DisplayLayout.Bands[0].HeaderLayout.Add(headerHeader);

            headerHeader = new ColumnHeader(true);
            // Spans positions 7 to 10: PurcDate, Amount, PurcUnit and PurcRate.
            headerHeader.Caption = "Redemtion Against";
            headerHeader.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
            headerHeader.Style.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Bottom;
            headerHeader.Style.Padding.Bottom = System.Web.UI.WebControls.Unit.Pixel(3);
            headerHeader.RowLayoutColumnInfo.OriginY = 0;
            headerHeader.RowLayoutColumnInfo.SpanX = 4;
            headerHeader.RowLayoutColumnInfo.OriginX = 7;
            headerHeader.Style.CssClass = "trebeuchet11black";
            ugShortTermData.DisplayLayout.Bands[0].HeaderLayout.Add(headerHeader);

            headerHeader = new ColumnHeader(true);
            // Spans positions 11 and 12: LongTerm and ShortTerm.
            headerHeader.Caption = "Gain/Loss";
            headerHeader.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
            headerHeader.Style.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Bottom;
            headerHeader.Style.Padding.Bottom = System.Web.UI.WebControls.Unit.Pixel(3);
            headerHeader.RowLayoutColumnInfo.OriginY = 0;
            headerHeader.RowLayoutColumnInfo.SpanX = 2;
            headerHeader.RowLayoutColumnInfo.OriginX = 11;
            headerHeader.Style.CssClass = "trebeuchet11black";
            ugShortTermData.DisplayLayout.Bands[0].HeaderLayout.Add(headerHeader);

            headerHeader = ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Header;
            // Fund and FoliNumb have no group caption above them, so their own headers start in
            // row 0 and span both header rows.
            headerHeader.RowLayoutColumnInfo.SpanY = 2;
            headerHeader.RowLayoutColumnInfo.OriginY = 0;

            headerHeader = ugShortTermData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Header;
            headerHeader.RowLayoutColumnInfo.SpanY = 2;
            headerHeader.RowLayoutColumnInfo.OriginY = 0;

            // Removes left and right cell borders and gives each header a height of 35 with 3
            // points of side padding; long cell text is cut with an ellipsis.
            foreach (UltraGridColumn c in ugShortTermData.Columns)
            {
                c.CellStyle.BorderDetails.WidthLeft = Unit.Pixel(0);
                c.CellStyle.BorderDetails.WidthRight = Unit.Pixel(0);

                columnName = c.Key.ToUpper();
                c.Header.Style.Height = 35;
                c.Header.Style.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Middle;
                c.Header.Style.Padding.Right = 3;
                c.CellStyle.Padding.Right = 3;

                c.Header.Style.Padding.Left = 3;
                c.CellStyle.Padding.Left = 3;

                c.CellStyle.TextOverflow = TextOverflow.Ellipsis;
            }
        }

        /// <summary>
        /// Method to get report data arranged per member with totals
        /// </summary>
        public DataTable GetReportDataTable(string appDBName, string groupID, string start, string end, string period)
        {
            //Set all the Paratmeters 
            this.appDBName = appDBName;
            // Works like GetReportDatatable, but first stores the query inputs in the fields,
            // sorts by a name before MembInde, and takes the member key column from typeId. Its
            // tables are kept in reportTempTable and reportTable.
            this.groupID = groupID;
            this.startDate = start;
            this.endDate = end;
            periodRange = period;

            DataMembers crpData = GetReportData();
            if (crpData != null && crpData.Count > 0)
            {
                // The first table of the first data member; Sequence is added to it below, before
                // cloning.
                reportTempTable = crpData.Item(0).DataSource.Tables[0];
            }
            else
            {
                return null;
            }

            reportTempTable.Columns.Add("Sequence", typeof(Int32));

            int memberIndex = 0, previousMemberIndex = 0, rowIndex = 0, previousTypeValue = 0, typeValue = 0, defaultMember = 0, memberRowCount = 0;
            decimal memberRedemption = 0, memberSTT = 0, memberPurchase = 0, memberLongTerm = 0, memberShortTerm = 0;
            decimal grandRedemption = 0, grandSTT = 0, grandPurchase = 0, grandLongTerm = 0, grandShortTerm = 0;
            DataRow totalRow = null;

            // Clone copies the columns, Sequence included, but no rows.
            reportTable = reportTempTable.Clone();

            DataRow[] sortedRows = null;
            // With isGroup set, rows are ordered by GrouName and a change of MembID ends a member;
            // otherwise they are ordered by ShorName and a change of GrouID ends one. MembInde
            // orders rows within each name.
            if (isGroup)
            {
                typeId = "MembID";
                sortedRows = reportTempTable.Select("", "GrouName,MembInde");
            }
            else
            {
                typeId = "GrouID";
                sortedRows = reportTempTable.Select("", "ShorName,MembInde");
            }

            for (int position = 0; position < sortedRows.Length; position++)
            {
                reportTable.ImportRow(sortedRows[position]);
            }

            // The same walk as in GetReportDatatable: a header before each member, a total after a
            // member with two or more detail rows, and a grand total at the end when noOfMembers
            // is above 1.
            while (rowIndex <= reportTable.Rows.Count - 1)
            {
                memberIndex = Convert.ToInt32(reportTable.Rows[rowIndex]["MembInde"]);
                // typeId is the column name chosen above, so the change test uses MembID or GrouID
                // without branching on each row.
                typeValue = Convert.ToInt32(reportTable.Rows[rowIndex][typeId]);

                if (memberIndex == previousMemberIndex && typeValue == previousTypeValue)
                {
                    DataRow current = reportTable.Rows[rowIndex];
                    // Counts every row in the table with this MembInde, its header included, and
                    // subtracts 1 to get the detail count: a header plus three details gives 3.
                    // The Select scans the whole table, not only this member's stretch of rows.
                    memberRowCount = reportTable.Select("MembInde=" + memberIndex).Length - 1;
                    // This is the row's final index, because no row is later inserted before it.
                    current["Sequence"] = rowIndex;

                    //Totals of the member
                    memberRedemption += (current["RedemAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(current["RedemAmount"]);
                    // As in GetReportDatatable, STT and the gain columns are rounded per row
                    // before adding, and null cells add 0.
                    memberSTT += (current["STT"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(current["STT"]), 0);
                    memberPurchase += (current["Amount"] == DBNull.Value) ? 0 : Convert.ToDecimal(current["Amount"]);
                    memberLongTerm += (current["LongTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(current["LongTerm"]), 0);
                    memberShortTerm += (current["ShortTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(current["ShortTerm"]), 0);

                    //Grand totals of the report
                    grandRedemption += (current["RedemAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(current["RedemAmount"]);
                    grandPurchase += (current["Amount"] == DBNull.Value) ? 0 : Convert.ToDecimal(current["Amount"]);
                    grandSTT += (current["STT"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(current["STT"]), 0);
                    grandLongTerm += (current["LongTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(current["LongTerm"]), 0);
                    grandShortTerm += (current["ShortTerm"] == DBNull.Value) ? 0 : Math.Round(Convert.ToDecimal(current["ShortTerm"]), 0);

                    // Reached only on the last row of the table. Both closing totals are inserted
                    // after it, and the table is returned without looping again.
                    if (rowIndex == (reportTable.Rows.Count - 1))
                    {
                        rowIndex = rowIndex + 1;
                        // The last member's total is inserted only if that member had two or more
                        // detail rows.
                        if (memberRowCount > 1)
                        {
                            totalRow = reportTable.NewRow();
                            totalRow["GrouID"] = 0;
                            totalRow["Sequence"] = rowIndex;
                            totalRow["MembInde"] = 0;
                            totalRow["RedemAmount"] = memberRedemption;
                            totalRow["STT"] = memberSTT;
                            totalRow["Amount"] = memberPurchase;
                            totalRow["LongTerm"] = memberLongTerm;
                            totalRow["ShortTerm"] = memberShortTerm;
                            // The index then moves past it, so the grand total lands right after
                            // this total row.
                            reportTable.Rows.InsertAt(totalRow, rowIndex);

                            memberRedemption = 0;
                            memberSTT = 0;
                            memberPurchase = 0;
                            memberLongTerm = 0;
                            memberShortTerm = 0;

                            rowIndex = rowIndex + 1;
                            defaultMember = defaultMember + 1;
                            memberRowCount = 0;
                        }

                        // A single member gets no grand total row.
                        if (noOfMembers > 1)
                        {
                            totalRow = reportTable.NewRow();
                            totalRow["GrouID"] = 0;
                            totalRow["Sequence"] = rowIndex;
                            totalRow["MembInde"] = 0;
                            totalRow["RedemAmount"] = grandRedemption;
                            totalRow["STT"] = grandSTT;
                            totalRow["Amount"] = grandPurchase;
                            totalRow["LongTerm"] = grandLongTerm;
                            totalRow["ShortTerm"] = grandShortTerm;
                            reportTable.Rows.InsertAt(totalRow, rowIndex);
                        }
                        return reportTable;
                    }
                }
                else
                {
                    // Each change of member counts toward noOfMembers, which the grand total check
                    // below and MergeRow read.
                    noOfMembers = noOfMembers + 1;

                    // Closes the previous member before the new header is added. A member with one
                    // detail row gets no total row; its sums are cleared after this block all the
                    // same, so they do not carry into the next member.
                    if ((rowIndex != 0) && (memberRowCount > 1))
                    {
                        totalRow = reportTable.NewRow();
                        totalRow["GrouID"] = 0;
                        totalRow["Sequence"] = rowIndex;
                        totalRow["MembInde"] = 0;
                        totalRow["RedemAmount"] = memberRedemption;
                        totalRow["STT"] = memberSTT;
                        totalRow["Amount"] = memberPurchase;
                        totalRow["LongTerm"] = memberLongTerm;
                        totalRow["ShortTerm"] = memberShortTerm;
                        reportTable.Rows.InsertAt(totalRow, rowIndex);
                        rowIndex = rowIndex + 1;

                        memberRedemption = 0;
                        memberSTT = 0;
                        memberPurchase = 0;
                        memberLongTerm = 0;
                        memberShortTerm = 0;
                        memberRowCount = 0;
                    }
                    memberRedemption = memberSTT = memberPurchase = memberLongTerm = memberShortTerm = 0;

                    totalRow = reportTable.NewRow();
                    totalRow["GrouID"] = 0;
                    totalRow["Sequence"] = rowIndex;
                    // The row at rowIndex is now the first detail of the new member, because any
                    // total went in before it; the header copies its MembInde and ShorName.
                    totalRow["MembInde"] = Convert.ToInt32(reportTable.Rows[rowIndex]["MembInde"]);
                    totalRow["ShorName"] = Convert.ToString(reportTable.Rows[rowIndex]["ShorName"]);
                    reportTable.Rows.InsertAt(totalRow, rowIndex);
                }

                // After a header insert this returns to the same detail row, which is then summed
                // through the branch above.
                rowIndex = rowIndex + 1;
                previousMemberIndex = memberIndex;
                previousTypeValue = typeValue;
            }
            // Reached only for a table without rows, as in GetReportDatatable.
            return reportTable;
        }
        #endregion

    }
}
/* End of File */
