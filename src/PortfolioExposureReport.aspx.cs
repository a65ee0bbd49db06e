/*
 * Shows a portfolio exposure report as a grid and a doughnut chart. Page_Load first checks the
 * session, loads the group name and sets which buttons are visible. On the first request it fills
 * the report list and NAV labels, then queries the exposure table for the last NAV date. It stores
 * that table in ViewState, binds the grid, styles its last row as the total row and binds the
 * chart. On later postbacks the chart is rebound from the ViewState copy without querying again.
 * The fields currentPage and navUpToDate are shared state and must be set before ShowButtons and
 * the report query read them.
 */
using System;
using System.ComponentModel;
using System.Data;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.RECommon;
using Bralerio.AppServices.IBridge.VMGold.LookUp;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.Shared.VMGold.Common;
using Bralerio.Shared.VMGold.MF.Common;
using Bralerio.Shared.Web.VMGold;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// Summary description for PortfolioExposureReport.
	/// </summary>
	public class PortfolioExposureReport : System.Web.UI.Page
	{
        /// <summary>
        /// Set by GetGroupName from the bridge and shown in lblCustName.
        /// </summary>
        string grpName = "";
        #region grpFields
        /// <summary>
        /// The cast in grdPortExpo_InitializeLayout turns column indexes into these values, so
        /// their order must match the table's column order: Heading=0, SubHeading=1, Total=2,
        /// TotalPerc=3, Perc=4.
        /// </summary>
        private enum ReportGridField
        {
            Heading,
            SubHeading,
            Total,
            TotalPerc,
            Perc
        };
        #endregion grpFields

        /// <summary>
        /// Set by ShowButtons: true when the stored default page for this group is this page.
        /// </summary>
        bool isHomePage = false;
        /// <summary>
        /// The report rows. The last row is treated as the grand total: MergeRow styles it and
        /// GetChartData leaves it out.
        /// </summary>
        DataTable expoTable = null;
		/// <summary>
		/// Page key passed to isCurrentPageDefault and GetPageIndex. Page_Load assigns it before
		/// ShowButtons and before any event handler runs.
		/// </summary>
		string currentPage = "";	
		/// <summary>
		/// NAV date as dd/MM/yyyy. Only GetDetails sets it, so it is filled on the first request
		/// only.
		/// </summary>
		string navUpToDate = "";
        /// <summary>
        /// Group ID read from configuration; only users whose session group equals it see btntech.
        /// </summary>
        string groupID = "";
		
		#region WebControls
		protected System.Web.UI.HtmlControls.HtmlForm PortfolioSummary;
		protected HeaderControl HeaderControl1;
		protected System.Web.UI.WebControls.Label lblCustName;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdPortExpo;
		protected Infragistics.WebUI.UltraWebChart.UltraChart UltraChartExpo;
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
		#endregion WebControls

		#region PageEvents
		protected void Page_Load(object sender, System.EventArgs e)
		{
			
            // Runs first, so a request on an ended session is redirected before any session value
            // is read.
            ValidateSession();
            GetGroupName();
			currentPage = "PortfolioExposure";
            groupID = System.Configuration.ConfigurationSettings.AppSettings["GroupID"].ToString();
            CommonFunctions CF = new CommonFunctions();
            Page.Title = CF.GetTitleName() +" - Portfolio Exposure Report";
            if (Session[SessionVariables.GroupID].ToString() == groupID)
            {
                btntech.Visible = true;
            }
            else
            {
                btntech.Visible = false;
            }

            // Runs on every request because the result depends on the posted state of
            // chkDefaultPage.
            ShowButtons();
            // ViewState is empty on the first request, so that request builds the chart inside the
            // !IsPostBack block instead.
            if (ViewState["expoTable"] != null)
            {
                expoTable = (DataTable)ViewState["expoTable"];
                UltraChartExpo.DataSource = GetChartData();
                UltraChartExpo.DoughnutChart.Labels.Visible = true;
                // Column 0 is Percentage (slice size) and column 1 is TextField (label), matching
                // the column order GetChartData creates.
                UltraChartExpo.DoughnutChart.ColumnIndex = 0;
                UltraChartExpo.Data.RowLabelsColumn = 1;
                UltraChartExpo.DataBind();
                SetChartProperties();
               
            }
            if (!Page.IsPostBack)
			{

				// Must run before the query because it sets navUpToDate, which is passed as
				// NavUpTo.
				GetDetails();
				PortFolioExposure PF = new PortFolioExposure();
				PF.NavUpTo = navUpToDate;	
				expoTable = PF.GetReportDataTable(Convert.ToString(Session[SessionVariables.DBName]),Convert.ToString(Session[SessionVariables.GroupID]));
                if (expoTable != null)
                {
                    // Keeps the table across postbacks so the chart can be rebuilt without another
                    // query.
                    ViewState.Add("expoTable", expoTable);
                    grdPortExpo.DataSource = expoTable;
                    grdPortExpo.DataBind();
                    // Must follow DataBind, since it styles the last grid row and needs at least
                    // one row.
                    MergeRow();
                    UltraChartExpo.DataSource = GetChartData();
                    UltraChartExpo.DoughnutChart.Labels.Visible = true;
                    UltraChartExpo.DoughnutChart.ColumnIndex = 0;
                    UltraChartExpo.Data.RowLabelsColumn = 1;
                    UltraChartExpo.DataBind();
                    SetChartProperties();
                }
                else
                {
                    // With no data the grid is bound to null and the chart is neither bound nor
                    // styled.
                    grdPortExpo.DataSource = expoTable;
                    grdPortExpo.DataBind();
                }
			}
            // The GO click posts back only when the client-side CheckCurrentPage returns true.
            btnGO.Attributes.Add("onclick", "return CheckCurrentPage();");
		}

		override protected void OnInit(EventArgs e)
		{
			// Wires the event handlers before base.OnInit runs the rest of initialisation.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.grdPortExpo.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdPortExpo_InitializeLayout);
            this.btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
            this.btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
            this.btnPDF.Click += new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
            this.btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
            this.btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
            this.btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);
 
		}
		#endregion PageEvents

	

        #region Methods
        /// <summary>
        /// Gets a bridge through CommonFunctions, reads the group name for the session's database
        /// and group, and shows it. The finally block disposes the data config object even when the
        /// bridge call throws; catch only rethrows.
        /// </summary>
        private void GetGroupName()
        {
            CommonFunctions CF=null;
            CreateDataConfig objCDC = null;
            try
            {
                objCDC = new CreateDataConfig();
                CF= new CommonFunctions();
                ICommonLibBridge Bridge = (ICommonLibBridge)CF.GetBridgeObject(objCDC, Bralerio.AppServices.BridgeFactory.VMGold.MFWE.BridgeFactoryClassList.CommonLibBridge);
                grpName = Bridge.GetGroupName(Session[SessionVariables.DBName].ToString(), Convert.ToInt32(Session[SessionVariables.GroupID]));
                lblCustName.Text = grpName;
            }
            catch
            {
                throw;
            }
            finally
            {
                CF = null;
                if (objCDC != null)
                {
                    objCDC.DisposeDataConfigObject();
                }
            }
        }

		/// <summary>
		/// Fills the report drop-down (text ReportName, value ReportNo) and selects its first
		/// entry. Also fills the NAV and last-updated labels. The NAV string is parsed with the
		/// current culture, then rewritten as dd/MM/yyyy with the invariant culture for the report
		/// query.
		/// </summary>
		private void GetDetails()
		{
			
			
			CommonFunctions CF = new CommonFunctions();
			DataTable dt = CF.FillCombo();
			cmbReports.DataSource = dt;
			cmbReports.DataTextField = "ReportName";
			cmbReports.DataValueField = "ReportNo";
			cmbReports.DataBind();
			cmbReports.SelectedIndex = 0;
			string navUpTo = CF.GetLastNAV(Session[SessionVariables.DBName].ToString());			
			lblNAV.Text = "NAVs Updated Upto : " + navUpTo.ToString();
			navUpToDate = Convert.ToDateTime(navUpTo).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			lblLastUpdated.Text = CF.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());		
			CF=null;
		}

		/// <summary>
		/// Registers a startup script that opens the given url in a 500 by 350 window named
		/// newFrame. The fixed key "FrameScript" means only one such script is registered per page.
		/// </summary>
		private void PopUpReportDateFilter(string url)
		{
			string FrameScript =@"<script language='javascript'>window.open('"+ url +"','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');</script>";
			Page.RegisterStartupScript("FrameScript",FrameScript);
		}
		#endregion Methods

		#region GridEvents
		/// <summary>
		/// Hides Perc, which feeds only the chart, and renames three headers. It then styles every
		/// column by data type; string columns also use their position as a ReportGridField.
		/// </summary>
		private void grdPortExpo_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
		{
			
			grdPortExpo.DisplayLayout.Bands[0].Columns.FromKey("Perc").Hidden = true;
			grdPortExpo.DisplayLayout.Bands[0].Columns.FromKey("Heading").Header.Caption = "Category";
            grdPortExpo.DisplayLayout.Bands[0].Columns.FromKey("SubHeading").Header.Caption = "Class";
            grdPortExpo.DisplayLayout.Bands[0].Columns.FromKey("Total(%)").Header.Caption = "Portfolio Weight(%)";
		
			foreach(UltraGridColumn col in grdPortExpo.Columns)
			{
				// Indexes above 4 give enum values that match no case below, so those columns get
				// only the common styling.
				ReportGridField fieldInit = (ReportGridField)col.Index;

                col.Header.Style.Height = Unit.Pixel(40);
                col.Header.Style.VerticalAlign = VerticalAlign.Middle;
                col.Header.Style.Padding.Right = Unit.Pixel(3);
                col.CellStyle.Padding.Right = Unit.Pixel(3);
                col.Header.Style.Padding.Left = Unit.Pixel(3);
                col.CellStyle.Padding.Left = Unit.Pixel(3);
                col.CellStyle.TextOverflow = TextOverflow.Ellipsis;
			    // Integer columns default to 0, decimals to DBNull and 18% width, strings to "".
			    // If Total is decimal and TotalPerc is a string, the visible widths are
			    // 26+38+18+18=100 percent.
			    switch (col.DataType)
				{
					case "System.Int16":
					case "System.Int32":
					case "System.Int64":				
						col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
						col.Header.Style.HorizontalAlign = HorizontalAlign.Right;
						col.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
						col.DefaultValue = 0;
						break;
					case "System.Decimal":						
						col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
						col.Header.Style.HorizontalAlign = HorizontalAlign.Right;
						col.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
                        col.CellStyle.Padding.Right = Unit.Pixel(3);
                        col.Header.Style.Padding.Right = Unit.Pixel(3);
						col.DefaultValue = DBNull.Value;
                        col.Width = Unit.Percentage(18);
						break;
					case "System.String":						
						col.CellStyle.HorizontalAlign = HorizontalAlign.Left;
						col.Header.Style.HorizontalAlign = HorizontalAlign.Left;
						col.DefaultValue = "";

                        switch (fieldInit)
                        {
                            case ReportGridField.Heading:
                                col.Width = Unit.Percentage(26);
                                // Merging makes repeated category names in consecutive rows show
                                // as one cell.
                                col.MergeCells = true;
                                break;
                            case ReportGridField.SubHeading:
                                col.Width = Unit.Percentage(38);
                                break;
                            // TotalPerc is a string column but holds figures, so it is
                            // right-aligned like the numeric columns.
                            case ReportGridField.TotalPerc:
                                col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
                                col.Header.Style.HorizontalAlign = HorizontalAlign.Right;
                                col.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
                                col.CellStyle.Padding.Right = Unit.Pixel(3);
                                col.Header.Style.Padding.Right = Unit.Pixel(3);                                
                                col.Width = Unit.Percentage(18);
                                break;
                        }
               
						break;
					case "System.DateTime":				
							break;
				}
			}

		}

		#endregion GridEvents

		#region UltraWebGridNavigationBar
		/// <summary>
		/// Turns the selected ReportNo into a page name and redirects there. Convert.ToInt16 throws
		/// if the selected value is not a number.
		/// </summary>
		private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			CommonFunctions CF = new CommonFunctions();
			// Response.Redirect(url) ends the response, so the line after it does not run.
			Response.Redirect(CF.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
            CF = null;
		}

		private void btnChanLogi_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("ChangeLogin.aspx");
		}

		private void btnChanPass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			
			Response.Redirect("ChangePassword.aspx");
		}

        private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            PDFExport objDFExport = new PDFExport();
            // "PortExpo" is the key that tells PDFExport which report to export.
            objDFExport.ExportReport("PortExpo");
            objDFExport = null;
        }
		
		private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Abandons and clears the session before the redirect, so the next request starts a
			// new one.
			Session.Abandon();
			Session.Clear();
			Response.Redirect("Login.aspx");
		}

        private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            // HomePage comes from the session and is reset by chkDefaultPage_CheckedChanged when
            // this page becomes the default.
            Response.Redirect(Session[SessionVariables.HomePage].ToString());
		}
		#endregion UltraWebGridNavigationBar

		#region UserDefined_Functions
		/// <summary>
		/// When this page is the default, or the box was just ticked, it hides the checkbox and
		/// Home and shows the change-login and change-password buttons. Otherwise it does the
		/// reverse. Log off and PDF are shown in both cases.
		/// </summary>
		private void ShowButtons()
		{
			CommonFunctions CF = new CommonFunctions();
			isHomePage = CF.isCurrentPageDefault(currentPage,Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]));
			// Checked holds the posted value during Page_Load, so right after ticking the box the
			// page already acts as the default, before the change handler saves it.
			if (isHomePage || chkDefaultPage.Checked)
			{
				chkDefaultPage.Visible = false;
				btnHome.Visible = false;
				btnChanLogi.Visible = true;
				btnChanPass.Visible = true;
				btnLogOff.Visible = true;
                imgPDF.Visible = true;
				btnPDF.Visible = true;
			}
			else
			{
				chkDefaultPage.Visible = true;
				btnHome.Visible = true;
				btnChanLogi.Visible = false;
				btnChanPass.Visible = false;
				btnLogOff.Visible = true;
                btnPDF.Visible = true;
                imgPDF.Visible = true;
			}
            CF = null;
		}

        /// <summary>
        /// Marks the last grid row, the total row, with a background image and bold CSS. An empty
        /// grid would give index -1 here.
        /// </summary>
        private void MergeRow()
        {
            UltraGridRow myRow = null;
            myRow = grdPortExpo.Rows[grdPortExpo.Rows.Count - 1];
            myRow.Style.BackgroundImage = "images/grand_bg.gif";
            myRow.Style.CssClass = "trebeuchet11boldbg1";   
        }
     
        /// <summary>
        /// Builds the two-column chart source from every row except the last (total) row. It skips
        /// rows whose Perc is null or not above zero and relabels a "-" class as "Other". Example:
        /// Perc values 40, 0, 60 and a total row give chart rows 40 and 60. A table with only one
        /// row gives an empty chart.
        /// </summary>
        private DataTable GetChartData()
        {
            DataTable ChartTable = new DataTable();
            ChartTable.Columns.Add("Percentage", typeof(decimal));
            ChartTable.Columns.Add("TextField",typeof(string));
            DataRow row = null;
            for (int i = 0; i <= expoTable.Rows.Count - 2; i++)
            {
                if (expoTable.Rows[i]["Perc"] != System.DBNull.Value)
                {
                    if (Convert.ToDecimal(expoTable.Rows[i]["Perc"]) > 0)
                    {
                        row = ChartTable.NewRow();
                        row["Percentage"] = expoTable.Rows[i]["Perc"];
                        row["TextField"] = (expoTable.Rows[i]["SubHeading"].ToString() == "-") ? "Other" : expoTable.Rows[i]["SubHeading"];
                        ChartTable.Rows.Add(row);
                    }
                }
            }
            return ChartTable;
        }

        private void SetChartProperties()
        {
            // PaletteEmbedded makes the chart colour slices from the paint elements added below.
            UltraChartExpo.ColorModel.ModelStyle = ColorModels.PaletteEmbedded;
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(138, 234, 167)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 207, 0)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 84, 0)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(2, 117, 206)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(254, 240, 182)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(3, 212, 67)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 168, 0)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(217, 166, 253)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(0, 174, 255)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 252, 0)));
            UltraChartExpo.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 0, 156)));
        }
		#endregion

        /// <summary>
        /// Saves this page's index as the group's default view and points the session HomePage at
        /// the same page, so Home redirects here.
        /// </summary>
        protected void chkDefaultPage_CheckedChanged(object sender, System.EventArgs e)
        {

            CommonFunctions CF=new CommonFunctions();
            CF.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]), CF.GetPageIndex(currentPage));
            Session[SessionVariables.HomePage]=CF.GetPageName(CF.GetPageIndex(currentPage));
            CF = null;
        }

        private void ValidateSession()
        {
            // A new session whose request still carries an ASP.NET_SessionId cookie means the
            // earlier session has ended, so the user is sent to ReLogin with mode 3. A fresh visit
            // with no cookie goes on normally.
            if (Context.Session.IsNewSession)
            {
                string cookieHeader = Request.Headers["Cookie"];
                if ((null != cookieHeader) && (cookieHeader.IndexOf("ASP.NET_SessionId") >= 0))
                {

                    Response.Redirect("ReLogin.aspx?mode=3");

                }
            }
        }

        /// <summary>
        /// Reachable only by members of the configured group, since Page_Load hides btntech for
        /// everyone else.
        /// </summary>
        protected void btntech_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("GroupMembers.aspx");
        }
	}
}
