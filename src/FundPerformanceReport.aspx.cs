/*
 * Shows the session group's fund performance table in an Infragistics grid, with a
 * comparison-period dropdown and absolute/annualised radio buttons that reload the data. Every
 * request checks the session, shows the group name and sets which buttons are visible. Only the
 * first request fills the period dropdown, loads the grid and fills the report list and NAV
 * labels. GetData gets a DataTable through FundPerformance, using the DBName and GroupID session
 * values, binds it, turns fund names into snapshot links and keeps the table in ViewState. The
 * grid's layout event then hides, renames and formats columns by their position, and the other
 * handlers redirect or query again.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebGrid;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Infragistics.WebUI.UltraWebChart;
using Bralerio.Shared;
using Bralerio.Shared.VMGold.MF;
using Bralerio.Shared.Common.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Reports.CrystalViewer;
namespace Bralerio.Web.UI.MF
{
    public class FundPerformanceReport : System.Web.UI.Page
    {
        /// <summary>
        /// Set by GetGroupName from the common bridge and copied into lblCustName on every request.
        /// </summary>
        private string grpName = "";
        /// <summary>
        /// Filled by GetData on the first request or when the period or return type changes; on
        /// other postbacks Page_Load takes it back from ViewState.
        /// </summary>
        private DataTable FundData = null;
        /// <summary>
        /// Set by ShowButtons; true when this page is already the group's saved default page.
        /// </summary>
        private bool isHomePage = false;
        /// <summary>
        /// Page_Load sets this before ShowButtons, which reads it. chkDefaultPage_CheckedChanged
        /// reads it again to find the page index it saves.
        /// </summary>
        private string currentPage = "";
        /// <summary>
        /// Rows of the comparison-period lookup, bound to cmbDefualtPeriod with LookupDescription
        /// as text and LookupID as value.
        /// </summary>
        private DataTable dtComparePeriod = null;
        private ILookUpBridge iMFLookUpBridge = null;
        private DBParameters param = null;

        /// <summary>
        /// "Anu" or "Abs" is passed to GetReportDataTable. A new page object is built for each
        /// request, so every request starts from "Anu" until a handler changes it.
        /// </summary>
        private string returnType = "Anu";
        /// <summary>
        /// Period value used for the first load, before any dropdown choice. The handlers replace
        /// it with the dropdown's LookupID value.
        /// </summary>
        private string defaultRankPeriod = "W~1";
        private string qString = "";
        /// <summary>
        /// Read from the GroupID app setting; btntech is shown only when the session's group
        /// matches it.
        /// </summary>
        private string groupID = "";
        protected System.Web.UI.HtmlControls.HtmlTable Table2;
        protected System.Web.UI.HtmlControls.HtmlForm PortfolioSummary;
        protected HeaderControl HeaderControl1;
        protected System.Web.UI.WebControls.Label lblCustName;
        protected System.Web.UI.WebControls.DropDownList cmbDefualtPeriod;
        protected System.Web.UI.WebControls.RadioButton rdoAbs;
        protected System.Web.UI.WebControls.RadioButton rdoCAGR;
        protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdFundPerformance;
        protected System.Web.UI.HtmlControls.HtmlGenericControl frame1;
        protected System.Web.UI.WebControls.CheckBox chkDefaultPage;
        protected System.Web.UI.WebControls.Label lblLastUpdated;
        protected System.Web.UI.WebControls.Label lblNAV;
        protected System.Web.UI.WebControls.DropDownList cmbReports;
        protected System.Web.UI.WebControls.ImageButton btnGO;
        protected System.Web.UI.WebControls.Button btntech;
        protected System.Web.UI.WebControls.ImageButton btnChanLogi;
        protected System.Web.UI.WebControls.ImageButton btnChanPass;
        protected System.Web.UI.WebControls.ImageButton btnPDF;
        protected System.Web.UI.HtmlControls.HtmlImage imgPDF;
        protected System.Web.UI.WebControls.ImageButton btnLogOff;
        protected System.Web.UI.WebControls.ImageButton btnHome;

        /// <summary>
        /// Positions of the columns in the report table. InitializeLayout casts each column index
        /// to this enum, and MergeRow reads cells by it, so the order must match the column order
        /// of the data. The grid keys ("Fund Sub Category", "1 Year", "Ince.") differ from these
        /// names; only the positions are used.
        /// </summary>
        private enum ReportGridField : int
        {
            AMC = 0,
            FundName,
            NAV,
            NAVDate,
            AsOnDate,
            FundSubCategory,
            OneWeek,
            OneMth,
            ThreeMth,
            SixMth,
            OneYear,
            ThreeYrs,
            FiveYrs,
            Ince,
            FundType,
            InvestmentOption,
            Class,
            FundID,
            FundFullName,
            Category
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CommonFunctions cFun = new CommonFunctions();
            this.Page.Title = cFun.GetTitleName() + " - Fund Performance";

            // Runs first, so an expired session is sent to ReLogin before any Session value is
            // read.
            ValidateSession();
            GetGroupName();
            currentPage = "FundPerformance";
            // currentPage must already be set here, because ShowButtons passes it to
            // isCurrentPageDefault.
            ShowButtons();
            groupID = ConfigurationSettings.AppSettings["GroupID"].ToString();
            if (Session[SessionVariables.GroupID].ToString() == groupID)
            {
                btntech.Visible = true;
            }
            else
            {
                btntech.Visible = false;
            }
            
            // The dropdowns and grid keep their contents on postback, so data is only queried on
            // the first request or from the change handlers.
            if (!this.Page.IsPostBack)
            {
                GetDefaultRankingPeriod();
                GetData();
                GetDetails();
            }
            // Runs on every request, including the first, where GetData has just stored the table.
            if (this.ViewState["FundData"] != null)
            {
                FundData = (DataTable)this.ViewState["FundData"];
            }
            // Setting the client onclick lets the browser skip the postback when CheckCurrentPage
            // returns false.
            btnGO.Attributes.Add("onclick", "return CheckCurrentPage();");
        }

        #region Code generated by the Web Form Designer
        /// <summary>
        /// The handlers must be attached before base.OnInit, so that they are in place for the rest
        /// of the page lifecycle.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Only the grid layout event and the six image buttons are attached here. btntech and the
        /// radio, dropdown and checkbox handlers are protected and are not attached in this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.grdFundPerformance.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdFundPerformance_InitializeLayout);
            this.btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);
            this.btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
            this.btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
            this.btnPDF.Click += new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
            this.btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
            this.btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
        }
        #endregion

        /// <summary>
        /// Gets a common-library bridge through CommonFunctions and reads the group name for the
        /// session's DBName and GroupID. The finally block disposes the data configuration even
        /// when the call throws.
        /// </summary>
        private void GetGroupName()
        {
            CommonFunctions commfun = null;
            CreateDataConfig configData = null;
            try
            {
                configData = new CreateDataConfig();
                commfun = new CommonFunctions();
                ICommonLibBridge iCommonBridge = (ICommonLibBridge)commfun.GetBridgeObject(configData, BridgeFactoryClassList.CommonLibBridge);
                grpName = iCommonBridge.GetGroupName(Session[SessionVariables.DBName].ToString(), Convert.ToInt32(Session[SessionVariables.GroupID]));
                lblCustName.Text = grpName;
                
            }
            catch
            {
                throw;
            }
            finally
            {
                commfun = null;
                // configData stays null if its constructor threw, so Dispose is called only on a
                // built object.
                if (configData != null)
                    configData.DisposeDataConfigObject();
            }
        }

        /// <summary>
        /// Binds the report list with ReportName as text and ReportNo as value and selects the
        /// first entry. btnGO_Click later turns that value into a page name. It also fills the last
        /// NAV date and last-update labels for the session's database.
        /// </summary>
        private void GetDetails()
        {
            CommonFunctions commFun = new CommonFunctions();
            DataTable dt = commFun.FillCombo();
            cmbReports.DataSource = dt;
            cmbReports.DataTextField = "ReportName";
            cmbReports.DataValueField = "ReportNo";
            cmbReports.DataBind();
            cmbReports.SelectedIndex = 0;
            lblNAV.Text = "NAVs Updated Upto : " + commFun.GetLastNAV(Session[SessionVariables.DBName].ToString());
            lblLastUpdated.Text = commFun.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());
            commFun = null;
        }

        /// <summary>
        /// Loads the comparison-period lookup with an empty DBParameters and binds it to the period
        /// dropdown. This runs on the first request only; on later posts the dropdown keeps its
        /// items through its view state.
        /// </summary>
        private void GetDefaultRankingPeriod()
        {
            CreateDataConfig dataConfig = null;
            ILookUpBridge iMFLookUpBridge = null;
            LookUpBridgeFactory mflkpBrg = null;
            try
            {
                dataConfig = new CreateDataConfig();
                mflkpBrg = new LookUpBridgeFactory(dataConfig.GetDataConfigObject());
                iMFLookUpBridge = mflkpBrg.GetLookUpBridge();
                param = new DBParameters();
                this.dtComparePeriod = iMFLookUpBridge.LookUpData(MFLookUpType.MFComparisionPeriod, param);
                this.cmbDefualtPeriod.DataSource = this.dtComparePeriod;
                this.cmbDefualtPeriod.DataTextField = "LookupDescription";
                this.cmbDefualtPeriod.DataValueField = "LookupID";
                this.cmbDefualtPeriod.DataBind();
            }
            catch (SystemException err)
            {
                throw err;
            }
            finally
            {
                if (dataConfig != null)
                {
                    dataConfig.DisposeDataConfigObject();
                    dataConfig = null;
                }
                iMFLookUpBridge = null;
                mflkpBrg = null;
            }
        }

        /// <summary>
        /// Queries the report with the session database, group, current period and return type,
        /// binds the grid and stores the result in ViewState. The grid's InitializeLayout handler
        /// runs during binding.
        /// </summary>
        private void GetData()
        {
            FundPerformance oFundPerformance = new FundPerformance();
            FundData = oFundPerformance.GetReportDataTable(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]), defaultRankPeriod, returnType);
            // MergeRow and the first-row selection run only on a non-empty table, because Rows[0]
            // does not exist on an empty grid.
            if (FundData != null && FundData.Rows.Count > 0)
            {
                this.grdFundPerformance.DataSource = FundData;
                this.grdFundPerformance.DataBind();
                MergeRow();

                grdFundPerformance.Rows[0].Selected = true;
                grdFundPerformance.Rows[0].Activate();

            }
            else
            {
                // The empty or null result is still bound, so the grid shows no rows left from an
                // earlier query.
                this.grdFundPerformance.DataSource = FundData;
                this.grdFundPerformance.DataBind();
            }
            // A null result is stored too, so a later postback restores null into FundData.
            this.ViewState["FundData"] = FundData;
        }

        /// <summary>
        /// Registers a startup script that opens url in a fixed-size popup window. Because the key
        /// "FrameScript" is used, only the first registration in a request is output.
        /// </summary>
        private void PopUpReportDateFilter(string url)
        {
            string strscript = "<script language='javascript'>"
                    + "window.open('" + url
                    + "','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');"
                    + "</script>";
            this.Page.RegisterStartupScript("FrameScript", strscript);
        }

        /// <summary>
        /// Hides the helper columns, renames three captions, then sets padding and alignment on
        /// every column and sets format and width by data type and position. Each key given to
        /// FromKey must be a column name in the bound table.
        /// </summary>
        private void grdFundPerformance_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
        {
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("NAVDate").Hidden = true;
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("FundID").Hidden = true;
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("FundFullName").Hidden = true;
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("Fund Sub Category").Hidden = true;
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("FundType").Hidden = true;
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("Category").Hidden = true;
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("AsOnDate").Hidden = true;

            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("InvestmentOption").Header.Caption = "Investment Option";
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("1 Year").Header.Caption = "1 Yr";
            grdFundPerformance.DisplayLayout.Bands[0].Columns.FromKey("Ince.").Header.Caption = "Inception";

            foreach (UltraGridColumn col in this.grdFundPerformance.Columns)
            {
                // The cast succeeds for any index. Columns past the last enum member match no
                // width case and keep only the common styling.
                ReportGridField rptField = (ReportGridField)col.Index;
                col.Header.Style.Height = Unit.Pixel(40);
                col.Header.Style.VerticalAlign = VerticalAlign.Middle;
                col.Header.Style.Padding.Right = Unit.Pixel(3);
                col.CellStyle.Padding.Right = Unit.Pixel(3);
                col.Header.Style.Padding.Left = Unit.Pixel(3);
                col.CellStyle.Padding.Left = Unit.Pixel(3);
                col.CellStyle.TextOverflow = Infragistics.WebUI.UltraWebGrid.TextOverflow.Clip;
                // The column's data type string selects alignment and default value. Numbers are
                // right-aligned and strings are left-aligned.
                switch (col.DataType)
                {
                    case "System.Int16":
                    case "System.Int32":
                    case "System.Int64":
                        {
                            col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
                            col.Header.Style.HorizontalAlign = HorizontalAlign.Right;
                            col.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
                            // Integer columns default to 0, while decimal columns default to
                            // DBNull, so a missing return stays blank rather than showing as zero.
                            col.DefaultValue = 0;
                            break;
                        }

                    case "System.Double":
                    case "System.Decimal":
                        {

                            col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
                            col.Header.Style.HorizontalAlign = HorizontalAlign.Right;
                            col.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
                            col.DefaultValue = DBNull.Value;
                            // Example: a Decimal column at index 8 (ThreeMth) gets format "0.00"
                            // and 6% width, while index 2 (NAV) gets "0.0000" and 7%.
                            switch (rptField)
                            {
                                case ReportGridField.OneWeek:
                                case ReportGridField.OneMth:
                                case ReportGridField.ThreeMth:
                                case ReportGridField.SixMth:
                                case ReportGridField.OneYear:
                                case ReportGridField.ThreeYrs:
                                case ReportGridField.FiveYrs:
                                case ReportGridField.Ince:
                                    {
                                        col.Format = "0.00";
                                        col.Width = Unit.Percentage(6);
                                        break;
                                    }
                                case ReportGridField.NAV:
                                    {
                                        col.Format = "0.0000";
                                        col.Width = Unit.Percentage(7);
                                        break;
                                    }
                            }
                            break;
                        }

                    case "System.String":
                        {

                            col.CellStyle.HorizontalAlign = HorizontalAlign.Left;
                            col.Header.Style.HorizontalAlign = HorizontalAlign.Left;
                            col.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Left;
                            col.SelectedCellStyle.HorizontalAlign = HorizontalAlign.Left;
                            col.DefaultValue = "";
                            // Only FundName, AMC, InvestmentOption and Class get fixed widths;
                            // other string columns take the grid's default width.
                            switch (rptField)
                            {
                                case ReportGridField.FundName:
                                    {
                                        col.Width = Unit.Percentage(14);
                                        break;
                                    }
                                case ReportGridField.AMC:
                                    {
                                        col.Width = Unit.Percentage(9);
                                        break;
                                    }
                                case ReportGridField.InvestmentOption:
                                    {
                                        col.Width = Unit.Percentage(7);
                                        break;
                                    }
                                case ReportGridField.Class:
                                    {
                                        col.Width = Unit.Percentage(8);
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Has an empty body, so calling it from chkDefaultPage_CheckedChanged changes nothing.
        /// </summary>
        private void grdFundPerformance_SelectedRowsChange(object sender, Infragistics.WebUI.UltraWebGrid.SelectedRowsEventArgs e)
        {
        }

        /// <summary>
        /// cmbReports holds ReportNo values, which are converted to Int16 and mapped to a page URL
        /// by GetPageName.
        /// </summary>
        private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CommonFunctions commFun = new CommonFunctions();
            // The one-argument Response.Redirect ends the request, so the next line is not
            // reached.
            Response.Redirect(commFun.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
            commFun = null;
        }

        private void btnChanLogi_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("ChangeLogin.aspx");
        }

        private void btnChanPass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("ChangePassword.aspx");
        }

        /// <summary>
        /// Exports the "FundClass" report. ShowButtons hides btnPDF in both of its branches.
        /// </summary>
        private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            PDFExport PDF = new PDFExport();
            PDF.ExportReport("FundClass");
            PDF = null;
        }

        /// <summary>
        /// Abandon ends the session when the request finishes, and Clear empties its values at
        /// once, before the redirect to Login.
        /// </summary>
        private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Session.Abandon();
            Session.Clear();
            Response.Redirect("Login.aspx");
        }

        private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // HomePage is the page name stored at login or by chkDefaultPage_CheckedChanged.
            Response.Redirect(Session[SessionVariables.HomePage].ToString());
        }

        /// <summary>
        /// When this page is the saved default, or the checkbox was just ticked on this postback,
        /// the checkbox and Home are hidden and the login and password buttons are shown. Otherwise
        /// this is reversed. LogOff is always shown and the PDF controls are always hidden.
        /// </summary>
        private void ShowButtons()
        {
            CommonFunctions commonFun = new CommonFunctions();
            isHomePage = commonFun.isCurrentPageDefault(currentPage, Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]));
            // Page_Load runs after the posted checkbox value is loaded, so ticking the box changes
            // the buttons on that same postback.
            if (isHomePage || chkDefaultPage.Checked == true)
            {
                chkDefaultPage.Visible = false;
                btnHome.Visible = false;
                btnChanLogi.Visible = true;
                btnChanPass.Visible = true;
                btnLogOff.Visible = true;
                btnPDF.Visible = false;
                imgPDF.Visible = false;

            }
            else
            {
                chkDefaultPage.Visible = true;
                btnHome.Visible = true;
                btnChanLogi.Visible = false;
                btnChanPass.Visible = false;
                btnLogOff.Visible = true;
                btnPDF.Visible = false;
                imgPDF.Visible = false;

            }
            commonFun = null;
        }

        /// <summary>
        /// Saves this page's index as the group's default view, then points the session's HomePage
        /// at the matching page name so that Home redirects there.
        /// </summary>
        protected void chkDefaultPage_CheckedChanged(object sender, System.EventArgs e)
        {
            CommonFunctions commonFun = new CommonFunctions();
            commonFun.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]), commonFun.GetPageIndex(currentPage));
            Session[SessionVariables.HomePage] = commonFun.GetPageName(commonFun.GetPageIndex(currentPage));
            grdFundPerformance_SelectedRowsChange(grdFundPerformance, null);
            commonFun = null;
        }

        /// <summary>
        /// The returnType and defaultRankPeriod fields are reset to their defaults on each request,
        /// so the period is taken again from the dropdown's current choice.
        /// </summary>
        protected void rdoAbs_CheckedChanged(object sender, System.EventArgs e)
        {
            // If this runs while rdoAbs is unchecked, returnType keeps its "Anu" starting value.
            if (rdoAbs.Checked == true)
            {
                returnType = "Abs";
            }
            defaultRankPeriod = cmbDefualtPeriod.SelectedValue;
            GetData();
        }

        /// <summary>
        /// This handler mirrors rdoAbs_CheckedChanged.
        /// </summary>
        protected void rdoCAGR_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdoCAGR.Checked == true)
            {
                returnType = "Anu";
            }
            defaultRankPeriod = cmbDefualtPeriod.SelectedValue;
            GetData();
        }

        /// <summary>
        /// The period is updated here, and returnType is taken again from the ticked return type.
        /// </summary>
        protected void cmbDefualtPeriod_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only a non-null selection replaces the period; otherwise the "W~1" starting value is
            // used.
            if (cmbDefualtPeriod.SelectedValue != null)
            {
                defaultRankPeriod = cmbDefualtPeriod.SelectedValue.ToString();
            }
            returnType = rdoAbs.Checked ? "Abs" : "Anu";
            GetData();
        }

        /// <summary>
        /// Makes every fund name cell a link to FundSnapShot.aspx for its row. Example: FundName
        /// "Alpha Fund" with FundID 42 gives "@[Alpha Fund]FundSnapShot.aspx?FundID=42".
        /// </summary>
        private void MergeRow()
        {
            UltraGridCell cell = null;
            for (int rowCount = 0; rowCount < this.grdFundPerformance.Rows.Count; rowCount++)
            {
                cell = this.grdFundPerformance.Rows[rowCount].Cells[(int)ReportGridField.FundName];
                // The link text uses the "@[text]url" form and the URL takes the FundID column at
                // index 17, the FundID position in ReportGridField, so reordering the enum or the
                // result columns changes which value is sent.
                cell.TargetURL = "@[" + cell.Text + "]FundSnapShot.aspx?FundID=" + cell.Row.Cells[(int)ReportGridField.FundID].Text;
            }
        }


        /// <summary>
        /// A new session that arrives with an ASP.NET_SessionId cookie means the browser had an
        /// earlier session that has since ended, so the user is sent to ReLogin.aspx with mode=3. A
        /// first visit without the cookie continues.
        /// </summary>
        private void ValidateSession()
        {
            // using timeout mech

            if (this.Context.Session.IsNewSession)
            {
                string cookieHeader = Request.Headers["Cookie"];
                // The null check covers requests that carry no Cookie header at all.
                if ((null != cookieHeader) && (cookieHeader.IndexOf("ASP.NET_SessionId") >= 0))
                {
                    Response.Redirect("ReLogin.aspx?mode=3");
                }
            }
        }

        /// <summary>
        /// btntech is visible only for the group set in the GroupID app setting, so only that group
        /// sees this link to GroupMembers.aspx.
        /// </summary>
        protected void btntech_Click(object sender, EventArgs e)
        {
            Response.Redirect("GroupMembers.aspx");
        }

    }
}
