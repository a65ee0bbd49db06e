/*
 * Shows a group's portfolio valuation in a grid and rebuilds the page on every request. On load it
 * checks the session, shows the group name and sets which buttons are visible from the saved
 * default page. On the first request only, it fetches the report table through PortfolioSummary,
 * reorders its columns, binds a view sorted by Sequence to the grid, and styles the heading and
 * total rows. The grid's layout and row events hide, format, size and colour columns, and they
 * find columns by position through the ReportGridField enum. The other handlers redirect to other
 * pages, export a PDF, save this page as the home page, or reload the data when the XIRR option
 * changes. Most calls take the database name and group ID from session state.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Bralerio.Shared.Web.VMGold;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Infragistics.WebUI.UltraWebGrid;
using Bralerio.Shared.Report.CommonLibrary;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.RECommon;
using Bralerio.AppServices.BridgeFactory.VMGold.MF.DashBoard;
using Bralerio.AppServices.BridgeFactory.VMGold.CommonLib;
using Bralerio.AppServices.IBridge.VMGold.CommonLib;
using Bralerio.Shared.DataAccess;

namespace Bralerio.Web.UI.MF
{
	public class PortfolioValuationReport : System.Web.UI.Page
	{
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranFromDate;
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranToDate;
		protected System.Web.UI.WebControls.ImageButton btnGoData;
		protected System.Web.UI.WebControls.CompareValidator dateCompare;
		protected System.Web.UI.WebControls.RequiredFieldValidator fromDtReqValid;
		protected System.Web.UI.WebControls.RequiredFieldValidator toDtReqValid;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdLedgerReport;
		protected System.Web.UI.HtmlControls.HtmlForm PortfolioSummary;
		protected HeaderControl HeaderControl1;
		protected System.Web.UI.WebControls.Label lblCustName;
		protected System.Web.UI.WebControls.LinkButton btnRedirect;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdPortfolioReport;
		protected System.Web.UI.WebControls.CheckBox chkCalCulateXIRR;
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
		/// These fields last for one request only, because ASP.NET builds a new page object for
		/// each request. grpName, dvPortfolioReport and portfolioReport are filled during that
		/// request and are not kept for postbacks.
		/// </summary>
		string grpName = "";
		DataView dvPortfolioReport = null;
		CreateDataConfig dataconfig = null;
		System.Data.DataTable portfolioReport = null;
		/// <summary>
		/// ShowButtons sets isHomePage. currentPage must hold its key before ShowButtons or
		/// chkDefaultPage_CheckedChanged run, because both look the page up by that key.
		/// </summary>
		bool isHomePage=false;
		string currentPage="";
		string groupID="";

		/// <summary>
		/// The values are zero-based column indexes into the grid. They point at the right columns
		/// only while the column order left by SetOrder stays the same, so adding, removing or
		/// moving a column in SetOrder changes what each value refers to.
		/// </summary>
		private enum ReportGridField
		{
			GrouID = 0,
			GrouCode = 1,
			GrouName = 2,
			AMCID = 3,							
			FundID = 4,
			FundName = 5,
			MembInde = 6,
			MembID = 7,
			Investor = 8,				
			FolioNo = 9,
			FoliID = 10,							
			Days = 11,
			InvestedSince = 12,
			Investments = 13,
			UnitsInvested = 14,
			WithDrawls = 15,
			Dividends  = 16,
			BalanceUnits = 17,
			MembTotalMarketValue = 18,		
			AvgCost = 19,
			NAV = 20,
			ChangeFromPrev = 21,	
			AsOn = 22,
			PresentValue = 23,
			PortFolioWeight = 24,
			AbsRet = 25,
			Xirr = 26
		}
			
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// This runs first so that an expired session is redirected before any Session value
			// below is read.
			ValidateSession();		
			GetGroupName();
			currentPage="PortfolioSummary";
			// The configured group ID marks the one group that sees btntech. ToString throws if
			// the app setting is missing.
			groupID=System.Configuration.ConfigurationSettings.AppSettings["GroupID"].ToString();
			CommonFunctions comm=new CommonFunctions();
			this.Page.Title=comm.GetTitleName()+" - Portfolio Valuation Report";
			// Both sides are compared as strings, so the session value must be written exactly as
			// the setting is.
			if(Session[SessionVariables.GroupID].ToString()==groupID)
			{
				btntech.Visible=true;
			}
			else
			{
				btntech.Visible=false;
			}
			// ShowButtons reads currentPage, so it has to come after currentPage is assigned
			// above.
			ShowButtons();
			// Data is fetched only on the first request. On postbacks nothing is fetched here, and
			// the XIRR checkbox handler calls GetData itself.
			if(!this.Page.IsPostBack)
			{					
				GetData();					
			}
			// The return value of the client function decides whether the click posts back; false
			// cancels the postback.
			btnGO.Attributes.Add("onclick","return CheckCurrentPage();");
		}
		
		/// <summary>
		/// Asks PortfolioSummary for the report table of the session's database and group, passing
		/// whether XIRR is ticked. When the table is null or has no rows, nothing is bound and the
		/// report combo and NAV labels stay unfilled.
		/// </summary>
		private void GetData()
		{
			PortfolioSummary summary=null;
			WebLibrary weblib=null;
			
			try
			{
				summary=new PortfolioSummary();
				weblib=new WebLibrary();
				portfolioReport=summary.GetReportDatatable(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]), chkCalCulateXIRR.Checked);

				if(portfolioReport!=null && portfolioReport.Rows.Count>0)
				{				
					// SetOrder must run before binding so that the grid columns take the positions
					// that ReportGridField indexes.
					SetOrder(portfolioReport);
					if(portfolioReport!=null && portfolioReport.Rows.Count>0)
					{
						dvPortfolioReport= new DataView(portfolioReport);
						// The grid is bound to the same sorted view that MergeRow reads, so grid
						// row i and dv[i] are the same record.
						dvPortfolioReport.Sort="Sequence";
						grdPortfolioReport.DataSource=  dvPortfolioReport;
						grdPortfolioReport.DataBind() ;
						// MergeRow has to follow DataBind, because the grid rows it styles exist
						// only after binding.
						MergeRow(dvPortfolioReport);
					}
					else
					{
						grdPortfolioReport.DataSource=portfolioReport;
						grdPortfolioReport.DataBind() ;
					}
					
					GetDetails();
				}
			}
			catch
			{
				throw;
			}
		}

		private DataLib GetDataConfigObject()
		{
			dataconfig=new CreateDataConfig();
			return dataconfig.GetDataConfigObject();
		}

		/// <summary>
		/// Each SetOrdinal moves one column to the given index and shifts the columns between its
		/// old and new place. The final layout therefore depends on the order of these calls. Every
		/// column named here must exist, otherwise the indexer returns null and the call throws.
		/// </summary>
		private void SetOrder(DataTable portfolioReport)
		{
		    portfolioReport.Columns["GrouID"].SetOrdinal(0);
			portfolioReport.Columns["GrouCode"].SetOrdinal(1);
			portfolioReport.Columns["GrouName"].SetOrdinal(2);	
			
			portfolioReport.Columns["FoliID"].SetOrdinal(3);				
			portfolioReport.Columns["AMCID"].SetOrdinal(4);			
			portfolioReport.Columns["FundID"].SetOrdinal(5);
			portfolioReport.Columns["FundShorName"].SetOrdinal(6);		
			portfolioReport.Columns["MembInde"].SetOrdinal(7);	
			portfolioReport.Columns["MembID"].SetOrdinal(8);	
			portfolioReport.Columns["Investor"].SetOrdinal(9);									
			portfolioReport.Columns["FoliID"].SetOrdinal(10);	
						
			portfolioReport.Columns["Days"].SetOrdinal(11);	
			portfolioReport.Columns["InvestedSince"].SetOrdinal(12);

			portfolioReport.Columns["TotalInvested"].SetOrdinal(13);
			portfolioReport.Columns["UnitsInvested"].SetOrdinal(14);

			portfolioReport.Columns["AmountRealized"].SetOrdinal(15);

			portfolioReport.Columns["Dividend"].SetOrdinal(16);
			portfolioReport.Columns["BalanceUnits"].SetOrdinal(17);
			portfolioReport.Columns["MembTotalMarketValue"].SetOrdinal(18);

			portfolioReport.Columns["AvgCost"].SetOrdinal(19);
					
			portfolioReport.Columns["NAV"].SetOrdinal(20);
			portfolioReport.Columns["Change From Previous"].SetOrdinal(21);										
			portfolioReport.Columns["NavDate"].SetOrdinal(22);

			portfolioReport.Columns["PresentMarketValue"].SetOrdinal(23);
			portfolioReport.Columns["PortFolioWeight"].SetOrdinal(24);	
				
			portfolioReport.Columns["AbsRet"].SetOrdinal(25);
			portfolioReport.Columns["Xirr"].SetOrdinal(26);						
		}


		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.grdPortfolioReport.InitializeRow += new Infragistics.WebUI.UltraWebGrid.InitializeRowEventHandler(this.grdPortfolioReport_InitializeRow);
			this.grdPortfolioReport.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdPortfolioReport_InitializeLayout);
			this.btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
			this.btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
			this.btnPDF.Click += new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
			this.btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
			this.btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
			this.btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);

		}



		/// <summary>
		/// Gets the common-library bridge and asks it for the name of the session's group, then
		/// shows that name in lblCustName. The group ID is converted to an int, so a session value
		/// that is not numeric throws.
		/// </summary>
		private void GetGroupName()
		{
			CommonFunctions common=null;
			CreateDataConfig configcreator=null;
			
			try
			{
				configcreator=new CreateDataConfig();
				common=new CommonFunctions();
				Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge commonLibBridge = (Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge)common.GetBridgeObject(configcreator,Bralerio.AppServices.BridgeFactory.VMGold.MFWE.BridgeFactoryClassList.CommonLibBridge);		
				
				grpName=commonLibBridge.GetGroupName(Session[SessionVariables.DBName].ToString(),Convert.ToInt32(Session[SessionVariables.GroupID]));
				lblCustName.Text=grpName;
			}
			catch
			{
				throw;
			}
			finally
			{
				common = null;
				// The data config object is released in finally, so it is freed even when the
				// bridge call throws.
				if(configcreator!=null){configcreator.DisposeDataConfigObject();}
			}
		}

		/// <summary>
		/// Fills the report combo from CommonFunctions and the two labels with the last NAV date
		/// and data update time for the session's database.
		/// </summary>
		private void GetDetails()
		{ 
			CommonFunctions common=new CommonFunctions();
			System.Data.DataTable dtOut=common.FillCombo();
			cmbReports.DataSource=dtOut;
			cmbReports.DataTextField="ReportName";
			cmbReports.DataValueField="ReportNo";
			cmbReports.DataBind();
			// The first report is selected, so btnGO goes to that report unless the user picks
			// another.
			cmbReports.SelectedIndex=0;
			lblNAV.Text="NAVs Updated Upto : "+ common.GetLastNAV(Session[SessionVariables.DBName].ToString());
			lblLastUpdated.Text=common.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());
			common = null;				
		}
		#endregion

		/// <summary>
		/// Walks the sorted view and styles the matching grid rows by kind. A row with GrouID and
		/// MembInde both 0 is a total. A row with only GrouID 0 is a fund heading. Every other row
		/// is a folio line whose folio cell links to that folio's ledger.
		/// </summary>
		private void MergeRow(DataView dv)
		{
			UltraGridCell cell;
			UltraGridRow row;
												
			int fundNameCol = Convert.ToInt16(ReportGridField.FundName);
			// This is the index of the second-to-last band column. For example, with 40 columns
			// lastCol is 38.
			int lastCol = grdPortfolioReport.DisplayLayout.Bands[0].Columns.Count - 2;	
											
				
			for(int i=0; i<dv.Count; i++)
			{					
				// Total rows show the word Total in the fund name cell in place of their data.
				if (Convert.ToInt32(dv[i]["GrouID"]) == 0 && Convert.ToInt32(dv[i]["MembInde"]) == 0)
				{	
					row =  grdPortfolioReport.Rows[i];	
					row.Style.CssClass = "trebeuchet11bold";
																																																					 
					row.Cells[fundNameCol].Text = "Total";

					// The last row of the sorted view is the grand total, so it gets its own
					// background and caption.
					if (i ==  dv.Count - 1)
					{
						row.Style.BackgroundImage = "images/grand_bg.gif";
						row.Style.CssClass =  "trebeuchet11boldbg1";
						row.Cells[fundNameCol].Text = "Grand Total";
					}					
				}
				else if(Convert.ToInt32(dv[i]["GrouID"]) == 0)
				{
					
					// Fund heading rows put the fund's short name in one wide, bold, centred cell.
					cell =  grdPortfolioReport.Rows[i].Cells[fundNameCol];
					cell.Value = Convert.ToString(dv[i]["FundShorName"]);
					cell.Style.CssClass = "trebeuchet13black";
					cell.Style.Height = Unit.Pixel(30);
					cell.Activated = false;  
					// The span runs from the fund name column to lastCol. With 40 columns that is
					// 38 - 5 + 1 = 34 cells.
					cell.ColSpan = lastCol - fundNameCol + 1 ; 
					cell.Text = Convert.ToString(dv[i]["FundShorName"]);
					cell.Style.HorizontalAlign = HorizontalAlign.Center;
					cell.Style.Font.Bold=true;
					
				}
				else
				{
					// The link takes the folio from the FoliID cell's text, found by key rather
					// than by position.
					cell =grdPortfolioReport.Rows[i].Cells[(int)ReportGridField.FolioNo];
					cell.TargetURL = "FolioLedgerReport.aspx?Folio=" + cell.Row.Cells.FromKey("FoliID").Text;
					cell.Title="click here to view all transactions pertaining to this folio";
				}
			}
		}
			
		/// <summary>
		/// Hides ID, contact and helper columns, sets the captions, and then styles every column by
		/// data type and by its ReportGridField position. The XIRR checkbox decides both whether
		/// the Xirr column shows and how wide the fund name column is.
		/// </summary>
		private void grdPortfolioReport_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
		{
			 // Columns hidden here without a check must be in the returned table. The later
			 // optional columns are checked for null first and hidden only when they are present.
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("GrouID").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("GrouName").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembInde").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembID").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundID").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("AMCID").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FoliID").Hidden=true;
			 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Investor").Hidden=true;
				
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("InvestedSince").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("UnitsInvested").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembTotalMarketValue").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("AvgCost").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("ConsAddr").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DefaLandLine").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DefaMobi").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Hidden=true;			
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembXirr").Hidden=true;		
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("GroupXirr").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Sequence").Hidden=true;
				 grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("NAVDate").Hidden=true;
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DiviRe").Hidden=true;
				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("TotalInvestedNew")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("TotalInvestedNew").Hidden=true;
				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("UnitsInvestedNew")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("UnitsInvestedNew").Hidden=true;
				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembTotalMarketValueNew")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("MembTotalMarketValueNew").Hidden=true;

				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundCateDesc")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundCateDesc").Hidden=true;
				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundSubCateDesc")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundSubCateDesc").Hidden=true;
				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DiviPayout")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("DiviPayout").Hidden=true;
				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundCateID")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundCateID").Hidden=true;
				if (grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundSubCateID")!=null) grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundSubCateID").Hidden=true;
				
				

				// Xirr is shown and given a caption only when XIRR was requested. Otherwise it
				// stays hidden even though the column exists.
				if(chkCalCulateXIRR.Checked)
				{
					grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Xirr").Hidden=false;
					grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Xirr").Header.Caption="XIRR (%)";
				}
				else
				{
					grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Xirr").Hidden=true;						
				}
		
				// Captions are set by key, so they stay correct even if the column positions
				// change.
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FundShorName").Header.Caption="Fund Name";
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Header.Caption="Folio No.";	
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("TotalInvested").Header.Caption="Investments";
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("AmountRealized").Header.Caption="Withdrawals";			
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("BalanceUnits").Header.Caption="Balance Units";	
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Dividend").Header.Caption="Dividends";				
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("PresentMarketValue").Header.Caption="Present Value";		
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("PortFolioWeight").Header.Caption="Portfolio Weight";
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("AbsRet").Header.Caption="Abs. Ret. (%)";
				
				grdPortfolioReport.DisplayLayout.Bands[0].Columns.FromKey("Days").Header.Caption="Days Invtd.";

			foreach(UltraGridColumn col in grdPortfolioReport.Columns)
			{
				// An index above 26 casts to an enum value with no name and matches no case. Such
				// columns get only the padding and the alignment for their type.
				ReportGridField fld = (ReportGridField)col.Index;
				
				col.Header.Style.Height = Unit.Pixel(40);
				col.Header.Style.VerticalAlign=VerticalAlign.Middle;
				
				col.Header.Style.Padding.Right = Unit.Pixel(3);
				col.CellStyle.Padding.Right = Unit.Pixel(3);
				
				col.Header.Style.Padding.Left=Unit.Pixel(3);
				col.CellStyle.Padding.Left = Unit.Pixel(3);
				col.CellStyle.TextOverflow=TextOverflow.Ellipsis;
				
				// Numeric columns are right-aligned and text is left-aligned. DateTime columns are
				// styled only when they fall at the AsOn position.
				switch(col.DataType)
				{
					case "System.Int16" : 
					case "System.Int32" : 
					case "System.Int64" : 
						col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
						col.Header.Style.HorizontalAlign=HorizontalAlign.Right;
						col.Header.SelectedStyle.HorizontalAlign=HorizontalAlign.Right;
						// Integer columns default to 0 and string columns default to an empty
						// string, so new cells have a value.
						col.DefaultValue = 0;
						switch(fld)
						{
							case ReportGridField.Days:
								col.Width = Unit.Percentage(4.5);
								break;
						}
						break;
					case "System.Decimal" : 
						col.CellStyle.HorizontalAlign = HorizontalAlign.Right;;
						col.Header.Style.HorizontalAlign=HorizontalAlign.Right;
						switch(fld)
						{
							case ReportGridField.Investments:
								// Format "0" shows whole numbers. For example, 12345.67 shows as
								// 12346.
								col.Format="0";
								col.Width = Unit.Percentage(7.9);
								break;
							case ReportGridField.WithDrawls:
								col.Format="0";
								col.Width = Unit.Percentage(7.7);
								break;
							case ReportGridField.Dividends:
								col.Format="0";
								col.Width = Unit.Percentage(6);
								break;
							case ReportGridField.BalanceUnits:
								col.Format="0.000";
								col.Width = Unit.Percentage(6.5);
								break;
							case ReportGridField.NAV:
								col.Format="0.0000";
								col.Width = Unit.Percentage(6);
								break;
							case ReportGridField.ChangeFromPrev:
								col.Format="0.0000";
								col.Width = Unit.Percentage(8);
								break;
							case ReportGridField.PresentValue:
								col.Format="0";
								col.Width = Unit.Percentage(7);
								break;
							case ReportGridField.PortFolioWeight:
							case ReportGridField.AbsRet:
								col.Format="0.00";
								col.Width = Unit.Percentage(6);
								break;
							// Width and format are set only when XIRR is shown, because a hidden
							// column needs neither.
							case ReportGridField.Xirr:
								if(chkCalCulateXIRR.Checked)
								{
									col.Format="0.00";
									col.Width = Unit.Percentage(5.5);
								}
								break;
						}
						col.Header.SelectedStyle.HorizontalAlign=HorizontalAlign.Right;
						break;
					case "System.String": 
						col.CellStyle.HorizontalAlign = HorizontalAlign.Left;;
						col.Header.Style.HorizontalAlign=HorizontalAlign.Left;
						col.DefaultValue = "";
						switch(fld)
						{
							case ReportGridField.FundName:
								// With XIRR shown the fund name is 16.9 percent wide. Without it
								// the name takes 22.4 percent, which is 16.9 plus the 5.5 percent
								// the Xirr column would have used.
								if(chkCalCulateXIRR.Checked)
								{
									col.Width = Unit.Percentage(16.9);
								}
								else
								{
									col.Width = Unit.Percentage(22.4);
								}
								break;
							case ReportGridField.FolioNo:
								col.Width = Unit.Percentage(9.5);
								break;
						}
						break;
					case "System.DateTime" :
						switch(fld)
						{
							case ReportGridField.AsOn:
								col.CellStyle.HorizontalAlign = HorizontalAlign.Right;
								col.Header.Style.HorizontalAlign=HorizontalAlign.Right;
								col.Width = Unit.Percentage(4);
								// "dd/MM" shows day and month only, so 5 March is shown as 05/03.
								col.Format = "dd/MM";
								col.Header.SelectedStyle.HorizontalAlign=HorizontalAlign.Right;
								
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Runs for every bound row, totals and headings included. It colours the
		/// change-from-previous cell green above zero and red below zero. A zero or null value
		/// converts to 0 and keeps the default colour.
		/// </summary>
		private void grdPortfolioReport_InitializeRow(object sender, Infragistics.WebUI.UltraWebGrid.RowEventArgs e)
		{
			int ID=Convert.ToInt16(ReportGridField.ChangeFromPrev);
			decimal value = Convert.ToDecimal(e.Row.Cells[ID].Value);
			if (value > 0)
				e.Row.Cells[ID].Style.ForeColor = Color.Green;
			else
			    if (value < 0)
				e.Row.Cells[ID].Style.ForeColor = Color.Red;
		}
		
		/// <summary>
		/// Registers a startup script under the key FrameScript that opens the url in a fixed-size
		/// window. A second registration under the same key in one request is ignored.
		/// </summary>
		private void PopUpReportDateFilter(string url)
		{	
			string strScript = "<script language='javascript'>window.open('"+url+"','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');</script>";
			Page.RegisterStartupScript("FrameScript", strScript);															
		}

		/// <summary>
		/// The combo value is a report number that CommonFunctions maps to a page name. Redirect
		/// ends the response by default, so the line after it does not run.
		/// </summary>
		private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			CommonFunctions common=new CommonFunctions();
			Response.Redirect(common.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
			common=null;
		}
		/// <summary>
		/// Saves this page as the group's default view and stores its page name as the session home
		/// page, so btnHome and later logins come back here.
		/// </summary>
		protected void chkDefaultPage_CheckedChanged(object sender, System.EventArgs e)
		{
			CommonFunctions common=new CommonFunctions();
			common.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]),common.GetPageIndex(currentPage));
			Session[SessionVariables.HomePage]=common.GetPageName(common.GetPageIndex(currentPage)) ;
			common=null;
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
		/// Exports the same report as a PDF and passes on the XIRR choice, so the file matches what
		/// is on screen.
		/// </summary>
		private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			PDFExport pdfExport = new PDFExport();
			pdfExport.CalculateXIRR=chkCalCulateXIRR.Checked;
			pdfExport.ExportReport("PortFoliSumm");
			pdfExport=null;
		}

		private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Abandon ends the session once the request finishes, and Clear empties its values
			// now, before the redirect.
			Session.Abandon();
			Session.Clear();
			Response.Redirect("Login.aspx");
		}

		private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect(Session[SessionVariables.HomePage].ToString());		
		}

		/// <summary>
		/// Chooses one of two button layouts. When this page is the default, or the default
		/// checkbox is ticked, the change-login and change-password buttons show and the home
		/// button and checkbox are hidden. Otherwise it is the reverse. Log off and PDF show in
		/// both layouts.
		/// </summary>
		private void ShowButtons()
		{
			CommonFunctions common=new CommonFunctions();
			isHomePage=common.isCurrentPageDefault(currentPage,Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]));
			
			// A ticked checkbox counts as default even before chkDefaultPage_CheckedChanged has
			// saved it.
			if (isHomePage || (chkDefaultPage.Checked))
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
				btnHome.Visible=true;
				btnChanLogi.Visible=false;
				btnChanPass.Visible=false;
				btnLogOff.Visible=true;
				btnPDF.Visible=true;
				imgPDF.Visible=true;
			}
			common=null;
		}
		/// <summary>
		/// A new session whose request still carries an ASP.NET session cookie means the earlier
		/// session has expired. In that case the user is sent to the re-login page with mode 3, and
		/// a first visit without the cookie passes through.
		/// </summary>
		private void ValidateSession()
		{
			if (this.Context.Session.IsNewSession)
			{
				string szCookieHeader = Request.Headers["Cookie"];
				if ( (null != szCookieHeader) && (szCookieHeader.IndexOf("ASP.NET_SessionId") >= 0) )
				{
					Response.Redirect("ReLogin.aspx?mode=3");
				}
			}
		}
		/// <summary>
		/// Fetches and binds the report again, so the grid reflects the new XIRR choice in its
		/// layout and values.
		/// </summary>
		protected void chkCalCulateXIRR_CheckedChanged(object sender, System.EventArgs e)
		{
			GetData();
		}
		protected void btnRedirect_Click(object sender, System.EventArgs e)
		{
			// Passes the session's group ID to GroupMembers in the query string.
			Response.Redirect("GroupMembers.aspx?&GrouID="+Session[SessionVariables.GroupID].ToString());
		}
		protected void btntech_Click(object sender, System.EventArgs e)
		{
			// Opens GroupMembers without a group ID. This button is visible only to the configured
			// group, as set in Page_Load.
			Response.Redirect("GroupMembers.aspx");
		}
	}
}
