/*
 * Shows the gain/loss grid for the group held in session, surrounded by navigation, logout and PDF
 * buttons. Page_Load checks the session, puts the group name in the header label and sets button
 * visibility. On the first request only, it also fetches the report table and fills the reports
 * drop-down. GetData binds a view sorted by Sequence to the grid. The grid's InitializeLayout
 * handler hides helper columns, orders and captions the shown ones and builds a two-row header,
 * and MergeRow then restyles heading, total and folio rows by position. The XIRR checkbox feeds
 * both the query and the layout, so changing it reruns GetData.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI;
using Infragistics.WebUI.UltraWebGrid;
using Infragistics.WebUI.UltraWebChart;
using System.Configuration;

namespace Bralerio.Web.UI.MF
{
	public class GainLossReport : System.Web.UI.Page
	{
		#region Controls
		#region Declaration
		protected System.Web.UI.HtmlControls.HtmlTable Table2;
		protected System.Web.UI.HtmlControls.HtmlForm PortfolioSummary;
		protected Bralerio.Web.UI.MF.HeaderControl HeaderControl1;
		protected System.Web.UI.WebControls.Label lblCustName;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdGainLossReport;
		/// <summary>
		/// Read by the data query, by the XIRR column and header setup, and by the PDF export. Its
		/// change handler refetches and rebinds the grid.
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox chkCalCulateXIRR;
		/// <summary>
		/// In ShowButtons a checked box counts the same as this page already being the stored home
		/// page.
		/// </summary>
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
		#endregion
		#endregion
		
		#region Variables

		/// <summary>
		/// MergeRow walks this view with the same indexes as the grid rows, so it must be the exact
		/// view that was bound.
		/// </summary>
		private System.Data.DataView dvGainLossReport=null;
		private System.Data.DataTable gainLossReport=null;
		/// <summary>
		/// Filled by GetGroupName on every request and shown in lblCustName.
		/// </summary>
		private string grpName="";
		private bool isHomePage =false;
		/// <summary>
		/// Page key passed to isCurrentPageDefault and GetPageIndex. Page_Load sets it before
		/// ShowButtons runs, and handlers that fire after Page_Load rely on it too.
		/// </summary>
		private string currentPage="";
		/// <summary>
		/// Configured group ID. When the session's group equals it, the GroupMembers button is
		/// shown.
		/// </summary>
		private string groupID = "";

		#endregion
		
		#region Enumerations

		/// <summary>
		/// Values 0 to 12 follow the order InitializeLayout moves the visible columns into; 13
		/// onward name helper columns. Cells and columns are reached by casting these values to
		/// int, so a value must equal that column's index in the grid. Any index past 29 casts to a
		/// value that matches no case in the layout switches.
		/// </summary>
		private enum ReportGridField
		{
			Fund=0,
			FoliNumb=1,
			Days=2,
			AmountInvested=3,
			UnitsInvested=4,
			AvgCost=5,
			AmountRealized=6,
			Dividend=7,
			BalanceUnits=8,
			CurrNav=9,
			MarketValue=10,
			NettGainLoss=11,
			/// <summary>
			/// Only its number is used, so the case difference from the grid key XIRR has no
			/// effect.
			/// </summary>
			xirr=12,

			GrouID=13,
			GrouCode=14,
			Grouname=15,
			FoliID=16,
			AMCID=17,
			FundID=18,
			ShorName=19,
			membInde=20,
			membID=21,
			landLine=22,				
			Mobile=23,
			BusiEmai=24,
			ConsAddr=25,
			MembXirr=26,
			GroupXirr=27,
            			
			CurrNavDate=28,
			InvestedSince=29
		};
		#endregion
		
		#region Page_Load

		protected void Page_Load(object sender, System.EventArgs e)
		{

			CommonFunctions commFun = new CommonFunctions();
			this.Page.Title = commFun.GetTitleName()+" - Portfolio Gain-Loss Report";
            // The ToString calls throw if the setting or the session value is missing.
            groupID = ConfigurationSettings.AppSettings["GroupID"].ToString();
            if (Session[SessionVariables.GroupID].ToString() == groupID)
            {
                btntech.Visible = true;
            }
            else
            {
                btntech.Visible = false;
            }
            // A redirect here ends the request, so an expired session never reaches the
            // group-name, button and data lookups below.
            ValidateSession();
			GetGroupName();				
			// Must be set before ShowButtons, which passes it to isCurrentPageDefault.
			currentPage = "GainLoss";
			ShowButtons();
			// Data and drop-down are loaded only on the first request. Among postbacks, only the
			// XIRR checkbox handler reloads the grid.
			if (!this.Page.IsPostBack )
			{			
				GetData();
				GetDetails();
			}
			//To restrict more than one browser instance of same page opened
			btnGO.Attributes.Add("onclick", "return CheckCurrentPage();");
		}
		#endregion

		#region GetData

		/// <summary>
		/// Method to get datatable and bind to grid
		/// </summary>
        private void GetData()
        {
            GainLoss gainLoss = null;
            try
            {
                gainLoss= new GainLoss();
                // The XIRR flag goes into the query, so the returned table changes with the
                // checkbox, not only the shown columns.
                gainLossReport=gainLoss.GetReportDatatable(Convert.ToString(Session[SessionVariables.DBName]),Convert.ToString(Session[SessionVariables.GroupID]),chkCalCulateXIRR.Checked);
                if(gainLossReport!=null)
                {					
                    dvGainLossReport = new DataView(gainLossReport);
                    // Sequence sets the order of heading, detail and total rows. MergeRow treats
                    // the last row in this order as the grand total.
                    dvGainLossReport.Sort ="Sequence";
                    grdGainLossReport.DataSource=dvGainLossReport;
                    grdGainLossReport.DataBind();
                    // Runs after DataBind so the grid rows exist and match the view one for one.
                    MergeRow(dvGainLossReport);		
                }
                else
                {
                    // With no table, null is bound, which leaves the grid empty, and MergeRow is
                    // skipped.
                    grdGainLossReport.DataSource=gainLossReport;
                    grdGainLossReport.DataBind();
                }
            }
            catch
            {
                throw;
            }
        }
		#endregion 
	
		#region WebForm Designer generated code

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Handlers are wired in InitializeComponent before base.OnInit, so they are attached
			// for the rest of the page life cycle.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.grdGainLossReport.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdGainLossReport_InitializeLayout);
			this.btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
			this.btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
			this.btnPDF.Click += new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
			this.btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
			this.btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
			this.btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);

		}
		#endregion

		#region GetGroupName
		/// <summary>
		/// Method to get the Group Name using Group code
		/// </summary>
        private void GetGroupName()
        {
            CommonFunctions commFun = null;
            CreateDataConfig objDataConfig = null;
            try
            {
                objDataConfig = new CreateDataConfig();
                commFun = new CommonFunctions();
                // The group name comes from a bridge object created through CommonFunctions from
                // the CommonLibBridge entry of the factory list.
                Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge objBridge = (Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge)
                    commFun.GetBridgeObject(objDataConfig, Bralerio.AppServices.BridgeFactory.VMGold.MFWE.BridgeFactoryClassList.CommonLibBridge);
                // The group ID is converted to int here, while GetData passes it to the report
                // query as a string.
                grpName = objBridge.GetGroupName(Session[SessionVariables.DBName].ToString(), Convert.ToInt32(Session[SessionVariables.GroupID]));
                lblCustName.Text = grpName;
            }
            catch
            {
                throw;
            }
            finally
            {
                commFun = null;
                // The finally block releases the data config even when the lookup throws. The null
                // check covers a failure in its constructor.
                if (objDataConfig != null)
                    objDataConfig.DisposeDataConfigObject();
            }

        }
		#endregion
		
		#region GetDetails

		/// <summary>
		/// Method to get combobox list
		/// </summary>
		private void GetDetails()
		{
			CommonFunctions commFun=new CommonFunctions();
			// ReportName gives each item's text. ReportNo gives its value, which btnGO_Click
			// converts to Int16 and maps back to a page.
			System.Data.DataTable dt=commFun.FillCombo();
			cmbReports.DataSource= dt;
			cmbReports.DataTextField="ReportName";
			cmbReports.DataValueField="ReportNo";
			cmbReports.DataBind();
			cmbReports.SelectedIndex =0;
			// Both labels are read from the session's database and are set only on the first
			// request, together with the drop-down.
			lblNAV.Text="NAVs Updated Upto : "+ commFun.GetLastNAV(Session[SessionVariables.DBName].ToString());
			lblLastUpdated.Text=commFun.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());
			commFun=null;
		}
		#endregion
		
		#region MergeRows

		/// <summary>
		/// Sorts each view row into one of three kinds by its GrouID and MembInde values. Both 0
		/// means a total row. GrouID alone 0 means a heading row, whose Fund text spans the row.
		/// Any other row is a folio detail row, which gets a link to its ledger. Grid rows are
		/// reached by the view index j, so this relies on the grid being bound to the same view in
		/// the same order.
		/// </summary>
		private void MergeRow(DataView dv)
		{
			UltraGridCell ugAccountGroupName;
			UltraGridRow ugrRow;

			int intgrp = Convert.ToInt16(ReportGridField.Fund);
            // Counts every column in the band, hidden ones included. For example, with 14 columns
            // intLastCol is 12, and since intgrp is 0 the heading span becomes 13.
            int intLastCol = ((grdGainLossReport.DisplayLayout.Bands[0].Columns).Count) - 2;
			for(int j = 0; j<dv.Count;j++)
			{
				// The last total row in Sequence order is labelled as the grand total and gets its
				// own background and style. Every other total row is a plain total.
				if(Convert.ToInt32(dv[j]["GrouID"])==0 && Convert.ToInt32(dv[j]["MembInde"])==0)
				{
					ugrRow = grdGainLossReport.Rows[j];
					if(j==dv.Count-1)
					{
						ugrRow.Cells[0].Text="Grand Total : ";
						ugrRow.Style.BackgroundImage="images/grand_bg.gif";
						ugrRow.Style.CssClass="trebeuchet11boldbg1";
					}
					else
					{
						ugrRow.Cells[0].Text="Total : ";
						ugrRow.Style.CssClass="trebeuchet11bold";
					}
				}
				else if(Convert.ToInt32(dv[j]["GrouID"])==0)
				{
					ugAccountGroupName= grdGainLossReport.Rows[j].Cells[intgrp];
					ugAccountGroupName.Value= Convert.ToString(dv[j]["Fund"]);
					// Clearing Activated stops the heading cell from being activated like a data
					// cell.
					ugAccountGroupName.Activated = false;
					ugAccountGroupName.Style.CssClass="trebeuchet13black";
					ugAccountGroupName.Style.Height = Unit.Pixel(30);
					// The heading cell covers the row from the Fund column up to intLastCol, so
					// it reads as one wide title line.
					ugAccountGroupName.ColSpan = intLastCol - intgrp + 1;
					ugAccountGroupName.Text = Convert.ToString(dv[j]["Fund"]);	
					ugAccountGroupName.Style.HorizontalAlign = HorizontalAlign.Center;
					ugAccountGroupName.Style.Font.Bold=true;
				}
				else
				{
					// Both cell indexes come from ReportGridField, so the link reads FoliID from
					// the cell at index 16 and sets it on the folio cell at index 1.
					ugAccountGroupName= grdGainLossReport.Rows[j].Cells[(int)ReportGridField.FoliNumb];
                    // The link carries the hidden folio ID, while the cell still shows the folio number.
                    ugAccountGroupName.TargetURL = "FolioLedgerReport.aspx?Folio=" + ugAccountGroupName.Row.Cells[(int)ReportGridField.FoliID].Text;
					ugAccountGroupName.Title = "click here to view all transactions pertaining to this folio";
				}
			}
		}
		#endregion

		#region PopUpReportViewer

		/// <summary>
		/// Both popup helpers register their script under the key FrameScript, so only the first
		/// one registered in a request is emitted. Both open the window named newFrame, so a later
		/// popup reuses that window.
		/// </summary>
		private void PopUpReportViewer(string url)
		{			
			string strScript = "<script language='javascript'>window.open('"+url+"','newFrame',' resizable=yes,scrollbars =yes','_blank');</script>";									
			Page.RegisterStartupScript("FrameScript",strScript);	
		}
		#endregion

		#region PopUpReportDateFilter
        private void PopUpReportDateFilter(string url)
        {
            string strScript = "<script language='javascript'>window.open('" + url + "','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');</script>";
            Page.RegisterStartupScript("FrameScript", strScript);
        }
		#endregion

		#region grdGainLossReport_InitializeLayout

		/// <summary>
		/// Runs when the grid lays out its bound columns, which is why it can read the XIRR
		/// checkbox to decide the XIRR column. Every key looked up here without a null check must
		/// exist in the bound table, or FromKey's result is dereferenced as null. Only AbsRet,
		/// TotalInvestedNew, UnitsInvestedNew and DiviSweep are treated as optional.
		/// </summary>
		private void grdGainLossReport_InitializeLayout(object sender, LayoutEventArgs e)
		{
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("GrouID").Hidden=true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Hidden=true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Grouname").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("FoliID").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AMCID").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("FundID").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("ShorName").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("membInde").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("membID").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("ShorName").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("landLine").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Mobile").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("ConsAddr").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("MembXirr").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("GroupXirr").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Sequence").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("CurrNavDate").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("InvestedSince").Hidden = true;
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("DiviRe").Hidden = true;
            if (grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AbsRet") != null)
                grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AbsRet").Hidden = true;

            if (grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("TotalInvestedNew") != null)
                grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("TotalInvestedNew").Hidden = true;

            if (grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("UnitsInvestedNew") != null)
                grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("UnitsInvestedNew").Hidden = true;

            if (grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("DiviSweep") != null)
                grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("DiviSweep").Hidden = true;
            
            // These moves put the visible columns at indexes 0 to 12, the positions
            // ReportGridField and MergeRow use.
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Fund").Move(0);
            grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Move(1);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Days").Move(2);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AmountInvested").Move(3);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("UnitsInvested").Move(4);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AvgCost").Move(5);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AmountRealized").Move(6);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Dividend").Move(7);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("BalanceUnits").Move(8);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("CurrNav").Move(9);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("MarketValue").Move(10);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("NettGainLoss").Move(11);
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("XIRR").Move(12);
			
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Fund").Header.Caption="Fund Name";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Header.Caption="Folio No.";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Days").Header.Caption="Days Invtd.";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AmountInvested").Header.Caption="Amount";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("UnitsInvested").Header.Caption="Units";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AvgCost").Header.Caption="Avg. Cost";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("BalanceUnits").Header.Caption="Bal. Units";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("CurrNav").Header.Caption="NAV";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("MarketValue").Header.Caption="Mkt. Value";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("AmountRealized").Header.Caption="Withdrawals";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("Dividend").Header.Caption="Dividends";
			grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("NettGainLoss").Header.Caption="Nett Gain/Loss";
			// The column is hidden rather than left out, so its index stays 12 either way.
			if(chkCalCulateXIRR.Checked)
			{
				grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("XIRR").Hidden = false;
				grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("XIRR").Header.Caption="XIRR (%)";
			}
			else
			{
				grdGainLossReport.DisplayLayout.Bands[0].Columns.FromKey("XIRR").Hidden = true;
			}

			foreach(UltraGridColumn c in e.Layout.Bands[0].Columns)
			{
				// Every header starts on the second header row. The steps below lift some of them
				// to span both rows, and add group titles above the rest.
				c.Header.RowLayoutColumnInfo.OriginY= 1;
			}

			// Fund Name

			ColumnHeader hq = new ColumnHeader(true);
			// The header object made on the line before is replaced by the column's own header.
			// SpanY 2 from row 0 makes it fill both header rows.
			hq = e.Layout.Bands[0].Columns.FromKey("Fund").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);			

			// Folio No
			hq = new ColumnHeader(true);
			hq = e.Layout.Bands[0].Columns.FromKey("FoliNumb").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);		
	
			// Days Invt
			hq = new ColumnHeader(true);
			hq = e.Layout.Bands[0].Columns.FromKey("Days").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);		
	
			// Investment 

			hq = new ColumnHeader(true);
			// Group title on row 0 over columns 3 and 4, AmountInvested and UnitsInvested. Their
			// own headers stay on row 1 beneath it.
			hq.Caption = "Investment Details";
			hq.Style.HorizontalAlign=HorizontalAlign.Center;
			hq.Style.VerticalAlign=VerticalAlign.Bottom;
			hq.Style.Padding.Bottom=Unit.Pixel(3);

			hq.RowLayoutColumnInfo.OriginY= 0;
			hq.RowLayoutColumnInfo.SpanX = 2;
			hq.RowLayoutColumnInfo.OriginX=3;
			hq.Style.CssClass="trebeuchet11black";
			e.Layout.Bands[0].HeaderLayout.Add(hq);

			hq = new ColumnHeader(true);
			hq = e.Layout.Bands[0].Columns.FromKey("AvgCost").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);

			hq = new ColumnHeader(true);
			hq = e.Layout.Bands[0].Columns.FromKey("AmountRealized").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);

			hq = new ColumnHeader(true);
			hq = e.Layout.Bands[0].Columns.FromKey("Dividend").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);	

			//Current Status

			hq = new ColumnHeader(true);
			// Group title on row 0 over columns 8 to 10, BalanceUnits, CurrNav and MarketValue,
			// whose own headers stay on row 1.
			hq.Caption = "Current Status";
			hq.Style.HorizontalAlign=HorizontalAlign.Center;
			hq.Style.VerticalAlign=VerticalAlign.Bottom;
			hq.Style.Padding.Bottom=Unit.Pixel(3);

			hq.RowLayoutColumnInfo.OriginY= 0;
			hq.RowLayoutColumnInfo.SpanX = 3;
			hq.RowLayoutColumnInfo.OriginX=8;
			hq.Style.CssClass="trebeuchet11black";
			e.Layout.Bands[0].HeaderLayout.Add(hq);

			hq = new ColumnHeader(true);
			hq = e.Layout.Bands[0].Columns.FromKey("NettGainLoss").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);	
			// The XIRR header is added to the layout only when the column is shown.
			if(chkCalCulateXIRR.Checked)
			{
			hq = new ColumnHeader(true);
			hq = e.Layout.Bands[0].Columns.FromKey("XIRR").Header;
			hq.RowLayoutColumnInfo.SpanY=2;
			hq.RowLayoutColumnInfo.OriginY=0;
			e.Layout.Bands[0].HeaderLayout.Add(hq);	
			}
			//Sets attributes for Grid Columns
			foreach(UltraGridColumn c in grdGainLossReport.Columns)
			{

				// Column index cast to the enum, so the width and format cases below pick columns
				// by position.
				GainLossReport.ReportGridField rec=(GainLossReport.ReportGridField)c.Index;;
				c.Header.Style.VerticalAlign=VerticalAlign.Middle;
				c.Header.Style.Padding.Right=Unit.Pixel(3);
				c.CellStyle.Padding.Right=Unit.Pixel(3);
				c.Header.Style.Padding.Left=Unit.Pixel(3);
				c.CellStyle.Padding.Left=Unit.Pixel(3);
				c.CellStyle.TextOverflow=TextOverflow.Ellipsis;
				
				
				// Alignment and defaults are chosen by the column's data type string, then width
				// and format by its position.
				switch(c.DataType)
				{
					case "System.Int16":
					case "System.Int32":
					case "System.Int64":
								
						
						c.CellStyle.HorizontalAlign=HorizontalAlign.Right;
						c.Header.Style.HorizontalAlign=HorizontalAlign.Right;
						c.Header.SelectedStyle.HorizontalAlign=HorizontalAlign.Right;
						c.DefaultValue =0;
						// Days is the only integer column given a fixed width; other integer
						// columns keep their default width.
						if(rec == ReportGridField.Days)
							c.Width = Unit.Pixel(45);
						break;
					case "System.Decimal":
						c.CellStyle.HorizontalAlign=HorizontalAlign.Right;
						c.Header.Style.HorizontalAlign=HorizontalAlign.Right;
						c.Header.SelectedStyle.HorizontalAlign=HorizontalAlign.Right;
						c.CellStyle.Padding.Right=Unit.Pixel(3);
						c.Header.Style.Padding.Right=Unit.Pixel(3);
						switch(rec)
						{
							case ReportGridField.AmountInvested :
								// The format "0" shows whole numbers only; for example 1234.56
								// displays as 1235.
								c.Format="0";
								c.Width = Unit.Pixel(65);						
								break;
							case ReportGridField.Dividend :
								c.Format="0";
								c.Width = Unit.Pixel(65);						
								break;
							
							case ReportGridField.AmountRealized :
								c.Format="0";
								c.Width = Unit.Pixel(75);		
								break;
							case ReportGridField.MarketValue :
								c.Format="0";
								c.Width = Unit.Pixel(70);						
								break;
							case ReportGridField.NettGainLoss :
								c.Format="0";
								c.Width = Unit.Pixel(70);						
								break;

							case ReportGridField.UnitsInvested:
								// Units show three decimals; for example 12.34567 displays as
								// 12.346.
								c.Format="0.000";
								c.Width = Unit.Pixel(65);						
								break;

							case ReportGridField.BalanceUnits:
								c.Format="0.000";
								c.Width = Unit.Pixel(70	);						
								break;

							case ReportGridField.AvgCost :
								// Cost and NAV show four decimals; for example 10.123456 displays
								// as 10.1235.
								c.Format="0.0000";
								c.Width = Unit.Pixel(70);
								break;

							case ReportGridField.CurrNav:
								c.Format="0.0000";
								c.Width = Unit.Pixel(70	);						
								break;

							case ReportGridField.xirr :
								// XIRR shows two decimals; for example 14.678 displays as 14.68.
								c.Format="0.00";
								c.Width = Unit.Pixel(60);						
								break;
							
						}//end of switch
						break;
					
					case "System.String":
						c.CellStyle.HorizontalAlign=HorizontalAlign.Left;
						c.Header.Style.HorizontalAlign=HorizontalAlign.Left;
						c.DefaultValue ="";
						switch(rec)
						{
							case ReportGridField.Fund:
							{
                                if (chkCalCulateXIRR.Checked)
                                {
                                    c.Width = Unit.Pixel(148);
                                }
                                else
                                {
                                    c.Width = Unit.Pixel(148);
                                }
							}
							break;

							case ReportGridField.FoliNumb:
							{
								c.Width = Unit.Pixel(75);							
							}
							break;
						}
						break;
						
					case "System.DateTime":
						c.CellStyle.HorizontalAlign=HorizontalAlign.Left;
						c.Header.Style.HorizontalAlign=HorizontalAlign.Left;
						// Date columns get a percentage width and a day/month/two-digit-year
						// format.
						c.Width = Unit.Percentage(6);
						c.Format="dd/MM/yy";
						c.Header.SelectedStyle.HorizontalAlign=HorizontalAlign.Left;
						break;
				}//end of switch
			}
		}
		#endregion
		
		#region btnGO_Click

		/// <summary>
		/// Redirects to the respective page in the combobox
		/// </summary>
		private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			CommonFunctions commFun=new CommonFunctions();
			// The selected ReportNo is mapped to a page name by CommonFunctions and the browser is
			// sent there.
			Response.Redirect(commFun.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
			commFun= null;
		}
		#endregion

		#region btnChanLogi_Click

		/// <summary>
		/// Redirects to ChangeLogin.aspx for changing login Name
		/// </summary>
		private void btnChanLogi_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("ChangeLogin.aspx");
		}
		#endregion
		
		#region btnChanPass_Click

		/// <summary>
		/// Redirects to ChangePassword.aspx for changing password
		/// </summary>
		private void btnChanPass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("ChangePassword.aspx");
		}
		#endregion

		#region btnPDF_Click

		/// <summary>
		/// For redirecting to pdf page which converts the report to pdf format
		/// </summary>
		private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			PDFExport pdfExport = new PDFExport();
			// The export gets the checkbox value so it can match the XIRR choice shown on screen.
			pdfExport.CalculateXIRR = chkCalCulateXIRR.Checked;
			pdfExport.ExportReport("GainLoss");
			pdfExport=null;
		}
		#endregion

		#region btnLogOff_Click

		/// <summary>
		///To Logout
		/// </summary>
		private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// The session is abandoned and cleared before going to the login page.
			Session.Abandon();
			Session.Clear();
			Response.Redirect("Login.aspx");
		}
		#endregion

		#region btnHome_Click

		/// <summary>
		///To the Home page
		/// </summary>
		private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{ 
			// HomePage is read from the session. chkDefaultPage_CheckedChanged rewrites it to this
			// page.
			Response.Redirect(Session[SessionVariables.HomePage].ToString());
		}
		#endregion

		#region ShowButtons

		private void ShowButtons()
		{
			CommonFunctions commFuns=new CommonFunctions();
			// Asks whether this page is stored as the group's default page in the session's
			// database.
			isHomePage =commFuns.isCurrentPageDefault(currentPage,Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]) );
			// On the home page, or once the box is checked, the box and Home button are hidden and
			// the login and password buttons are shown. Otherwise it is the other way round. Log
			// off and PDF are shown in both cases.
			if(isHomePage || chkDefaultPage.Checked)
			{
				chkDefaultPage.Visible=false;
				btnHome.Visible=false;
				btnChanLogi.Visible=true;
				btnChanPass.Visible=true;
				btnLogOff.Visible=true;
				imgPDF.Visible=true;
				btnPDF.Visible=true;
			}
			else
			{
				chkDefaultPage.Visible=true;
                    btnHome.Visible = true;
				btnChanLogi.Visible=false;
				btnChanPass.Visible=false;
				btnLogOff.Visible=true;
                imgPDF.Visible=true ;
				btnPDF.Visible=true;
			}
			commFuns =null;
		}
		#endregion

		#region ChkDefaultPage_CheckedChanged

		protected void chkDefaultPage_CheckedChanged(object sender, System.EventArgs e)
		{
			CommonFunctions commFuns=new CommonFunctions();
			// Stores this page's index as the group's default page. It also updates the session
			// home page so the Home button and later requests follow the change.
			commFuns.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]),commFuns.GetPageIndex(currentPage));
			Session[SessionVariables.HomePage] =commFuns.GetPageName(commFuns.GetPageIndex(currentPage));
			commFuns =null;
		}
		#endregion
		#region ValidateSession

        private void ValidateSession()
        {
            // A new session that still arrives with an ASP.NET_SessionId cookie means an earlier
            // session ended. That request goes to ReLogin.aspx with mode 3, while a first visit
            // without the cookie passes through.
            if (this.Context.Session.IsNewSession)
            {
                string CookieHeader = Request.Headers["Cookie"];
                if ((null != CookieHeader) && (CookieHeader.IndexOf("ASP.NET_SessionId") >= 0))
                {
                    Response.Redirect("ReLogin.aspx?mode=3");
                }
            }
        }
		#endregion

        protected void chkCalCulateXIRR_CheckedChanged(object sender, System.EventArgs e)
        {
            // The checkbox changes both the query and the grid layout, so the data is fetched and
            // bound again.
            GetData();
        }
        protected void btntech_Click(object sender, EventArgs e)
        {
            // This button is shown only when the session's group equals the configured GroupID, as
            // set in Page_Load.
            Response.Redirect("GroupMembers.aspx");
        }
	}
}
