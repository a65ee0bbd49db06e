/*
 * Shows a ledger of transactions for the signed-in group in an Infragistics grid. The data comes
 * from FolioLedger, either for a date range or, when the query string carries a non-zero Folio,
 * for that folio with no dates. Page_Load checks the session, fills the group name and sets which
 * buttons show. On the first request it also sets a one-month range, binds the grid and fills the
 * report list. The grid's layout handler hides, orders, captions and formats columns and builds a
 * two-row header, and MergeRow then turns marker rows into headings that span several cells. The
 * other handlers redirect, export the same query to PDF or save this page as the group's default
 * view.
 */
namespace Bralerio.Web.UI.MF
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using Bralerio.Shared;
	using Bralerio.AppServices.IBridge.VMGold.MFWE;
	using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
	using Bralerio.Shared.DataAccess;
	using Bralerio.AppServices.IBridge.VMGold.MF.LookUp;
	using Bralerio.AppServices.BridgeFactory.VMGold.MF.LookUp;
	using Bralerio.Shared.VMGold.MF.Common;
	using Infragistics.WebUI.UltraWebGrid;
	using Bralerio.Shared.Report.CommonLibrary;
	/// <summary>
	/// Summary description for FolioLedgerReport.
	/// </summary>
	public class FolioLedgerReport : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlTable Table11;
		protected System.Web.UI.HtmlControls.HtmlTable Table2;
		protected System.Web.UI.HtmlControls.HtmlForm PortfolioSummary;
		protected HeaderControl HeaderControl1;
		protected System.Web.UI.WebControls.Label lblCustName;
		protected System.Web.UI.HtmlControls.HtmlTable Table12;
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranFromDate;
		protected Infragistics.WebUI.WebSchedule.WebDateChooser tranToDate;
		protected System.Web.UI.WebControls.ImageButton btnGoData;
		protected System.Web.UI.WebControls.Label lblError;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdLedgerReport;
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
		/// Built by btnGoData_Click on each request that binds the grid; not kept between requests.
		/// </summary>
		private DataTable ledgerReport = null;
		private string grpName = "";
		private string fromDate = "";
		private string toDate = "";
		
		/// <summary>
		/// Sorted view of ledgerReport; the grid is bound to it, and MergeRow walks it row for row.
		/// </summary>
		private DataView dvLedgerReport = null;
		private bool isHomePage = false;
		/// <summary>
		/// Stays 0 unless the query string carries a non-zero Folio; it is passed unchanged to the
		/// report query, the PDF export and the client script on btnGO.
		/// </summary>
		private int folio = 0;
		private CreateDataConfig dataconfig = null;
		/// <summary>
		/// Set to "FolioLedger" in Page_Load before ShowButtons and the default-page handler read
		/// it.
		/// </summary>
		private string currentPage = "";
		private string groupID = "";
		#region Private Enum

		/// <summary>
		/// The ordinals double as column positions: MergeRow uses them as cell indexes, and the
		/// layout handler casts column.Index to this type. The order must therefore match the
		/// column order of the table that GetReportDataTable returns. A column index past the last
		/// member (21) matches no case in the layout switch.
		/// </summary>
		private enum ReportGridField
		{
			trandate,
			TranTypeDesc,
			TradPric,
			DebitAmount,
			DebitUnits,
			CreditAmount,
			CreditUnits,
			cbunits,
			AMCShorName,
			FundName,
			FundID,
			FoliNumb,
			FoliID,
			AMCID,
			GrouCode,
			GrouName,
			MembInde,
			ShorName,
			Nav,
			NavDate,
			XIRR,
			Seq
		
		}	

		#endregion
		#region Page Events
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Runs first, so that an expired session is redirected before any session value is
			// read.
			this.ValidateSession();			
			GetGroupName();
			// Must be set before ShowButtons, which looks this key up to decide whether the page
			// is the group's default.
			currentPage = "FolioLedger";
			ShowButtons();
			//check for admin user
			groupID =  ConfigurationSettings.AppSettings["GroupID"].ToString();
			// The tech button appears only when the session's group equals the GroupID app
			// setting; a missing setting or session value makes ToString throw here.
			if(Session[SessionVariables.GroupID].ToString() == groupID)
			{
				btntech.Visible = true;
			}
			else
			{
				btntech.Visible = false;
			}
			// A value of "0" counts as absent, and a non-numeric value makes Convert.ToInt32
			// throw. Hiding Table12 hides the date filter, and it is also the signal that makes
			// btnGoData_Click and btnPDF_Click send empty dates.
			if(Request.QueryString["Folio"]!=null && Convert.ToInt32(Request.QueryString["Folio"])!=0)
			{
				folio = Convert.ToInt32(Request.QueryString["Folio"]);
				Table12.Visible = false;
				
			}
			// On the first request the range defaults to the month ending now. The grid is bound
			// by calling the click handler directly, which does not read its null arguments.
			if(!this.Page.IsPostBack)
			{	
				tranFromDate.Value = DateTime.Now.AddMonths(-1);
				tranToDate.Value = DateTime.Now;
				btnGoData_Click(null,null);
				GetDetails();
			}	
			// Returning false from ValidateDate or CheckCurrentPage in the browser cancels the
			// postback. The folio number is written into the second call as its argument.
			btnGoData.Attributes.Add("onclick","return ValidateDate();");
			btnGO.Attributes.Add("onclick","return CheckCurrentPage("+folio+");");
		}
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnGoData.Click += new System.Web.UI.ImageClickEventHandler(this.btnGoData_Click);
			this.grdLedgerReport.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.grdLedgerReport_InitializeLayout);
			this.btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
			this.btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
			this.btnPDF.Click += new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
			this.btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
			this.btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
			this.btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Gets a bridge object through CommonFunctions, asks it for the group name by session
		/// database name and group ID, and shows the name in lblCustName. The finally block
		/// disposes the data config even when the lookup throws; the catch only rethrows.
		/// </summary>
		private void GetGroupName()
		{
			CommonFunctions commonFunctions=null;
			// This local hides the dataconfig field, so the field is left untouched here.
			CreateDataConfig dataconfig = null;
			try
			{
				dataconfig = new CreateDataConfig();
				commonFunctions = new CommonFunctions();
				ICommonLibBridge CommonLibBridge = (ICommonLibBridge)commonFunctions.GetBridgeObject(dataconfig, BridgeFactoryClassList.CommonLibBridge);

				grpName = CommonLibBridge.GetGroupName(Session[SessionVariables.DBName].ToString(),Convert.ToInt32(Session[SessionVariables.GroupID]));
				lblCustName.Text = grpName;
			}
			catch
			{

				throw;
			}
			finally
			{
				commonFunctions=null;
				if(dataconfig != null)
					dataconfig.DisposeDataConfigObject();
			}
			
		}

		/// <summary>
		/// Runs only on the first request. It binds the report list from FillCombo, selects the
		/// first entry, and sets the page title, the NAV date label and the last-updated label.
		/// </summary>
		private void GetDetails()
		{
			CommonFunctions commFun = new CommonFunctions();
			DataTable dt = commFun.FillCombo();
			Page.Title = commFun.GetTitleName() + " - Folio Ledger Report";
			this.cmbReports.DataSource = dt;
			this.cmbReports.DataTextField = "ReportName" ;
			this.cmbReports.DataValueField = "ReportNo";
			this.cmbReports.DataBind();
			this.cmbReports.SelectedIndex = 0 ;
			lblNAV.Text = "NAVs Updated Upto : " + commFun.GetLastNAV(Session[SessionVariables.DBName].ToString());
			lblLastUpdated.Text = commFun.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());
			commFun = null;
		}		
		/// <summary>
		/// Builds a script tag that opens url in a window named newFrame of 500 by 350. It
		/// registers the tag as a startup script under the key FrameScript, so a second
		/// registration with that key in the same request is ignored.
		/// </summary>
		private void PopUpReportDateFilter(string url)
		{
			string scriptString = "<script language='javascript'>" ;
			scriptString += "window.open('" + url;
			scriptString += "','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');";
			scriptString += "</script>";
			this.RegisterStartupScript("FrameScript",scriptString);
		}
		
		/// <summary>
		/// Walks the view and the grid rows by the same index i, so grid row i must be view row i;
		/// call it only right after the grid is bound to dv. The marker in AMCShorName picks the
		/// heading style: "F", "S" or "E".
		/// </summary>
		private void MergeRow(DataView dv)
		{
			UltraGridCell cell =null;
			// These locals hold cell indexes taken from the enum ordinals: 0, 2, 3, 5 and 6.
			int TranDateCol = Convert.ToInt32(ReportGridField.trandate);
			int TradPricCol = Convert.ToInt32(ReportGridField.TradPric);
			int DebitAmountCol = Convert.ToInt32(ReportGridField.DebitAmount);
			int CreditAmountCol = Convert.ToInt32(ReportGridField.CreditAmount);			
			int CreditUnitsCol = Convert.ToInt32(ReportGridField.CreditUnits);			
			// Counts hidden columns too, so a span reaches the end of the band; for example, 25
			// columns give LastCol 24.
			int LastCol = grdLedgerReport.DisplayLayout.Bands[0].Columns.Count-1;			
			for (int i=0; i < dv.Count; i++)
			{
				// A fund heading fills the row with three spanning cells. With ordinals 0, 2, 3, 5
				// and 6, the first cell covers columns 0 to 2 (ColSpan 3), the second covers 3 to
				// 5 (ColSpan 3), and the third runs from 6 to LastCol. The folio text comes from
				// the "Folio" column, which is not an enum member.
				if(Convert.ToString(dv[i]["AMCShorName"]) == "F")
				{
					cell = grdLedgerReport.Rows[i].Cells[TranDateCol];
					cell.Value = "Fund : "+Convert.ToString(dv[i]["TranTypeDesc"]);					
					cell.Activated = false;
					cell.ColSpan = TradPricCol - TranDateCol + 1;
					cell.Text = "Fund : "+Convert.ToString(dv[i]["TranTypeDesc"]);
					cell.Style.HorizontalAlign = HorizontalAlign.Left;

					cell = grdLedgerReport.Rows[i].Cells[DebitAmountCol];
					cell.Value = Convert.ToString(dv[i]["FundName"]);
					cell.Activated = false;
					cell.ColSpan = CreditAmountCol - DebitAmountCol + 1;
					cell.Text = Convert.ToString(dv[i]["FundName"]);
					cell.Style.HorizontalAlign = HorizontalAlign.Center;

					cell = grdLedgerReport.Rows[i].Cells[CreditUnitsCol];
					cell.Value = "Folio No.: "+Convert.ToString(dv[i]["Folio"]);
					cell.Activated = false;
					cell.ColSpan = LastCol - CreditUnitsCol + 1;					
					cell.Text = "Folio No.: "+Convert.ToString(dv[i]["Folio"]);
					cell.Style.HorizontalAlign = HorizontalAlign.Right;
					// Row styling is set through the cell's Row, so it applies to the whole
					// heading row.
					cell.Row.Style.CssClass = "trebeuchet13black";
					cell.Row.Style.Height = Unit.Pixel(30);
					cell.Row.Style.Font.Bold = true;
				}
				// One cell across the whole row, holding the centred TranTypeDesc text.
				if(Convert.ToString(dv[i]["AMCShorName"]) == "S")
				{
					cell = grdLedgerReport.Rows[i].Cells[TranDateCol];					
					cell.Value = Convert.ToString(dv[i]["TranTypeDesc"]);
					cell.Activated = false;
					cell.Row.Style.CssClass = "trebeuchet11bold";
					cell.ColSpan = LastCol-TranDateCol + 1;
					cell.Text = Convert.ToString(dv[i]["TranTypeDesc"]);
					cell.Style.HorizontalAlign = HorizontalAlign.Center;
				}
				// Only the span is set; the cell keeps its bound value.
				if(Convert.ToString(dv[i]["AMCShorName"]) == "E")
				{
					cell = grdLedgerReport.Rows[i].Cells[TranDateCol];
					cell.ColSpan = LastCol - TranDateCol + 1;
				}
			}
		}
		#endregion Private methods
		#region Grid Events
		/// <summary>
		/// Converts both pickers with DateLibrary; Convert.ToDateTime turns a null Value into
		/// DateTime.MinValue. Also called directly from Page_Load and from the XIRR checkbox
		/// handler.
		/// </summary>
		private void btnGoData_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			fromDate    = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(tranFromDate.Value));
			toDate      = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(tranToDate.Value));
			// When Table12 is hidden (folio mode), the dates are blanked, so the query gets empty
			// strings instead of a range.
			if(!Table12.Visible)
			{
				fromDate = "";
				toDate = "";
			}
			FolioLedger folioLedger = new FolioLedger();
			// The query takes the database name, the group ID as a string, both dates, folio and
			// the XIRR flag.
			ledgerReport = folioLedger.GetReportDataTable(Convert.ToString(Session[SessionVariables.DBName]),Convert.ToString(Session[SessionVariables.GroupID]),fromDate,toDate,folio,chkCalCulateXIRR.Checked);				
			// A non-empty result is sorted by Sequence before binding, and MergeRow indexes into
			// that sorted order. A null or empty table is bound directly and MergeRow is skipped.
			if(ledgerReport != null && ledgerReport.Rows.Count>0)
			{
				dvLedgerReport = new DataView(ledgerReport);
				dvLedgerReport.Sort = "Sequence";
				grdLedgerReport.DataSource = dvLedgerReport;
				grdLedgerReport.DataBind();
				MergeRow(dvLedgerReport);
			}
			else
			{
				grdLedgerReport.DataSource = ledgerReport;
				grdLedgerReport.DataBind();
			}
			
		}
		
		/// <summary>
		/// Keeps the new config in the dataconfig field and returns its data object.
		/// </summary>
		private DataLib GetDataConfigObject()
		{
			dataconfig = new CreateDataConfig();
			return dataconfig.GetDataConfigObject();
		}

		/// <summary>
		/// Runs on grid binding. It hides bookkeeping columns, fixes the order of the visible ones,
		/// sets captions, builds a two-row header and then sets width, format and alignment per
		/// column.
		/// </summary>
		private void grdLedgerReport_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
		{
			//Hiding not needed columns
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("AMCShorName").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("FundName").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("FundID").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("FoliID").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("AMCID").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("GrouName").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("MembInde").Hidden = true;			
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("ShorName").Hidden = true;	
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("Nav").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("Nav").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("NavDate").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("XIRR").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("Sequence").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("Folio").Hidden = true;
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("MembID").Hidden = true;
			
			// The positions 0 to 7 set here are the OriginX values the group headers rely on:
			// Debits at 3 covers DebitAmount and DebitUnits (3 and 4), and Credits at 5 covers
			// CreditAmount and CreditUnits (5 and 6).
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("trandate").Move(0);
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("TranTypeDesc").Move(1);
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("TradPric").Move(2);
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("DebitAmount").Move(3);
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("DebitUnits").Move(4);
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("CreditAmount").Move(5);
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("CreditUnits").Move(6);
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("cbunits").Move(7);

			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("trandate").Header.Caption = "Trans. Date";
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("TranTypeDesc").Header.Caption = "Description";
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("TradPric").Header.Caption = "Trade Price";
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("cbunits").Header.Caption = "Balance Units";

			// Debit and credit columns share the captions "Amount" and "Units"; the Debits and
			// Credits group headers above tell them apart.
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("DebitAmount").Header.Caption = "Amount";
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("DebitUnits").Header.Caption = "Units";
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("CreditUnits").Header.Caption = "Units";
			grdLedgerReport.DisplayLayout.Bands[0].Columns.FromKey("CreditAmount").Header.Caption = "Amount";


		
			
			// Every header first goes to the second header row. The four single headers below then
			// span both rows from row 0, which leaves row 0 above columns 3 to 6 for the two group
			// headers.
			foreach(UltraGridColumn column in e.Layout.Bands[0].Columns)
			{
				column.Header.RowLayoutColumnInfo.OriginY = 1;
			}

			//Merging columns in the Header

			ColumnHeader trandate = new ColumnHeader(true);
			trandate = e.Layout.Bands[0].Columns.FromKey("trandate").Header;
			trandate.RowLayoutColumnInfo.SpanY = 2; 
			trandate.RowLayoutColumnInfo.OriginY = 0; 
			e.Layout.Bands[0].HeaderLayout.Add(trandate); 

			ColumnHeader TranTypeDesc = new ColumnHeader(true);
			TranTypeDesc = e.Layout.Bands[0].Columns.FromKey("TranTypeDesc").Header;
			TranTypeDesc.RowLayoutColumnInfo.SpanY = 2; 
			TranTypeDesc.RowLayoutColumnInfo.OriginY = 0; 
			e.Layout.Bands[0].HeaderLayout.Add(TranTypeDesc); 

			ColumnHeader TradPric = new ColumnHeader(true);
			TradPric = e.Layout.Bands[0].Columns.FromKey("TradPric").Header;
			TradPric.RowLayoutColumnInfo.SpanY = 2; 
			TradPric.RowLayoutColumnInfo.OriginY = 0; 
			e.Layout.Bands[0].HeaderLayout.Add(TradPric); 

			// A free-standing group header that is not tied to any column; its caption sits over
			// the two debit columns.
			ColumnHeader Debits = new ColumnHeader(true);
			Debits.Caption = "Debits";
			Debits.Style.Height = Unit.Pixel(20);
			Debits.RowLayoutColumnInfo.OriginY = 0;
			Debits.RowLayoutColumnInfo.SpanX = 2; 
			Debits.RowLayoutColumnInfo.OriginX = 3; 
			Debits.Style.CssClass = "trebeuchet11black";
			e.Layout.Bands[0].HeaderLayout.Add(Debits); 

			ColumnHeader Credits = new ColumnHeader(true);
			Credits.Caption = "Credits";
			Credits.RowLayoutColumnInfo.OriginY = 0;
			Credits.Style.Height = Unit.Pixel(20);
			Credits.RowLayoutColumnInfo.SpanX = 2; 
			Credits.RowLayoutColumnInfo.OriginX = 5; 
			Credits.Style.CssClass = "trebeuchet11black";
			e.Layout.Bands[0].HeaderLayout.Add(Credits); 

			ColumnHeader cbunits = new ColumnHeader(true);
			cbunits = e.Layout.Bands[0].Columns.FromKey("cbunits").Header;
			cbunits.RowLayoutColumnInfo.SpanY = 2; 
			cbunits.RowLayoutColumnInfo.OriginY = 0; 
			e.Layout.Bands[0].HeaderLayout.Add(cbunits); 
			
			// Styling is chosen by the column's DataType name and, within a type, by the enum
			// member matching the column's index.
			foreach(UltraGridColumn column in grdLedgerReport.Columns)
			{				
				ReportGridField fld = (ReportGridField)column.Index;
				column.Header.Style.VerticalAlign = VerticalAlign.Middle;
				
				column.Header.Style.Padding.Right = Unit.Pixel(3);
				column.CellStyle.Padding.Right = Unit.Pixel(3);


				column.Header.Style.Padding.Left=Unit.Pixel(3);
				column.CellStyle.Padding.Left=Unit.Pixel(3);

				column.CellStyle.TextOverflow = TextOverflow.Ellipsis;			
				// The match uses full type names; columns of any other type get only padding and
				// ellipsis.
				switch(column.DataType)
				{
					case "System.Int16":					
					case "System.Int32":
					case "System.Int64":						
						column.CellStyle.HorizontalAlign = HorizontalAlign.Right;
						column.Header.Style.HorizontalAlign = HorizontalAlign.Right;	
						column.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
						// Integer columns default to 0, and string columns default to an empty
						// string.
						column.DefaultValue = 0;
						break;		 
					case "System.Decimal":

						column.CellStyle.HorizontalAlign = HorizontalAlign.Right;
						column.Header.Style.HorizontalAlign = HorizontalAlign.Right;
						column.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Right;
						// Trade price shows four places, amounts show two and units show three.
						// For example, 1234.5 shows as 1234.50 as an amount and 1234.500 as units.
						switch(fld)
						{					
							case ReportGridField.TradPric:
								column.Format = "0.0000";
								column.Width = Unit.Pixel(107);
								break;
							case ReportGridField.DebitAmount:												
							case ReportGridField.CreditAmount:							
								column.Format = "0.00";
								column.Width = Unit.Pixel(107);
								break;
							case ReportGridField.DebitUnits:						
							case ReportGridField.CreditUnits:						
							case ReportGridField.cbunits:														
								column.Format = "0.000";
								column.Width = Unit.Pixel(107);
								break;
						}					
						break;
					case "System.String":
						
						column.CellStyle.HorizontalAlign = HorizontalAlign.Left;
						column.Header.Style.HorizontalAlign = HorizontalAlign.Left;
						column.DefaultValue = "";
						switch(fld)
						{					
							case ReportGridField.TranTypeDesc:	
								column.CellStyle.HorizontalAlign = HorizontalAlign.Left;
								column.Header.Style.HorizontalAlign = HorizontalAlign.Left;
								column.Width = Unit.Pixel(200);
								column.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Left;
								break;
							case ReportGridField.GrouCode:
								column.Width = Unit.Percentage(6);
								break;
						}
						break;					
					// Only trandate is formatted, as day/month/year.
					case "System.DateTime":
						switch(fld)
						{					
							case ReportGridField.trandate:
								column.CellStyle.HorizontalAlign = HorizontalAlign.Left;
								column.Header.Style.HorizontalAlign = HorizontalAlign.Left;
								column.Width = Unit.Pixel(107);
								column.Format = "dd/MM/yyyy";
								column.Header.SelectedStyle.HorizontalAlign = HorizontalAlign.Left;
								break;
						}
						break;
				}
			}
			

			
		}

		/// <summary>
		/// Redirects to the page that CommonFunctions maps from the selected ReportNo, parsed as a
		/// short.
		/// </summary>
		private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			CommonFunctions commFun = new CommonFunctions();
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
		/// Applies the same date rules as btnGoData_Click and hands folio and the XIRR flag to
		/// PDFExport under the key "FoliLedg". The export runs its own query rather than using the
		/// grid's data.
		/// </summary>
		private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			fromDate    = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(tranFromDate.Value));
			toDate      = DateLibrary.ConvertDateToInternational(Convert.ToDateTime(tranToDate.Value));

			if(!Table12.Visible)
			{
				
				fromDate = "";
				toDate = "";
			}
			PDFExport pdfExport = new PDFExport();
			pdfExport.FromDate = fromDate;
			pdfExport.ToDate = toDate;
			pdfExport.Folio = folio;
			pdfExport.CalculateXIRR = chkCalCulateXIRR.Checked;
			pdfExport.ExportReport("FoliLedg");
			pdfExport = null;
		}

		/// <summary>
		/// Abandon ends the session once the request finishes, and Clear empties its items at once,
		/// before the redirect to the login page.
		/// </summary>
		private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Session.Abandon();
			Session.Clear();
			Response.Redirect("Login.aspx");
		}

		/// <summary>
		/// Goes to the page stored in HomePage, which chkDefaultPage_CheckedChanged can set; if the
		/// key is absent, ToString throws.
		/// </summary>
		private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect(Session[SessionVariables.HomePage].ToString());
		}

		#endregion
		/// <summary>
		/// If this page is the group's default, or the box has just been ticked, it hides the
		/// default-page box and Home and shows Change Login and Change Password; otherwise it does
		/// the reverse. Log off and PDF show in both cases. On a postback Checked already holds the
		/// posted state, so ticking the box switches the buttons in the same response.
		/// </summary>
		private void ShowButtons()
		{
			CommonFunctions commFunction = new CommonFunctions();
			isHomePage = commFunction.isCurrentPageDefault(currentPage,Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]));
			if(isHomePage || chkDefaultPage.Checked)			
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
			commFunction = null;
		}


		/// <summary>
		/// Saves this page's index as the group's default view and stores its page name in
		/// HomePage, so Home and later logins lead here.
		/// </summary>
		protected void chkDefaultPage_CheckedChanged(object sender, System.EventArgs e)
		{
			CommonFunctions commFunction = new CommonFunctions();
			commFunction.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]),
				Convert.ToInt32(Session[SessionVariables.GroupID]),commFunction.GetPageIndex(currentPage));
			Session[SessionVariables.HomePage] = commFunction.GetPageName(commFunction.GetPageIndex(currentPage));
			commFunction = null;
		}
		/// <summary>
		/// A new session that arrives with an ASP.NET_SessionId cookie means the earlier session
		/// has expired, so the user goes to ReLogin.aspx with mode 3. A first visit without the
		/// cookie passes through. Response.Redirect ends the response, so Page_Load goes no
		/// further.
		/// </summary>
		private void ValidateSession()
		{
			if(this.Context.Session.IsNewSession)
			{
				string sCookieHeader = Request.Headers["Cookie"];
				if((null != sCookieHeader) && (sCookieHeader.IndexOf("ASP.NET_SessionId")>=0))
					Response.Redirect("ReLogin.aspx?mode=3");
			}
		}

		/// <summary>
		/// Reruns the query with the new XIRR setting and the dates currently in the pickers.
		/// </summary>
		protected void chkCalCulateXIRR_CheckedChanged(object sender, System.EventArgs e)
		{
			 btnGoData_Click(null,null);
		}

		/// <summary>
		/// Reachable only when btntech is visible, which Page_Load allows just for the group in the
		/// GroupID app setting.
		/// </summary>
		protected void btntech_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("GroupMembers.aspx");
		}
	}
}
