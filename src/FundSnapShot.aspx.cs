/*
 * Builds a read-only snapshot page for one fund, chosen by the FundID query value. On the first
 * request a service call returns a DataSet whose named tables feed labels, text boxes, three grids
 * and three charts. Row 0 of REFundSnapShotTable supplies the single-value fields, while the NAV,
 * dividend, company and sector tables each drive their own grid or chart. The DataSet is kept in
 * view state so that later postbacks can rebuild just the charts from it. Grid columns are styled
 * by type in InitializeLayout handlers wired in OnInit, and the Set methods then adjust individual
 * columns by key after binding.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebChart;
using Bralerio.Reporting.Classes;
using Bralerio.AssetManagement.UtilityServices;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.REClient;


namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// ASP.NET creates a new instance of this page for every request, so every field below starts
    /// at its default each time; only view state and session carry data from one request to the
    /// next.
    /// </summary>
    public class FundSnapShot : System.Web.UI.Page
    {
        #region Controls
        /// <summary>
        /// Each protected control field is matched by name to the control with the same ID in the
        /// page markup, so a field renamed without its markup ID stays null.
        /// </summary>
        protected HtmlForm Form1;
        protected HeaderControl HeaderControl1;
        protected Label lblFundName;
        protected Label lblCustName;
        protected Label lblFundPerformance;
        protected System.Web.UI.WebControls.Image imgUpDown;
        protected Label lblChngFromPrev;
        protected Label lblNavDate;
        protected TextBox txtFundType;
        protected TextBox txtPlan;
        protected TextBox txtFundClass;
        protected TextBox txtLaunchDate;
        protected TextBox txtNFODate;
        protected TextBox txtInceDate;
        protected TextBox txtMinInvt;
        protected TextBox txtFundManager;
        protected TextBox txtLoads;
        protected Infragistics.WebUI.UltraWebChart.UltraChart ultraChartNAV;
        protected Label Label1;
        protected TextBox txtFundObjective;
        protected Label Label2;
        protected Label Label3;
        protected Label lblLastDividend;
        protected Label Label4;
        protected Label lblHighNAV;
        protected Label Label5;
        protected Label lblLastBonus;
        protected Label Label7;
        protected Label lblLowNAV;
        protected Label Label20;
        protected Label lblReturnDate;
        protected HtmlGenericControl Frame1;
        protected Label Label10;
        protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdDividendHistory;
        protected Label Label11;
        protected Label lblAssetDate;
        protected Label Label13;
        protected Label lblTopHoldings;
        protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdCompanyAllocation;
        protected Infragistics.WebUI.UltraWebChart.UltraChart ultraChartCompany;
        protected Label Label12;
        protected Label lblAssetDateSector;
        protected Label Label15;
        protected Label lblTopSector;
        protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdSectorAllocation;
        protected Infragistics.WebUI.UltraWebChart.UltraChart ultraChartSector;
        protected HtmlGenericControl Frame2;
        protected Label Label16;
        protected Label Label17;
        protected Label lblRegi;
        protected Label lblRegitrar;
        protected TextBox txtAdd1;
        protected TextBox txtAdd2;
        protected TextBox txtAdd3;
        protected TextBox txtTele;
        protected TextBox txtFax;
        protected TextBox txtEmail;
        protected TextBox txtWebsite;
        protected TextBox txtRegiAdd1;
        protected TextBox txtRegiAdd2;
        protected TextBox txtRegiAdd3;
        protected TextBox txtRegiAdd4;
        protected TextBox txtRegiTele;
        protected TextBox txtRegiEmail;
        #endregion

        #region GlobalVariables
        /// <summary>
        /// Holds the snapshot DataSet for the current request only. It is null until
        /// GetFundSnapshotData fills it or Page_Load restores it from view state, and every Set
        /// method reads its tables from it by name.
        /// </summary>
        private DataSet fundSnapShotData = null;
        /// <summary>
        /// Parsed again from the query string in Page_Load on every request.
        /// </summary>
        private int fundID = 0;
        /// <summary>
        /// Band 0 of the dividend grid, captured after binding so that its columns can be renamed
        /// and formatted by key.
        /// </summary>
        UltraGridBand dividendHistoryBand = null;
        UltraGridBand fundCompanyBand = null;
        /// <summary>
        /// Totals behind the top-holdings label; every branch of SetCompanyInformation overwrites
        /// them rather than adding to them.
        /// </summary>
        double top5Holdings = 0.0;
        double top5HoldingsPercent = 0.0;
        double totalHoldings = 0.0;
        /// <summary>
        /// Totals behind the top-sectors label, written in every branch of SetSectorInformation.
        /// </summary>
        double top3Sectors = 0.0;
        double top3SectorsPercent = 0.0;
        double totalSectors = 0.0;
        UltraGridBand fundSectorBand = null;
        #endregion

        #region UI Events
        /// <summary>
        /// The first request fetches the data and fills the whole page. On a postback the field is
        /// still null, so the DataSet saved in view state is put back and only the three charts are
        /// rebound; labels, text boxes and grids rely on their own view state.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Convert.ToInt32 turns a missing FundID into 0 and throws FormatException on text
            // that is not an integer, so the URL must carry a numeric id.
            fundID = Convert.ToInt32(Request.QueryString["FundID"]);
            if (!Page.IsPostBack)
            {
                // Only the first request calls the service. Postbacks never fetch again, so
                // changes made at the source after the first load appear only when the page is
                // requested afresh.
                GetFundSnapshotData(fundID);
            }
            // This null test, not IsPostBack, picks the restore path. After a first-request fetch
            // the field is set and the block is skipped, while each postback's new page instance
            // starts with it null.
            if (fundSnapShotData == null)
            {
                fundSnapShotData = (DataSet)ViewState["FundSnapData"];
                // The cast from view state must come first, because SetNAVChart and both pie
                // methods read fundSnapShotData.
                SetNAVChart();
                SetCompanyChartData();
                SetSectorChartData();
            }
        }

        /// <summary>
        /// Wiring the grid handlers here, before Page_Load runs, puts them in place before the Set
        /// methods bind the grids.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Subscribes each grid's InitializeLayout event to its own handler, which sets padding,
        /// alignment and width from each column's data type.
        /// </summary>
        private void InitializeComponent()
        {
            this.grdDividendHistory.InitializeLayout += new InitializeLayoutEventHandler(this.grdDividendHistory_InitializeLayout);
            this.grdCompanyAllocation.InitializeLayout += new InitializeLayoutEventHandler(this.grdCompanyAllocation_InitializeLayout);
            this.grdSectorAllocation.InitializeLayout += new InitializeLayoutEventHandler(this.grdSectorAllocation_InitializeLayout);
        }

        /// <summary>
        /// Copies the AMC contact fields from row 0 into the text boxes and writes an empty string
        /// for each DBNull. With no rows it returns without touching the boxes. It is called before
        /// SetOtherInformation's own empty-table return, so this guard is the only one protecting
        /// it.
        /// </summary>
        private void SetAMCInformation()
        {
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows.Count > 0)
            {
                txtAdd1.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCAddr1"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCAddr1"]);
                txtAdd2.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCAddr2"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCAddr2"]);
                txtAdd3.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCAddr3"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCAddr3"]);
                txtTele.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCTelephone"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCTelephone"]);
                txtFax.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCFax"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCFax"]);
                txtEmail.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCMail"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCMail"]);
                txtWebsite.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCWebSite"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["AMCWebSite"]);
            }
        }

        /// <summary>
        /// Same pattern for the registrar block: row 0 values go to the label and text boxes,
        /// DBNull shows as empty, and nothing changes when the table is empty.
        /// </summary>
        private void SetRegistrarInformation()
        {
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows.Count > 0)
            {
                lblRegitrar.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["RegishorName"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["RegishorName"]);
                txtRegiAdd1.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr1"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr1"]);
                txtRegiAdd2.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr2"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr2"]);
                txtRegiAdd3.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr3"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr3"]);
                txtRegiAdd4.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr4"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Addr4"]);
                txtRegiTele.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["TeleNo"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["TeleNo"]);
                txtRegiEmail.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["EmaiID"] == DBNull.Value ? "" : 
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["EmaiID"]);
            }
        }

        /// <summary>
        /// Fetches the snapshot for this fund from the FundSnapshotView service, using the database
        /// named in session. It stores the result, then fills each part of the page in a fixed
        /// order. The parameter hides the field of the same name, but Page_Load passes in the
        /// field's value.
        /// </summary>
        private void GetFundSnapshotData(int fundID)
        {
            FundSnapshotView fundSnapShot = new FundSnapshotView();
            // Session[SessionVariables.DBName] must hold a value. Calling ToString on a missing
            // entry throws NullReferenceException before any control is filled.
            fundSnapShotData = fundSnapShot.GetFundSnapshotData(fundID,
                                                                Session[SessionVariables.DBName].ToString());
            // Page_Load reads this view state copy back on postback to rebuild the charts; DataSet
            // is serializable, which view state storage needs.
            ViewState.Add("FundSnapData", fundSnapShotData);
            Session["fundSnapShotData"] = fundSnapShotData;

            // Each step reads its own table by name. SetCompanyInformation and
            // SetSectorInformation call their chart methods themselves, while the NAV chart is set
            // up here directly.
            SetFundInformation();
            SetNAVChart();
            SetFundObjective();
            SetDividendHistory();
            SetCompanyInformation();
            SetSectorInformation();
            // This runs last; like the earlier steps it leaves the page as it is for an empty
            // snapshot table.
            SetOtherInformation();
            fundSnapShot = null;
        }

        /// <summary>
        /// Fills the fund detail text boxes from row 0 of REFundSnapShotTable. DBNull gives an
        /// empty box, and an empty table leaves every box as it was.
        /// </summary>
        private void SetFundInformation()
        {

            string load = "";
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows.Count > 0)
            {
                // DBNull.ToString returns an empty string, so a null load adds nothing and the
                // text reads "Entry: , Exit: " instead of failing. Values "2.25" and "1" give
                // "Entry: 2.25, Exit: 1".
                load = "Entry: " + fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["EntrLoad"] + ", Exit: " + fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["ExitLoad"];
               txtFundType.Text= fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundType"] == DBNull.Value ? "" :
                   Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundType"]);
               txtPlan.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundOption"] == DBNull.Value ? "" :
                   Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundOption"]);
               txtFundClass.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundCategory"] == DBNull.Value ? "" :
                   Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundCategory"]);
               // In a .NET custom format the '/' is replaced by the current culture's date
               // separator, so the separator shown depends on the server's culture.
               txtLaunchDate.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["OpenDate"] == DBNull.Value ? "" :
                   Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["OpenDate"]).ToString("dd/MM/yyyy");
                txtNFODate.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["CloseDate"] == DBNull.Value ? "" :
                    Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["CloseDate"]).ToString("dd/MM/yyyy");
                txtInceDate.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["InceptionDate"] == DBNull.Value ? "" :
                    Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["InceptionDate"]).ToString("dd/MM/yyyy");
                txtMinInvt.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["MinimumInvestment"] == DBNull.Value ? "" :
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["MinimumInvestment"]);
                txtFundManager.Text = fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundMana"] == DBNull.Value ? "" :
                    Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["FundMana"]);
                txtLoads.Text = load;
            }
        }
        /// <summary>
        /// Binds the NAV history table to its chart and fits a custom Y range around the values.
        /// When the table is empty the chart is hidden instead. This runs on the first request and
        /// again from Page_Load on every postback.
        /// </summary>
        private void SetNAVChart()
        {
            double max = 0.0;
            double min = 0.0;
            double interval = 0.0;
            double spread = 0.0;
            // Visible is set in both branches, so a call with an empty table hides a chart that an
            // earlier call had shown.
            if (fundSnapShotData.Tables["REFundSnapNavTable"].Rows.Count > 0)
            {

                ultraChartNAV.Visible = true;
                ultraChartNAV.DataSource = fundSnapShotData.Tables["REFundSnapNavTable"];
                // FundID is kept out of the plotted data.
                ultraChartNAV.Data.IncludeColumn("FundID", false);
                ultraChartNAV.Data.SwapRowsAndColumns = true;

                ultraChartNAV.Axis.X.Labels.ItemFormat = Infragistics.UltraChart.Shared.Styles.AxisItemLabelFormat.DataValue;
                // Each X label takes its item's data value and prints it as two-digit day, month
                // and year.
                ultraChartNAV.Axis.X.Labels.ItemFormatString = "<ITEM_LABEL:dd/MM/yy>";

                

                // Above 15 rows the tick interval becomes 3, so only every third tick is used; at
                // 15 rows or fewer every tick is.
                if (fundSnapShotData.Tables["REFundSnapNavTable"].Rows.Count > 15)
                {
                    ultraChartNAV.Axis.X.TickmarkInterval = 3;
                }
                else
                {
                    ultraChartNAV.Axis.X.TickmarkInterval = 1;
                }

                ultraChartNAV.Axis.X.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
                ultraChartNAV.Axis.X.TickmarkIntervalType = Infragistics.UltraChart.Shared.Styles.AxisIntervalType.Minutes;

                // The extents fix how much space each axis gets for its labels: 38 for the Y
                // values and 55 for the X dates.
                ultraChartNAV.Axis.Y.Extent = 38;
                ultraChartNAV.Axis.X.Extent = 55;

                ultraChartNAV.TitleTop.Text = "NAV";

                max = Math.Round(Convert.ToDouble(fundSnapShotData.Tables["REFundSnapNavTable"].Compute("MAX(NAV)", "")), 2);
                min = Math.Round(Convert.ToDouble(fundSnapShotData.Tables["REFundSnapNavTable"].Compute("MIN(NAV)", "")), 2);
                // The rounded spread is cut into four steps. The range then runs from one step
                // below the minimum to five steps above it. Example: max 12.80 and min 12.00 give
                // a spread of 0.80 and an interval of 0.20, so RangeMax becomes 12.00 + 1.00 =
                // 13.00 and RangeMin 11.80, six ticks of 0.20.
                spread = max - min;
                interval = Math.Round(spread / 4, 2);
                // A flat series, or one whose spread is under about 0.02, rounds the
                // quarter-spread to zero. Using 0.01 keeps the tick interval and range non-zero;
                // if every NAV is 10.00, the range becomes 9.99 to 10.05.
                if (interval == 0)
                {
                    interval = .01;
                }
                max = (interval * 5) + min;
                min = min - interval; 

                // The custom range type makes the chart use the RangeMin and RangeMax set below
                // rather than scaling from the data.
                ultraChartNAV.Axis.Y.RangeType = Infragistics.UltraChart.Shared.Styles.AxisRangeType.Custom;

                ultraChartNAV.Axis.Y.TickmarkStyle = Infragistics.UltraChart.Shared.Styles.AxisTickStyle.Smart;
                ultraChartNAV.Axis.Y.TickmarkInterval = interval;
                ultraChartNAV.Axis.Y.RangeMax = max;
                ultraChartNAV.Axis.Y.RangeMin = min;

                // The format pads to at least two integer digits and two decimals, so 9.5 prints
                // as 09.50.
                ultraChartNAV.Axis.Y.Labels.ItemFormatString = "<DATA_VALUE:00.00>";

                // The custom skin is given one paint element for the plotted data.
                ultraChartNAV.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
                ultraChartNAV.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(138, 234, 167)));


                ultraChartNAV.DataBind();
            }
            else
            {
                ultraChartNAV.Visible = false;
            }
        }

        /// <summary>
        /// Writes the box on every call: it clears it when the table is empty or the objective is
        /// DBNull, unlike the other row-0 setters, which leave boxes untouched.
        /// </summary>
        private void SetFundObjective()
        {
            // The && stops before row 0 is read when the table is empty, so an empty table clears
            // the box instead of throwing.
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows.Count > 0 && fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Objective"] != DBNull.Value)
            {
                txtFundObjective.Text = Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Objective"]);
            }
            else
            {
                txtFundObjective.Text = "";
            }
        }

        /// <summary>
        /// Fills the headline labels: NAV with its change from the previous NAV, last dividend,
        /// last bonus, low and high NAV, and the returns date. The AMC and registrar blocks come
        /// first because each checks for an empty table itself; everything after the early return
        /// assumes row 0 exists.
        /// </summary>
        private void SetOtherInformation()
        {
            double per = 0.0;
            double nav = 0.0;
            double navDiff = 0.0;

            SetAMCInformation();
            SetRegistrarInformation();
            // A fund with no snapshot row has nothing more to set.
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows.Count == 0)
            {
                return;
            }
            // Only the text of the NAV label is set here; its colour is set further down from the
            // sign of the change.
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAV"] != DBNull.Value)
            {
                nav = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAV"]);
                // The NAV is appended using double's default ToString, so it shows as many
                // decimals as the value has; 12.5 appears as "Rs.12.5".
                lblFundPerformance.Text = "Rs." + nav;
            }
            else
            {
                lblFundPerformance.Text = "NAV N.A.";
            }
            // A DBNull difference leaves navDiff at 0, which sends a present NAV into the
            // no-change branch below.
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAvDiff"] != DBNull.Value)
            {
                navDiff = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAvDiff"]);
            }

            // Convert.ToString turns a DBNull fund name into an empty label rather than throwing.
            lblFundName.Text = Convert.ToString(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["Fund"]);

            //Working with the Change field from Previous
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAV"] != DBNull.Value)
            {
                // The arrow image, the colours and the sign of the change all follow the sign of
                // navDiff. Each branch appends to whatever text the change label already holds.
                if (navDiff > 0.0)
                {
                    imgUpDown.ImageUrl = @"images\up.jpg";
                    // Percent change is the difference relative to the previous NAV. For example, a
                    // diff of 0.25 on a NAV of 12.50 (12.25 before) gives 2.04%.
                    per = Math.Round((navDiff * 100) / (nav - navDiff), 2);
                    // += keeps the label's existing text as a prefix. The difference is read again
                    // from the row rather than taken from navDiff.
                    lblChngFromPrev.Text += " " + Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAvDiff"]);
                    lblChngFromPrev.Text = lblChngFromPrev.Text + " (" + per + "%)";
                    lblChngFromPrev.ForeColor = System.Drawing.Color.Green;
                    lblFundPerformance.ForeColor = System.Drawing.Color.Green;
                }
                else if (navDiff < 0)
                {
                    imgUpDown.ImageUrl = @"images\down.jpg";
                    // The same formula handles a fall: a diff of -0.25 on a NAV of 12.00 (12.25
                    // before) gives -2.04%.
                    per = Math.Round((navDiff * 100) / (nav - navDiff), 2);
                    lblChngFromPrev.Text += " " + Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAvDiff"]);
                    lblChngFromPrev.Text = lblChngFromPrev.Text + " (" + per + "%)";
                    lblChngFromPrev.ForeColor = System.Drawing.Color.Red;
                    lblFundPerformance.ForeColor = System.Drawing.Color.Red;
                }
                else if (navDiff == 0)
                {
                    imgUpDown.ImageUrl = @"images\both.jpg";
                    // With no change the divisor is nav itself, which equals nav - navDiff because
                    // navDiff is 0. The result is 0 for any non-zero NAV.
                    per = Math.Round((navDiff * 100) / nav, 2);
                    // NAvDiff may be null here (no previous NAV), so the change shown is navDiff.
                    lblChngFromPrev.Text += " " + navDiff;
                    lblChngFromPrev.Text = lblChngFromPrev.Text + " (" + per + "%)";
                    lblChngFromPrev.ForeColor = System.Drawing.Color.Black;
                    lblFundPerformance.ForeColor = System.Drawing.Color.Black;
                }
                // Only NAV was checked for DBNull, so CurrentNAVDate must hold a date whenever NAV
                // does; Convert.ToDateTime throws InvalidCastException on DBNull.
                lblNavDate.Text = Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["CurrentNAVDate"]).ToString("dd/MM/yy");
            }
            else
            {
                // Without a NAV the arrow image and change label are left as they were, and only
                // the date label reports N.A.
                lblNavDate.Text = "NAVDate N.A.";
            }
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["DiviAmou"] != DBNull.Value)
            {
                // The amount is followed by its record date in brackets, so 1.5 shows as "Rs. 1.5"
                // and then the date. Only DiviAmou is checked, so RecordDate must be set whenever
                // it is.
                lblLastDividend.Text = "Rs. " + Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["DiviAmou"]) + " (" + Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["RecordDate"]).ToString("dd/MM/yy") + ")";
            }
            else
            {
                lblLastDividend.Text = "N.A.";
            }
            // The second ratio value alone decides the branch. The first value and lbRecordDate
            // are then read without a check, and both conversions throw on DBNull, so all three
            // must be set together. The output reads like "1 : 2" followed by the record date.
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["BonuRatiSecoValu"] != DBNull.Value)
            {
                lblLastBonus.Text = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["BonuRatiFirsValu"]) + " : " +
                                                    Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["BonuRatiSecoValu"]) +
                                                    " (" + Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["lbRecordDate"]).ToString("dd/MM/yy") + ")";
            }
            else
            {
                lblLastBonus.Text = "N.A.";
            }
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["MinNAV"] != DBNull.Value)
            {
                // The low NAV pairs MinNAV with wlNavDate, and the high NAV below pairs MaxNAV
                // with NAVDate. As with the dividend, each date must be present whenever its value
                // is.
                lblLowNAV.Text = "Rs. " + Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["MinNAV"]) + " (" + Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["wlNavDate"]).ToString("dd/MM/yy") + ")";
            }
            else
            {
                lblLowNAV.Text = "N.A.";
            }
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["MaxNAV"] != DBNull.Value)
            {
                lblHighNAV.Text = "Rs. " + Convert.ToDouble(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["MaxNAV"]) + " (" + Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["NAVDate"]).ToString("dd/MM/yy") + ")";
            }
            else
            {
                lblHighNAV.Text = "N.A.";
            }
            // This is the only dated label that checks its own date column, so a missing return
            // date shows N.A. instead of failing.
            if (fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["ReturnAsOnDate"] != DBNull.Value)
            {
                lblReturnDate.Text = Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapShotTable"].Rows[0]["ReturnAsOnDate"]).ToString("dd/MM/yy");
            }
            else
            {
                lblReturnDate.Text = "N.A.";
            }
        }

        /// <summary>
        /// Binds the dividend history grid, then captions, aligns and formats its columns. The
        /// table must contain RecoDate, DiviRate and DiviAmou, because each one is looked up by key
        /// and used directly.
        /// </summary>
        private void SetDividendHistory()
        {
            grdDividendHistory.DataSource = fundSnapShotData.Tables["DividendHistoryTable"];
            grdDividendHistory.DataBind();

            // Band 0 is read after DataBind, when the bound table's columns can be found by key.
            dividendHistoryBand = grdDividendHistory.DisplayLayout.Bands[0];

            dividendHistoryBand.Columns.FromKey("RecoDate").Header.Caption = "Record Date";
            dividendHistoryBand.Columns.FromKey("DiviRate").Header.Caption = "Dividend Rate";
            dividendHistoryBand.Columns.FromKey("DiviAmou").Header.Caption = "Dividend Amount";
            dividendHistoryBand.Columns.FromKey("RecoDate").Format = "dd/MM/yyyy";
            dividendHistoryBand.Columns.FromKey("DiviRate").CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            dividendHistoryBand.Columns.FromKey("DiviAmou").CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            dividendHistoryBand.Columns.FromKey("DiviRate").Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            dividendHistoryBand.Columns.FromKey("DiviAmou").Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            // The six-decimal format pads to three integer digits, so 2.5 shows as 002.500000.
            dividendHistoryBand.Columns.FromKey("DiviRate").Format = "000.000000";
            dividendHistoryBand.Columns.FromKey("DiviAmou").Format = "000.000000";
        }

        /// <summary>
        /// Binds the company holdings grid, hides its id and date columns and builds the pie chart.
        /// It then sets the as-on date label and the top-holdings summary. The first rows are taken
        /// as they come, so the table's row order decides which companies count as the top five.
        /// </summary>
        private void SetCompanyInformation()
        {
            grdCompanyAllocation.DataSource = fundSnapShotData.Tables["REFundCompanyWiseTable"];
            grdCompanyAllocation.DataBind();

            fundCompanyBand = grdCompanyAllocation.DisplayLayout.Bands[0];

            // The ids and the date stay in the grid's data but are not displayed; the date appears
            // in lblAssetDate instead.
            fundCompanyBand.Columns.FromKey("FundID").Hidden = true;
            fundCompanyBand.Columns.FromKey("CompID").Hidden = true;
            fundCompanyBand.Columns.FromKey("InduSectID").Hidden = true;
            fundCompanyBand.Columns.FromKey("AsOnDate").Hidden = true;
            fundCompanyBand.Columns.FromKey("CompShorName").Header.Caption = "Company";
            fundCompanyBand.Columns.FromKey("MarkValu").Header.Caption = "Value(Cr.)";
            fundCompanyBand.Columns.FromKey("PercHold").Header.Caption = "Asset%";
            // The two-digit format shows 7.5 as 07.50.
            fundCompanyBand.Columns.FromKey("PercHold").Format = "00.00";
            fundCompanyBand.Columns.FromKey("InduSect").Header.Caption = "Industry";
            fundCompanyBand.Columns.FromKey("PercHold").Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            fundCompanyBand.Columns.FromKey("MarkValu").Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            fundCompanyBand.Columns.FromKey("PercHold").CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            fundCompanyBand.Columns.FromKey("MarkValu").CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;

            // The chart is built from the same table before the labels below are set. Page_Load
            // also calls it on postback without going through this method.
            SetCompanyChartData();

            if (fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows.Count > 0)
            {
                // Taken from row 0, so that row's AsOnDate must hold a date.
                lblAssetDate.Text = "Asset Allocation ( as on " + Convert.ToDateTime(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[0]["AsOnDate"]).ToString("dd/MM/yy") + " )";
            }
            else
            {
                lblAssetDate.Text = "Asset Allocation ( as on ...)";
            }


            // With five or more rows, both figures are plain sums over the first five rows. Values
            // of 10, 8, 6, 5 and 4 crores at 5, 4, 3, 2 and 2 percent give "Rs. 33 crores (16%)".
            if (fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows.Count >= 5)
            {
                top5Holdings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[0]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[1]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[2]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[3]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[4]["MarkValu"]);
                top5HoldingsPercent = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[0]["PercHold"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[1]["PercHold"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[2]["PercHold"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[3]["PercHold"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[4]["PercHold"]);
                lblTopHoldings.Text = "Rs. " + top5Holdings + " crores (" + top5HoldingsPercent + "%)";
            }
            else if (fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows.Count >= 4)
            {
                // With one to four rows each branch sums MarkValu over every row. The percent is a
                // Compute over the whole table, rounded to two places, so both figures cover all
                // listed holdings. Two rows of 10 and 8 crores at 5.25 and 4.5 percent give "Rs.
                // 18 crores (9.75%)".
                top5Holdings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[0]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[1]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[2]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[3]["MarkValu"]);
                totalHoldings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Compute("Sum(PercHold)", ""));
                top5HoldingsPercent = Math.Round(totalHoldings, 2);
                lblTopHoldings.Text = "Rs. " + top5Holdings + " crores (" + top5HoldingsPercent + "%)";
            }
            else if (fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows.Count >= 3)
            {
                top5Holdings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[0]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[1]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[2]["MarkValu"]);
                totalHoldings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Compute("Sum(PercHold)", ""));
                top5HoldingsPercent = Math.Round(totalHoldings, 2);
                lblTopHoldings.Text = "Rs. " + top5Holdings + " crores (" + top5HoldingsPercent + "%)";
            }
            else if (fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows.Count >= 2)
            {
                top5Holdings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[0]["MarkValu"]) +
                                        Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[1]["MarkValu"]);
                totalHoldings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Compute("Sum(PercHold)", ""));
                top5HoldingsPercent = Math.Round(totalHoldings, 2);
                lblTopHoldings.Text = "Rs. " + top5Holdings + " crores (" + top5HoldingsPercent + "%)";
            }
            else if (fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows.Count >= 1)
            {
                top5Holdings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows[0]["MarkValu"]);
                // With fewer than five rows the share is that of all the fund's holdings listed.
                totalHoldings = Convert.ToDouble(fundSnapShotData.Tables["REFundCompanyWiseTable"].Compute("Sum(PercHold)", ""));
                top5HoldingsPercent = Math.Round(totalHoldings, 2);
                lblTopHoldings.Text = "Rs. " + top5Holdings + " crores (" + top5HoldingsPercent + "%)";
            }
            else
            {
                // With no holdings the totals are reset and the label is cleared.
                top5Holdings = 0.0;
                top5HoldingsPercent = 0.0;
                lblTopHoldings.Text = "";
            }



        }

        /// <summary>
        /// Binds the company table to the pie chart. When the table has rows, the chart is styled
        /// and coloured; when it is empty, the chart is hidden. It rebinds on every call, which
        /// Page_Load depends on after a postback.
        /// </summary>
        private void SetCompanyChartData()
        {
            // Binding happens before the row check, so an empty table is still bound before the
            // chart is hidden.
            ultraChartCompany.DataSource = fundSnapShotData.Tables["REFundCompanyWiseTable"];
            ultraChartCompany.DataBind();
            if (fundSnapShotData.Tables["REFundCompanyWiseTable"].Rows.Count > 0)
            {

                ultraChartCompany.Visible = true;
                // Of the company columns this page names, only PercHold is left in the chart data,
                // so slice sizes come from the holding percent.
                ultraChartCompany.Data.IncludeColumn("FundID", false);
                ultraChartCompany.Data.IncludeColumn("CompID", false);
                ultraChartCompany.Data.IncludeColumn("InduSectID", false);
                ultraChartCompany.Data.IncludeColumn("CompShorName", false);
                ultraChartCompany.Data.IncludeColumn("InduSect", false);
                ultraChartCompany.Data.IncludeColumn("MarkValu", false);
                ultraChartCompany.Data.IncludeColumn("AsOnDate", false);
                // Zero extents give the axes no space.
                ultraChartCompany.Axis.X.Extent = 0;
                ultraChartCompany.Axis.Y.Extent = 0;
                // The legend takes 35 percent of the chart's span.
                ultraChartCompany.Legend.SpanPercentage = 35;
                ultraChartCompany.Data.ZeroAligned = false;
                ultraChartCompany.Data.SwapRowsAndColumns = false;
                // Tooltips appear as the mouse moves over the chart.
                ultraChartCompany.Tooltips.Display = Infragistics.UltraChart.Shared.Styles.TooltipDisplay.MouseMove;

                ultraChartCompany.PieChart.Labels.LeaderDrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Solid;
                ultraChartCompany.PieChart.Labels.LeaderEndStyle = Infragistics.UltraChart.Shared.Styles.LineCapStyle.ArrowAnchor;

                //Setting the Others category percent as 0 helps in avoiding the clubbing together of data points with slice size less than 3%


                ultraChartCompany.PieChart.OthersCategoryPercent = 0.0;

                ultraChartCompany.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
                // Eleven custom colours are added to the skin for the slices.
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(138, 234, 167)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 207, 0)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 84, 0)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(2, 117, 206)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(254, 240, 182)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(3, 212, 67)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 168, 0)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(217, 166, 253)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(0, 174, 255)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 252, 0)));
                ultraChartCompany.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 0, 156)));
            }
            else
            {
                ultraChartCompany.Visible = false;
            }
            // This is set after both branches, so leader lines are turned off whichever branch
            // ran.
            ultraChartCompany.PieChart.Labels.LeaderLinesVisible = false;
        }

        /// <summary>
        /// Binds the sector grid, hides its ids and date and builds the sector pie. It then fills
        /// the as-on date label and the top-sectors summary, again taking the table's row order as
        /// given.
        /// </summary>
        private void SetSectorInformation()
        {
            grdSectorAllocation.DataSource = fundSnapShotData.Tables["REFundSnapSectorTable"];
            grdSectorAllocation.DataBind();

            fundSectorBand = grdSectorAllocation.DisplayLayout.Bands[0];

            fundSectorBand.Columns.FromKey("FundID").Hidden = true;
            fundSectorBand.Columns.FromKey("PercHold").Header.Caption = "Asset%";
            fundSectorBand.Columns.FromKey("PercHold").Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            fundSectorBand.Columns.FromKey("PercHold").CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            fundSectorBand.Columns.FromKey("InduSect").Header.Caption = "Sector";
            fundSectorBand.Columns.FromKey("InduSectID").Hidden = true;
            fundSectorBand.Columns.FromKey("AsOnDate").Hidden = true;

            SetSectorChartData();

            if (fundSnapShotData.Tables["REFundSnapSectorTable"].Rows.Count > 0)
            {
                // Read from row 0 because AsOnDate is hidden in the grid; that cell must hold a
                // date.
                lblAssetDateSector.Text = "Asset Allocation ( as on " + Convert.ToDateTime(fundSnapShotData.Tables["REFundSnapSectorTable"].Rows[0]["AsOnDate"]).ToString("dd/MM/yy") + " )";
            }
            else
            {
                lblAssetDateSector.Text = "Asset Allocation ( as on ...)";
            }

            // The label shows the plain sum of PercHold over the first three rows, or over all
            // rows when there are only one or two. Rows of 20, 15 and 10 show "45%".
            if (fundSnapShotData.Tables["REFundSnapSectorTable"].Rows.Count >= 3)
            {
                top3Sectors = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Rows[0]["PercHold"]) +
                                       Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Rows[1]["PercHold"]) +
                                       Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Rows[2]["PercHold"]);
                totalSectors = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Compute("Sum(PercHold)", ""));
                top3SectorsPercent = Math.Round((top3Sectors * 100) / totalSectors, 2);
                lblTopSector.Text = top3Sectors + "%";
            }
            else if (fundSnapShotData.Tables["REFundSnapSectorTable"].Rows.Count >= 2)
            {
                top3Sectors = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Rows[0]["PercHold"]) +
                                       Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Rows[1]["PercHold"]);
               
                totalSectors = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Compute("Sum(PercHold)", ""));
                top3SectorsPercent = Math.Round((top3Sectors * 100) / totalSectors, 2);
                lblTopSector.Text = top3Sectors + "%";
            }
            else if (fundSnapShotData.Tables["REFundSnapSectorTable"].Rows.Count >= 1)
            {
                top3Sectors = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Rows[0]["PercHold"]);
               
                totalSectors = Convert.ToDouble(fundSnapShotData.Tables["REFundSnapSectorTable"].Compute("Sum(PercHold)", ""));
                top3SectorsPercent = Math.Round((top3Sectors * 100) / totalSectors, 2);
                lblTopSector.Text = top3Sectors + "%";
            }
            else
            {
                // With no sectors the totals are reset and the label is cleared.
                top3Sectors = 0.0;
                top3SectorsPercent = 0.0;
                lblTopSector.Text = "";
            }
        }

        /// <summary>
        /// Follows the same pattern as SetCompanyChartData for the sector table. It binds first;
        /// with rows, it keeps PercHold as the only value column this page names and styles the
        /// pie, and with none, it hides the chart. Page_Load calls it again on every postback.
        /// </summary>
        private void SetSectorChartData()
        {
            ultraChartSector.DataSource = fundSnapShotData.Tables["REFundSnapSectorTable"];
            ultraChartSector.DataBind();
            if (fundSnapShotData.Tables["REFundSnapSectorTable"].Rows.Count > 0)
            {
                ultraChartSector.Visible = true;
                ultraChartSector.Data.IncludeColumn("FundID", false);
                ultraChartSector.Data.IncludeColumn("InduSect", false);
                ultraChartSector.Data.IncludeColumn("InduSectID", false);
                ultraChartSector.Data.IncludeColumn("AsOnDate", false);
                ultraChartSector.Axis.X.Extent = 0;
                ultraChartSector.Axis.Y.Extent = 0;
                ultraChartSector.Legend.SpanPercentage = 35;
                ultraChartSector.Data.ZeroAligned = false;
                ultraChartSector.Data.SwapRowsAndColumns = false;
                ultraChartSector.Tooltips.Display = Infragistics.UltraChart.Shared.Styles.TooltipDisplay.MouseMove;
                ultraChartSector.PieChart.Labels.LeaderDrawStyle = Infragistics.UltraChart.Shared.Styles.LineDrawStyle.Solid;
                ultraChartSector.PieChart.Labels.LeaderEndStyle = Infragistics.UltraChart.Shared.Styles.LineCapStyle.ArrowAnchor;

                //Setting the Others category percent as 0 helps in avoiding the clubbing together of data points with slice size less than 3%
                ultraChartSector.PieChart.OthersCategoryPercent = 0.0;

                ultraChartSector.PieChart.BreakAllSlices = true;

                ultraChartSector.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(138, 234, 167)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 207, 0)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 84, 0)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(2, 117, 206)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(254, 240, 182)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(3, 212, 67)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 168, 0)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(217, 166, 253)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(0, 174, 255)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 252, 0)));
                ultraChartSector.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(System.Drawing.Color.FromArgb(255, 0, 156)));
            }
            else
            {
                ultraChartSector.Visible = false;
            }
        }

        private void ultraChartBenchmarkReturns_ChartDataClicked(object sender, Infragistics.UltraChart.Shared.Events.ChartDataEventArgs e)
        {

        }


        private void rdoAbsolute_CheckedChanged(object sender, System.EventArgs e)
        {
            
        }

        private void rdoCAGR_CheckedChanged(object sender, System.EventArgs e)
        {
            

        }
        /// <summary>
        /// Gives each dividend grid column a vertically centred header, 3-pixel padding on both
        /// sides and ellipsis for long text, then styles it by type name. Decimal and double
        /// columns are right-aligned at 35 percent width, and dates right-aligned at 30 percent, so
        /// one date and two numeric columns add up to 100 percent.
        /// </summary>
        private void grdDividendHistory_InitializeLayout(object sender, LayoutEventArgs e)
        {
            foreach (UltraGridColumn col in grdDividendHistory.Columns)
            {
                col.Header.Style.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Middle;
                col.Header.Style.Padding.Right = System.Web.UI.WebControls.Unit.Pixel(3);
                col.CellStyle.Padding.Right = System.Web.UI.WebControls.Unit.Pixel(3);
                col.Header.Style.Padding.Left = System.Web.UI.WebControls.Unit.Pixel(3);
                col.CellStyle.Padding.Left = System.Web.UI.WebControls.Unit.Pixel(3);
                col.CellStyle.TextOverflow = TextOverflow.Ellipsis;
                // DataType is compared as the full .NET type name string, so a column of another
                // type, such as System.Int32, keeps only the padding and overflow settings above.
                switch (col.DataType)
                {
                    case "System.Decimal" :
                    case "System.Double":
                        col.CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Header.SelectedStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Width = System.Web.UI.WebControls.Unit.Percentage(35);
                        break;
                    case "System.DateTime":
                        col.CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Width = System.Web.UI.WebControls.Unit.Percentage(30);
                        col.Header.SelectedStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        break;
                }
                
                
            }
        }

        /// <summary>
        /// Applies the same base styling to the company grid. Numeric columns take 15 percent
        /// width; strings take 30 percent, left-aligned with an empty default value. Other types
        /// keep their defaults.
        /// </summary>
        private void grdCompanyAllocation_InitializeLayout(object sender, LayoutEventArgs e)
        {
			foreach (UltraGridColumn col in grdCompanyAllocation.Columns)
			{
				col.Header.Style.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Middle;
				col.Header.Style.Padding.Right = System.Web.UI.WebControls.Unit.Pixel(3);
				col.CellStyle.Padding.Right = System.Web.UI.WebControls.Unit.Pixel(3);
				col.Header.Style.Padding.Left = System.Web.UI.WebControls.Unit.Pixel(3);
				col.CellStyle.Padding.Left = System.Web.UI.WebControls.Unit.Pixel(3);
				col.CellStyle.TextOverflow = TextOverflow.Ellipsis;
                switch (col.DataType)
                {
                    case "System.Decimal":
                    case "System.Double":
                        col.CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Header.SelectedStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Width = System.Web.UI.WebControls.Unit.Percentage(15);
                        break;
                    case "System.String":
                        col.CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                        col.Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                        col.DefaultValue = "";
                        col.Width = System.Web.UI.WebControls.Unit.Percentage(30);
                        break;
                }
				
			}
        }
        /// <summary>
        /// In the sector grid, numeric columns take 30 percent and strings 70 percent, on both
        /// column and header style, so a numeric PercHold and a string InduSect together fill the
        /// width.
        /// </summary>
        private void grdSectorAllocation_InitializeLayout(object sender, LayoutEventArgs e)
        {        
			foreach (UltraGridColumn col in grdSectorAllocation.Columns)
			{
				col.Header.Style.VerticalAlign = System.Web.UI.WebControls.VerticalAlign.Middle;
				col.Header.Style.Padding.Right = System.Web.UI.WebControls.Unit.Pixel(3);
				col.CellStyle.Padding.Right = System.Web.UI.WebControls.Unit.Pixel(3);
				col.Header.Style.Padding.Left = System.Web.UI.WebControls.Unit.Pixel(3);
				col.CellStyle.Padding.Left = System.Web.UI.WebControls.Unit.Pixel(3);
				col.CellStyle.TextOverflow = TextOverflow.Ellipsis;
                switch (col.DataType)
                {
                    case "System.Decimal":
                    case "System.Double":
                        col.CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Header.SelectedStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
                        col.Width = System.Web.UI.WebControls.Unit.Percentage(30);
                        col.Header.Style.Width = System.Web.UI.WebControls.Unit.Percentage(30);
                        break;
                    case "System.String":
                        col.CellStyle.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                        col.Header.Style.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
                        col.DefaultValue = "";
                        col.Width = System.Web.UI.WebControls.Unit.Percentage(70);
                        col.Header.Style.Width = System.Web.UI.WebControls.Unit.Percentage(70);
                        break;
                }
				
			}
        }
    #endregion
    

        /// <summary>
        /// Redirects to the re-login page when the session has timed out.
        /// </summary>
        private void ValidateSession()
        {
            // A new session on a request that still carries an ASP.NET_SessionId cookie means the
            // browser held an earlier session that the server no longer has; this case is treated
            // as a timeout.
            if (Context.Session.IsNewSession)
            {
                string cookies = Request.Headers["Cookie"];
                if (null != cookies && cookies.IndexOf("ASP.NET_SessionId") >= 0)
                {
                    // Application state is shared by every user of the application, so this flag
                    // is global rather than per session. The key must already exist, because
                    // ToString on a missing entry throws NullReferenceException.
                    if (Application["IsSessionValid"].ToString() != "false")
                    {
                        // Response.Redirect with a single argument ends the response, so the
                        // assignment below runs only when no redirect happens.
                        Response.Redirect(@"ReLogin.aspx?mode=3");
                    }
                }
                Application["IsSessionValid"] = "true";
            }
        }
    }
}
