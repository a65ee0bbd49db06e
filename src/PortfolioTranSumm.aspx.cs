/*
 * Shows a portfolio transaction summary grid for the group held in Session. Page_Init wires the
 * button handlers and the grid's layout handler. On every request Page_Load checks the session,
 * loads the group name and sets which toolbar buttons are visible. On the first request only, it
 * also fetches the report table, sorts it by Sequence, binds it and restyles the total, group and
 * detail rows in MergeRow. The layout handler, which the grid raises while binding, hides,
 * reorders, captions and formats columns and builds a two-row header with grouped captions.
 * Per-user state lives in Session (DBName, GroupID, HomePage); page fields are rebuilt on each
 * request.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Infragistics.WebUI.UltraWebGrid;
using Bralerio.AppServices.IBridge.VMGold.MF.LookUp;
using Bralerio.AppServices.IBridge.VMGold.LookUp;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.CommonLib;
using Bralerio.Shared.Report.CommonLibrary;
using Bralerio.Shared.Report.Crystal.CommonLibrary;

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// Code-behind for the summary page; its control fields are bound from the page markup by
	/// matching IDs.
	/// </summary>
	public class PortfolioTransactionSummaryReport :System.Web.UI.Page
	{
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranFromDate;
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranToDate;
		protected System.Web.UI.WebControls.ImageButton btnGoData;
		protected System.Web.UI.WebControls.CompareValidator dateCompare;
		protected System.Web.UI.WebControls.RequiredFieldValidator fromDtReqValid;
		protected System.Web.UI.WebControls.RequiredFieldValidator toDtReqValid;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdLedgerReport;		
		protected System.Web.UI.HtmlControls.HtmlForm PortfolioTransactionSummary;
		protected HeaderControl HeaderControl1;		
		protected System.Web.UI.WebControls.Label lblCustName;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdPortfolioReport;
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

		#region enum ReportGridField
		// These are the grid columns that are being sent from the Stored Procedure
		private enum ReportGridField
		{
			GrouID,  
			GrouCode,
			GrouName,
			MembInde,
			MembID,    
			Investor,
			FoliID,
			AMCID,     
			FundID,    
			FundShorName,
			FoliNumb,  
			ConsAddr,  
			DefaLandLine,  
			DefaMobi,  
			BusiEmai,  
			IAAmount,  
			SIPAmount, 
			InAdjAmount,   
			RedempAmount, 
			SWPAmount,    
			OutAdjAmount, 
			SInAmount,   
			SOutAmount,	
			DiviReinAmount,
			DiviPayAmount, 
			NetCurrInv,    
			Units,    
			Nav,    
			MarVal, 
			TranDate,
			FundName
		}

		#endregion

		

		#region Variables
		
		// Variable that will store the Group Name 
		string grpName = "";
		/// <summary>
		/// Sorted view over portfolioReport. Both are filled only on the first request and stay
		/// null on postbacks.
		/// </summary>
		private DataView dvPortfolioReport = null;
		private DataTable portfolioReport = null;
		/// <summary>
		/// Set by ShowButtons from the stored default page for this group; it decides which toolbar
		/// buttons show.
		/// </summary>
		bool				isHomePage = false;
		/// <summary>
		/// Key of this page, passed to CommonFunctions to look up or store the group's default
		/// page; Page_Load must set it before ShowButtons runs.
		/// </summary>
		private string		currentPage	= "";
		/// <summary>
		/// Group id from the GroupID app setting, compared with the session group to decide whether
		/// btntech shows.
		/// </summary>
		string groupID = "";
		
		#endregion
		
		#region Event Handlers

		/// This is the webform init event
		/// This method wires up the grid and button event handlers
		protected void Page_Init(object sender, System.EventArgs e) 
		{
			// Adding Grid initlayout event
			grdPortfolioReport.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdPortfolioReport_InitializeLayout);
			// Handlers are attached in Init so they exist before postback events are raised, which
			// happens after Load.
			btnHome.Click	+=	new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
			btnLogOff.Click	+=	new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
			btnPDF.Click	+=	new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
			btnChanPass.Click	+=	new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
			btnChanLogi.Click	+=	new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
			btnGO.Click	+=	new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);
			
		}

		#endregion

		#region Page Load

		// This is the Page load
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Runs first so an expired session is redirected before the Session values below are
			// read. Response.Redirect ends the request, so nothing after it runs.
			ValidateSession();	
			
			// Reads Session DBName and GroupID; ToString or Convert on a missing entry throws here
			// rather than later.
			GetGroupName();

			// Setting the current page name
			currentPage		="PortfolioTransactionSummary";
			// Reads currentPage, so the assignment above must stay before this call.
			ShowButtons();
			groupID = ConfigurationSettings.AppSettings["GroupID"].ToString();
			CommonFunctions objCommon = new CommonFunctions();	
			this.Page.Title = objCommon.GetTitleName()+ " - Portfolio Transaction Summary Report";
			
			// Only a session whose group matches the configured GroupID sees the button that leads
			// to GroupMembers.aspx. Session GroupID must be present or ToString throws.
			if (Session[SessionVariables.GroupID].ToString() == groupID)
			{
				btntech.Visible = true;
			}
			else
			{
				btntech.Visible = false;
			}

			// Checking for the first post back
			if (!Page.IsPostBack)
			{	

				// Calling the report PortfolioTransactionSummary 
				PortfolioTransactionSummary PortfolioTransactionSummary = new PortfolioTransactionSummary();

				// Calling function to get the datatable 
				portfolioReport = PortfolioTransactionSummary.GetReportDatatable(System.Convert.ToString(Session[SessionVariables.DBName]),
					System.Convert.ToString(Session[SessionVariables.GroupID]));

				// Row styling in MergeRow runs only when there is data; an empty or null table is
				// still bound below so the grid renders with no rows.
				if(portfolioReport != null && portfolioReport.Rows.Count > 0)
				{
					dvPortfolioReport = new DataView(portfolioReport) ;

					// Sequence sets the row order that MergeRow relies on: group headings, detail
					// rows and totals arrive in display order, with the grand total last.
					dvPortfolioReport.Sort = "Sequence";

					grdPortfolioReport.DataSource = dvPortfolioReport;

					// Binding raises grdPortfolioReport_InitializeLayout, so columns are hidden,
					// moved and formatted before MergeRow reads column indexes.
					grdPortfolioReport.DataBind();
			
					// Given the same sorted view, so row i of the view matches grid row i.
					MergeRow(dvPortfolioReport);
				}
				else
				{
					grdPortfolioReport.DataSource = portfolioReport;

					grdPortfolioReport.DataBind();
				}
				
				
				
				// Calling GetDetails function to get the details
				GetDetails();
				
				
			}

			// The client function CheckCurrentPage runs before the GO postback; a false return
			// cancels it.
			btnGO.Attributes.Add("onclick","return CheckCurrentPage();");
		}		
		#endregion

		#region GetGroupName

		/// This function gets the Group name description
		private void GetGroupName()
		{
			// Declared outside try so the finally block can release them even if creation or the
			// bridge call throws.
			CommonFunctions objCommon = null;
			CreateDataConfig objCreateDataConfig = null;
			
			try
			{
				// Reads the ConnectionString,Cache,Security values from the Config file
				objCreateDataConfig = new CreateDataConfig();

				objCommon = new CommonFunctions();
				// Creating an instance for ICommonLibBridge
				Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge objICommonLibBridge =
					(Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge) objCommon.GetBridgeObject(objCreateDataConfig,Bralerio.AppServices.BridgeFactory.VMGold.MFWE.BridgeFactoryClassList.CommonLibBridge);

				// Looks up the group's display name through the common-library bridge, using the
				// session database name and the group id as an integer.
				grpName = objICommonLibBridge.GetGroupName(Session[SessionVariables.DBName].ToString(),Convert.ToInt32(Session[SessionVariables.GroupID]));
				lblCustName.Text =grpName;
			}
			catch
			{
				// Rethrows unchanged; the block exists so the finally cleanup runs on failure.
				throw;
			}
			finally
			{
				objCommon = null;

				if(objCreateDataConfig!=null )
				{
					// Releases the config object only if its constructor succeeded.
					objCreateDataConfig.DisposeDataConfigObject();
				}
			}			
		}

		#endregion

		#region GetDetails Method
		// This function gets the data to be shown on the page
		private void GetDetails()
		{
					
			CommonFunctions objCommon = new CommonFunctions();
			// Report list for the navigation drop-down: ReportName is shown and ReportNo is the
			// value btnGO_Click turns into a page name.
			DataTable dtReportNames	=	objCommon.FillCombo();

			cmbReports.DataSource = dtReportNames; 
			cmbReports.DataTextField = "ReportName";
			cmbReports.DataValueField = "ReportNo";
			cmbReports.DataBind();
			// Always starts on the first report. GetDetails runs only on the first request, so the
			// list and selection come back on postbacks from posted state.
			cmbReports.SelectedIndex =0;
			// NAV date and last-update text both come from the session database on each first
			// load.
			lblNAV.Text = "NAVs Updated Upto : " + objCommon.GetLastNAV(Session[SessionVariables.DBName].ToString());
			lblLastUpdated.Text = objCommon.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());
		
			objCommon = null;

		}

		#endregion
	
		#region MergeRow
		// this function merges the rows
		private void MergeRow(DataView dv)
		{
			UltraGridCell cell = null;
			UltraGridRow row = null;

			// Column index of the fund name cell, looked up after binding so it reflects the
			// layout built in InitializeLayout.
			int iPos = grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundShorName").Index;
			// Index of the last column; used with iPos to size the group heading span.
			int length =  grdPortfolioReport.DisplayLayout.Bands[0].Columns.Count -	1;
			
			for(int i=0 ;i< dv.Count ;++i)
			{
				// GrouID 0 together with MembInde 0 marks a total row. GrouID 0 alone marks a
				// group heading, and anything else is a folio detail row. Convert.ToInt32 throws
				// on DBNull, so both columns must hold values.
				if(Convert.ToInt32(dv[i]["GrouID"]) == 0 && Convert.ToInt32(dv[i]["MembInde"]) == 0)
				{
					//	Total
					row = grdPortfolioReport.Rows[i];
					// Row-level CSS class for subtotals; the grand total branch below overrides
					// it.
					row.Style.CssClass = "trebeuchet11bold";
			
					// Overwrites the fund name cell so the row reads as a total line.
					row.Cells[iPos].Text = "Total";

					// Only the last row of the sorted view is treated as the grand total, so it
					// depends on Sequence placing it there.
					if(i == dv.Count -1)
					{
						//	Grand Total
						row.Style.BackgroundImage = "images/grand_bg.gif";
						row.Style.CssClass = "trebeuchet11boldbg1";
						row.Cells[iPos].Text = "Grand Total";
					}
				}
				else if(Convert.ToInt32(dv[i]["GrouID"]) == 0)
				{
					//	Group row
					cell = grdPortfolioReport.Rows[i].Cells[iPos] ;	
			
					// Value and Text are both set to the fund short name so the heading shows even
					// where the grid renders Text.
					cell.Value = Convert.ToString(dv[i]["FundShorName"]);
					cell.Style.CssClass = "trebeuchet13black";
					cell.Style.Height = Unit.Pixel(30);
					// Heading cells can't be activated, which keeps them from being selected like
					// data cells.
					cell.Activated = false;
					// Spans from the fund name column to the last column. For example, with 20
					// columns and iPos 0, length is 19 and the span is 20, so the heading fills
					// the row.
					cell.ColSpan =  length - iPos + 1;
					cell.Text = Convert.ToString(dv[i]["FundShorName"]);
					cell.Style.HorizontalAlign = HorizontalAlign.Center;
					cell.Style.Font.Bold = true;
				}
				else
				{
					// Detail rows get a link on the folio number to that folio's ledger page.
					cell =  grdPortfolioReport.Rows[i].Cells.FromKey("FoliNumb");
					
					// FoliID is a hidden column, but its cell text is still present on the row and
					// is passed as the Folio query value.
					cell.TargetURL = "FolioLedgerReport.aspx?Folio=" + cell.Row.Cells.FromKey("FoliID").Text ;
					cell.Title = "click here to view all transactions pertaining to this folio";
				}
			}
		}
		#endregion

		#region grdPortfolioReport_InitializeLayout
		// This function initializes the layout of the grid
		private void grdPortfolioReport_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
		{
			//		Hiding columns
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("GrouID").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("GrouName").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembInde").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembID").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundID").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("AMCID").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FoliID").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Investor").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("ConsAddr").Hidden = true;	
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DefaLandLine").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DefaMobi").Hidden = true;	
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Hidden = true;	
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Sequence").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Fund Name").Hidden = true;
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Folio Numb").Hidden = true;

			//		Now we are resetting columns positions
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundShorName").Move(0);					
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Move(1);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("TranDate").Move(2);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("IAAmount").Move(3);				
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SIPAmount").Move(4);					
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("InAdjAmount").Move(5);					
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("RedempAmount").Move(6);					
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SWPAmount").Move(7);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("OutAdjAmount").Move(8);				
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SInAmount").Move(9);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SOutAmount").Move(10);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DiviReinAmount").Move(11);				
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DiviPayAmount").Move(12);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("NetCurrInv").Move(13);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Units").Move(14);			
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Nav").Move(15);				
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MarVal").Move(16);		

			//		Change of the caption names
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("TranDate").Header.Caption = "Invested<br>Since";
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundShorName").Header.Caption = "Fund Name";
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Header.Caption = "Folio No.";
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("IAAmount").Header.Caption = "Initial/<br>Additional";						
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SIPAmount").Header.Caption = "SIP's";									
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("InAdjAmount").Header.Caption = "Inward<br>Adj.";									
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("RedempAmount").Header.Caption = "Redemp";		
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SWPAmount").Header.Caption = "SWP's";				
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("OutAdjAmount").Header.Caption = "Outward<br>Adj.";									
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SInAmount").Header.Caption = "In";											
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("SOutAmount").Header.Caption = "Out";										
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DiviReinAmount").Header.Caption = "Reinv.";						
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DiviPayAmount").Header.Caption = "Payouts<br>Sweep";							
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("NetCurrInv").Header.Caption = "Net<br>Current<br>Investments";		
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Units").Header.Caption = "Balance<br>Units";		
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Nav").Header.Caption = "NAV";							
			this.grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MarVal").Header.Caption = "Market<br>Value";		
	
			//		Setting OrignY for the Grid header
			foreach(Infragistics.WebUI.UltraWebGrid.UltraGridColumn gridColumn in e.Layout.Bands[0].Columns)
			{
				// Puts every column header on the lower header row by default. Columns that need
				// full height are moved back to row 0 with a span of 2 below.
				gridColumn.Header.RowLayoutColumnInfo.OriginY = 1;
			}

			//		Setting Rowspan and Colspan and Orginx of the Grid header
			Infragistics.WebUI.UltraWebGrid.ColumnHeader headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);

			// FromKey returns the column's own header object; the new ColumnHeader assigned just
			// before it is replaced by this one.
			headerCell = e.Layout.Bands[0].Columns.FromKey("FundShorName").Header;
			// Fills both header rows, since this column has no group caption above it.
			headerCell.RowLayoutColumnInfo.SpanY = 2;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
				
			// Adding the header to HeaderLayout places it in the multi-row header by its OriginX
			// and OriginY values.
			e.Layout.Bands[0].HeaderLayout.Add(headerCell);
						
			
			
			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);

			headerCell = e.Layout.Bands[0].Columns.FromKey("FoliNumb").Header;
			headerCell.RowLayoutColumnInfo.SpanY = 2;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
				
			e.Layout.Bands[0].HeaderLayout.Add(headerCell);
			
					
			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);
			headerCell = e.Layout.Bands[0].Columns.FromKey("TranDate").Header;
			headerCell.RowLayoutColumnInfo.SpanY = 2;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
				
			e.Layout.Bands[0].HeaderLayout.Add(headerCell);


			// A caption-only header not tied to any column, placed on the top row above the
			// purchase columns.
			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);

			headerCell.Caption = "Purchases";
			headerCell.Style.HorizontalAlign= HorizontalAlign.Center;
			headerCell.Style.VerticalAlign = VerticalAlign.Bottom;
			headerCell.Style.Padding.Bottom = Unit.Pixel(3) ;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
			// Covers positions 3, 4 and 5, which are IAAmount, SIPAmount and InAdjAmount after the
			// moves above.
			headerCell.RowLayoutColumnInfo.SpanX = 3;
			headerCell.RowLayoutColumnInfo.OriginX = 3;
			headerCell.Style.CssClass = "trebeuchet11black";

			e.Layout.Bands[0].HeaderLayout.Add(headerCell);


			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);

			headerCell.Caption = "Withdrawals";
			headerCell.Style.HorizontalAlign= HorizontalAlign.Center;
			headerCell.Style.VerticalAlign = VerticalAlign.Bottom;
			headerCell.Style.Padding.Bottom = Unit.Pixel(3) ;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
			headerCell.RowLayoutColumnInfo.SpanX = 3;
			// Starts at 6 and spans 3, covering RedempAmount, SWPAmount and OutAdjAmount.
			headerCell.RowLayoutColumnInfo.OriginX = 6;
			headerCell.Style.CssClass = "trebeuchet11black";

			e.Layout.Bands[0].HeaderLayout.Add(headerCell);


			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);

			headerCell.Caption = "Switches/STP's";
			headerCell.Style.HorizontalAlign = HorizontalAlign.Center;
			headerCell.Style.VerticalAlign = VerticalAlign.Bottom;
			headerCell.Style.Padding.Bottom = Unit.Pixel(3) ;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
			headerCell.RowLayoutColumnInfo.SpanX = 2;
			// Starts at 9 and spans 2, covering SInAmount and SOutAmount.
			headerCell.RowLayoutColumnInfo.OriginX = 9;
			headerCell.Style.CssClass = "trebeuchet11black";

			e.Layout.Bands[0].HeaderLayout.Add(headerCell);

			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);

			headerCell.Caption = "Dividends";
			headerCell.Style.HorizontalAlign= HorizontalAlign.Center;
			headerCell.Style.VerticalAlign = VerticalAlign.Bottom;
			headerCell.Style.Padding.Bottom = Unit.Pixel(3) ;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
			headerCell.RowLayoutColumnInfo.SpanX = 2;
			// Starts at 11 and spans 2, covering DiviReinAmount and DiviPayAmount; NetCurrInv at
			// 13 then takes full height.
			headerCell.RowLayoutColumnInfo.OriginX = 11;
			headerCell.Style.CssClass = "trebeuchet11black";

			e.Layout.Bands[0].HeaderLayout.Add(headerCell);
		
			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);
			headerCell = e.Layout.Bands[0].Columns.FromKey("NetCurrInv").Header;
			headerCell.RowLayoutColumnInfo.SpanY = 2;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
				
			e.Layout.Bands[0].HeaderLayout.Add(headerCell);			
			
			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);
			headerCell = e.Layout.Bands[0].Columns.FromKey("Units").Header;		
			headerCell.RowLayoutColumnInfo.SpanY = 2;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
				
			e.Layout.Bands[0].HeaderLayout.Add(headerCell);

		
			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);
			// Looked up by the key "NAV", while the column is moved and captioned above under
			// "Nav".
			headerCell = e.Layout.Bands[0].Columns.FromKey("NAV").Header;
			headerCell.RowLayoutColumnInfo.SpanY = 2;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
				
			e.Layout.Bands[0].HeaderLayout.Add(headerCell);


			headerCell = new Infragistics.WebUI.UltraWebGrid.ColumnHeader(true);
			headerCell = e.Layout.Bands[0].Columns.FromKey("MarVal").Header;
			headerCell.RowLayoutColumnInfo.SpanY = 2;
			headerCell.RowLayoutColumnInfo.OriginY = 0;
				
			e.Layout.Bands[0].HeaderLayout.Add(headerCell);


			
			//		Setting Width Alignment and Format of the Grid header
			foreach(UltraGridColumn gridColumn in grdPortfolioReport.Columns) 
			{			
				// Upper-cased so the key switches below match whatever the case of the key.
				string strColKey = gridColumn.Key.ToUpper();

				gridColumn.Header.Style.Height = Unit.Pixel(35);
				gridColumn.Header.Style.VerticalAlign = VerticalAlign.Middle;
				gridColumn.Header.Style.Padding.Right = Unit.Pixel(3) ;
				gridColumn.CellStyle.Padding.Right = Unit.Pixel(3) ;
				gridColumn.Header.Style.Padding.Left = Unit.Pixel(3) ;
				gridColumn.CellStyle.Padding.Left = Unit.Pixel(3) ;
					
				// Long values are cut off with an ellipsis instead of widening the fixed-width
				// columns.
				gridColumn.CellStyle.TextOverflow = TextOverflow.Ellipsis;

				// setting the grid alignment and column with and data format depending upon the data
				switch(gridColumn.DataType)
				{
						
					case "System.Int16":
					case "System.Int32":
					case "System.Int64":
						gridColumn.CellStyle.HorizontalAlign		=  HorizontalAlign.Right;
						gridColumn.Header.Style.HorizontalAlign		=  HorizontalAlign.Right;
						gridColumn.Header.SelectedStyle.HorizontalAlign		=  HorizontalAlign.Right;
						// Integer cells show 0 when a value is missing.
						gridColumn.DefaultValue = 0;
						break;

					case "System.Decimal":						
						gridColumn.CellStyle.HorizontalAlign		=  HorizontalAlign.Right;
						gridColumn.Header.Style.HorizontalAlign		=  HorizontalAlign.Right;
						gridColumn.Header.SelectedStyle.HorizontalAlign		=  HorizontalAlign.Right;

						switch(strColKey)
						{
																			
							case "IAAMOUNT":
							
								// The format string "0" rounds to whole units, so 1234.56 shows as
								// 1235.
								gridColumn.Format		= "0";	
								gridColumn.Width		= Unit.Pixel(50);

								break;

							case "NETCURRINV":
							
								gridColumn.Format		= "0";
								gridColumn.Width		= Unit.Pixel(55);
								
								break;

							case "MARVAL":
							
								gridColumn.Format		= "0";	
								gridColumn.Width		= Unit.Pixel(55);
						
								break;

							case "NAV":
							
								// Four decimals for NAV, so 12.34567 shows as 12.3457. Units below
								// use three decimals.
								gridColumn.Format		= "0.0000";	
								gridColumn.Width		= Unit.Pixel(57);								
						
								break;

							case "UNITS":
							
								gridColumn.Format		= "0.000";	
								gridColumn.Width		= Unit.Pixel(65);	
						
								break;

							// The remaining amount columns (SIP, adjustments, redemptions,
							// switches, dividends) are whole numbers at 45 pixels.
							default:
							
								gridColumn.Format		= "0";	
								gridColumn.Width		= Unit.Pixel(45);	
							
								break;
						}
						break;
						
					case "System.String":
						
						gridColumn.CellStyle.HorizontalAlign		=  HorizontalAlign.Left;
						gridColumn.Header.Style.HorizontalAlign		=  HorizontalAlign.Left;
						// Text cells show an empty string when a value is missing. Only the listed
						// keys get an explicit width.
						gridColumn.DefaultValue = "";

						switch(strColKey)
						{

							case "FUNDSHORNAME":
							
								gridColumn.Width		= Unit.Pixel(130);
								
								break;

							case "FOLINUMB":
							
								gridColumn.Width		= Unit.Pixel(75);
								
								break;

							case "GROUCODE":
							
								gridColumn.Width		= Unit.Percentage(10);
							
								break;
																			
						}
						break;

					case "System.DateTime":

						switch(strColKey)
						{
														
							case "TRANDATE":
							
								gridColumn.CellStyle.HorizontalAlign		=  HorizontalAlign.Right;
								gridColumn.Header.Style.HorizontalAlign		=  HorizontalAlign.Right;	
								gridColumn.Width		= Unit.Pixel(56);
								// Day, month and two-digit year, so 5 March 2021 shows as
								// 05/03/21.
								gridColumn.Format		= "dd/MM/yy";								
								gridColumn.Header.SelectedStyle.HorizontalAlign		=  HorizontalAlign.Right;
										
								break;
																													
																		
						}
						break;
				}
			}
		}
		#endregion

		#region grdPortfolioReport_InitializeRow
		private void grdPortfolioReport_InitializeRow(object sender, Infragistics.WebUI.UltraWebGrid.RowEventArgs e)
		{

		}
		#endregion
	
		#region popupReportDateFilter
		// This method will open a popup window to get the To Date and From Date to filter the report
		private void PopUpReportDateFilter(string url)
		{
			// The url is placed inside a JavaScript string literal as it is, and registered under
			// the key FrameScript, so only one such script is emitted per page.
			string strWindowOpen="<script language='javascript'>window.open('" + url + "','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');</script>";
			this.Page.RegisterStartupScript("FrameScript",strWindowOpen);
		}
		#endregion		
		
		#region btnGO_Click
		// This event will be fired when the user clicks on the GO button
		// Browser will be redirected to the page selected by the user from the Ddl 
		private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			CommonFunctions objCommon = new CommonFunctions();
			// Maps the selected ReportNo to its page and leaves. Convert.ToInt16 throws if the
			// value is empty or outside the Int16 range.
			Response.Redirect(objCommon.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
			objCommon = null;
		}
		#endregion

		#region Change Login
		// Event rises when user clicks on the change login button
		private void btnChanLogi_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// These navigation handlers only redirect; the target pages own the login and password
			// changes.
			Response.Redirect("ChangeLogin.aspx");
		}

		#endregion
		
		#region Change Password        
		// Event rises when the user clicks on the change password button
		private void btnChanPass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("ChangePassword.aspx");
		}
		#endregion

		#region Export To Pdf
		// Event thrown when the user clicks on the PDF button	
		private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Instantiating the PDFExport class
			PDFExport objPDFExport = new PDFExport();
			//  Call PDFExport passing the current pagename as the parameter
			objPDFExport.ExportReport("PortFoliTranSumm");
			//  Set the object to null to ensure release from memory

			objPDFExport = null;
		}
		#endregion

		#region LogOff
		// Event thrown on click of logoff button
		// The browser will be redirected to the login page
		private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{			
			//Removes all objects from Session instance
			Session.Abandon();
			// Abandon ends the session once the request finishes; Clear empties it right away so
			// nothing in it can be read during the rest of this request.
			Session.Clear();
			// The login page starts a fresh session.
			Response.Redirect("Login.aspx");
		}
		#endregion

		#region Home
		// Event thrown when user clicks on the home button
		private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// HomePage is the value stored at login or by chkDefaultPage_CheckedChanged; it throws
			// if the entry is missing.
			Response.Redirect(Session[SessionVariables.HomePage].ToString());
		}
		#endregion
		#region Show Buttons
		
		/// <summary>
		/// Reads currentPage and the posted checkbox state, so it must run after currentPage is set
		/// in Page_Load.
		/// </summary>
		private void ShowButtons()
		{
			CommonFunctions objCommon = new CommonFunctions();

			isHomePage	=	objCommon.isCurrentPageDefault(this.currentPage,Convert.ToString(Session[SessionVariables.DBName]),System.Convert.ToInt32(Session[SessionVariables.GroupID]));

			// Checked on a postback means the user has just made this page the default, so the
			// page is shown as the home page before the stored value changes later in this
			// request.
			if(isHomePage||chkDefaultPage.Checked)
			{
				// On the home page there is nothing to go back to, so the default checkbox and
				// Home are hidden and the account buttons are shown.
				chkDefaultPage.Visible	=	false;
				btnHome.Visible			=	false;
				btnChanLogi.Visible		=	true;
				btnChanPass.Visible		=	true;
				btnLogOff.Visible		=	true;
				imgPDF.Visible          =   true;
				btnPDF.Visible			=  true;
				
			}
			else
			{
				// On any other page Home and the default checkbox are offered and the account
				// buttons are hidden; Log off and PDF show in both cases.
				chkDefaultPage.Visible	=	true;
				btnHome.Visible			=	true;
				btnChanLogi.Visible		=	false;
				btnChanPass.Visible		=	false;
				btnLogOff.Visible		=	true;
				btnPDF.Visible			=  true;
				imgPDF.Visible          =   true;
             
            
			}			
			objCommon = null;
		}

		#endregion
	

		#region CheckBox DefaultPage Checked Changed
		// This function calls the method of the common class based on checking 
		// the Default Page CheckBos which updates the default page of the customer
		// We have also changed the HomePage Session value to the New page 
		protected void chkDefaultPage_CheckedChanged(object sender, System.EventArgs e)
		{
			//	Customer has elected to change the existing default home page
			//	Call subroutine to handle default page updation
            
			CommonFunctions objCommon = new CommonFunctions();

			// Runs as a postback event after Page_Load, so currentPage is already set. It stores
			// this page's index as the group's default view in the session database.
			objCommon.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]),objCommon.GetPageIndex(currentPage));

			// Changing the session value of the HomePage
			Session[SessionVariables.HomePage]	=	objCommon.GetPageName(objCommon.GetPageIndex(currentPage));


			objCommon = null;

		}
        #endregion

		#region Validate Session
		/// <Summary>
		/// This function will check if the session is new or if there exists a session
		/// If session is new and a session cookie exists then the browser will be redirected to the relogin page
		/// </Summary>
		private void ValidateSession()
		{
			// A new session on a request that still carries an ASP.NET session cookie means the
			// browser held a session id the server no longer has.
			if(Context.Session.IsNewSession)
			{
				String strCookie = Request.Headers["Cookie"];
					
				// Checking if there exists any session
				if ( (strCookie != null) && (strCookie.IndexOf("ASP.NET_SessionId") >= 0) )
				{                        
					// Mode 3 is passed to the re-login page; a brand-new visitor with no cookie
					// goes on loading the page.
					Response.Redirect("ReLogin.aspx?mode=3");					
				}
			}
		}

		#endregion


		protected void btntech_Click(object sender, EventArgs e)
		{
			// Shown only to the configured group (see Page_Load), and leads to the group members
			// page.
			Response.Redirect("GroupMembers.aspx");
		}

	}
}
