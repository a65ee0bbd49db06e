/*
 * Shows a group's portfolio asset allocation on two tabs, one by company and one by sector, each
 * with a grid and a pie chart. On first load Page_Load calls ShowData(0) to fetch the report
 * DataSet, keeps it in ViewState and fills the reports menu. On every postback it rebinds both
 * charts from that ViewState copy before any control event runs. The radio buttons and dropdowns
 * on each tab set the shared showTop field and call ShowData with 1 for companies, 2 for sectors
 * or 0 for both. ShowData refetches the data, updates ViewState and rebinds that tab's grid and
 * chart. Table 0 holds companies and table 1 sectors, and each ends in a total row that the grids
 * relabel and the charts leave out.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// Page class whose protected control fields are filled from the markup; Page_Load later points
	/// several of them at the controls nested inside UltraWebTab1.
	/// </summary>
	public class PortfolioAssetAllocationReport : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButton rdoButton;
		protected System.Web.UI.WebControls.RadioButton rdoTopSector;
		protected System.Web.UI.WebControls.RadioButton rdoButton1;
		protected System.Web.UI.WebControls.RadioButton rdoTopSector1;
		protected System.Web.UI.WebControls.DropDownList cmbShowTopSector;
		protected System.Web.UI.WebControls.ImageButton btnShowData;
		protected System.Web.UI.WebControls.Label lblCompany;
		protected System.Web.UI.WebControls.Label lblSector;
		protected System.Web.UI.HtmlControls.HtmlTable Table2;
		protected System.Web.UI.HtmlControls.HtmlForm PortfolioSummary;
		protected HeaderControl HeaderControl1;
		protected System.Web.UI.WebControls.Label lblCustName;
		protected Infragistics.WebUI.UltraWebTab.UltraWebTab UltraWebTab1;
		protected System.Web.UI.WebControls.RadioButton rdoShowTopCompany;
		protected System.Web.UI.WebControls.DropDownList cmbShowTop;
		protected System.Web.UI.WebControls.RadioButton rdoShowAllTop;
		protected System.Web.UI.WebControls.Label lblTopCompany;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid UltraWebGrid1;
		protected Infragistics.WebUI.UltraWebChart.UltraChart UltraChart1;
		protected System.Web.UI.WebControls.RadioButton rdoShowTopSector;
		protected System.Web.UI.WebControls.DropDownList cmbShowSector;
		protected System.Web.UI.WebControls.RadioButton rdoShowAllSector;
		protected System.Web.UI.WebControls.Label lblTopSector;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid UltraWebGrid2;
		protected Infragistics.WebUI.UltraWebChart.UltraChart UltraChart2;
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

		#region CompanywiseFields ENUM
		/// <summary>
		/// Column positions of the company table. The layout handler casts each grid column's Index
		/// to this enum, so the order here must match the order the Move calls leave the columns
		/// in.
		/// </summary>
		private enum CompanywiseFields
		{
			CompName		= 0,
			PERCHOLD		= 1,
			MarketValue		= 2,
			COMPID			= 3,
			GrouCode		= 4,
			GroupName		= 5
		}
		#endregion

		#region SectorwiseFields ENUM
		/// <summary>
		/// Column positions of the sector table, used the same way as CompanywiseFields by the
		/// sector layout handler.
		/// </summary>
		private enum SectorwiseFields
		{
			Sector			= 0,
			PERCHOLD		= 1,
			MarketValue		= 2,
			INDUID			= 3,
			GrouCode		= 4
		}
		#endregion

		#region PAGE LOAD EVENT

		override protected void OnInit(EventArgs e)
		{
			// The Click handlers are wired before base.OnInit, so they exist before postback
			// events are raised for the image buttons.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
            this.btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
            this.btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
            this.btnPDF.Click += new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
            this.btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
            this.btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
            this.btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);

		}
		#endregion

        /// <summary>
        /// Report DataSet for the current request. ShowData fills it from the data layer, or
        /// Page_Load restores it from ViewState; GetData reads it to build the pie charts.
        /// </summary>
        private DataSet portfolioAssetAllocationData = null;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid dummyGrid = null;
		protected Infragistics.WebUI.UltraWebChart.UltraChart dummyChart =  null;
		protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid dummyGrid1 = null;
		protected Infragistics.WebUI.UltraWebChart.UltraChart dummyChart1 =  null;
        /// <summary>
        /// Group name fetched by GetGroupName, which also shows it in lblCustName.
        /// </summary>
        private string grpName = "";
        /// <summary>
        /// Row limit passed to the report query. The page object is rebuilt on each request, so
        /// this is back to 10 at the start of every postback until a handler changes it; 0 asks for
        /// all rows.
        /// </summary>
        private int showTop = 10;

		#region WEBGRID INITIALIZELAYOUT EVENT FOR COMPANYWISE
		/// <summary>
		/// Runs while the company grid binds. It hides the id and group columns, puts name,
		/// percentage and market value first, and styles every column by its data type.
		/// </summary>
		private void grdCompanywise_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
		{			
			e.Layout.Bands[0].Columns.FromKey("COMPID").Hidden						= true;
			e.Layout.Bands[0].Columns.FromKey("GrouCode").Hidden						= true;
			e.Layout.Bands[0].Columns.FromKey("GroupName").Hidden					= true;
            e.Layout.Bands[0].Columns.FromKey("CompName").Move(0);
			e.Layout.Bands[0].Columns.FromKey("PERCHOLD").Move(1);
			e.Layout.Bands[0].Columns.FromKey("MarketValue").Move(2);
			e.Layout.Bands[0].Columns.FromKey("CompName").Header.Caption			= "Company Name";
			e.Layout.Bands[0].Columns.FromKey("PERCHOLD").Header.Caption			= "Percentage Allocated";
			e.Layout.Bands[0].Columns.FromKey("MarketValue").Header.Caption		= "Market Value";
			foreach (Infragistics.WebUI.UltraWebGrid.UltraGridColumn gridColumn in e.Layout.Bands[0].Columns)
			{
				// After the three Move calls, index 0, 1 and 2 are CompName, PERCHOLD and
				// MarketValue, which matches the enum values.
				CompanywiseFields co		= (CompanywiseFields )gridColumn.Index;
				gridColumn.Header.Style.Height							= Unit.Pixel(35);
				gridColumn.Header.Style.VerticalAlign					= VerticalAlign.Middle;
				gridColumn.Header.Style.Padding.Right					= Unit.Pixel(3);
				gridColumn.CellStyle.Padding.Right						= Unit.Pixel(3);
				gridColumn.Header.Style.Padding.Left					= Unit.Pixel(3);
				gridColumn.CellStyle.Padding.Left						= Unit.Pixel(3);
                gridColumn.CellStyle.TextOverflow = Infragistics.WebUI.UltraWebGrid.TextOverflow.Ellipsis;

				// DataType holds the column's .NET type name, so numbers align right and text
				// aligns left.
				switch(gridColumn.DataType)
				{
					case "System.Int16":
					case "System.Int32":
					case "System.Int64":
						gridColumn.CellStyle.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.Style.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.SelectedStyle.HorizontalAlign			= HorizontalAlign.Right;
						gridColumn.DefaultValue						= 0;
						break;
					case "System.Decimal":
						gridColumn.CellStyle.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.Style.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.SelectedStyle.HorizontalAlign			= HorizontalAlign.Right;
						switch(co)
						{
							case CompanywiseFields.PERCHOLD:
								// Percentages keep two decimals, so 12.3 shows as 12.30. Market
								// values use "0", so 1234.56 shows as 1235.
								gridColumn.Format								= "0.00";
								gridColumn.Width								= Unit.Percentage(10);
								break;
							case CompanywiseFields.MarketValue:
								gridColumn.Format								= "0";
								gridColumn.Width								= Unit.Percentage(10);
								break;
						}
						break;
					case "System.String":
						gridColumn.CellStyle.HorizontalAlign					= HorizontalAlign.Left;
						gridColumn.Header.Style.HorizontalAlign					= HorizontalAlign.Left;						
						gridColumn.DefaultValue						= "";
                        switch (co)
                        {
                            case CompanywiseFields.CompName:
                                gridColumn.Width = Unit.Percentage(20);
                                break;
                        }
						break;
				}
			}
		}
		#endregion

		#region WEBGRID INITIALIZELAYOUT EVENT FOR SECTORWISE
		/// <summary>
		/// Sector counterpart of grdCompanywise_InitializeLayout. It has no GroupName column to
		/// hide and keeps the Sector column's own caption.
		/// </summary>
		private void grdSectorwise_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
		{			
			e.Layout.Bands[0].Columns.FromKey("INDUID").Hidden						= true;
			e.Layout.Bands[0].Columns.FromKey("GrouCode").Hidden						= true;
			e.Layout.Bands[0].Columns.FromKey("Sector").Move(0);
			e.Layout.Bands[0].Columns.FromKey("PERCHOLD").Move(1);
			e.Layout.Bands[0].Columns.FromKey("MarketValue").Move(2);
			e.Layout.Bands[0].Columns.FromKey("PERCHOLD").Header.Caption			= "Percentage Allocated";
			e.Layout.Bands[0].Columns.FromKey("MarketValue").Header.Caption		= "Market Value";
			foreach (Infragistics.WebUI.UltraWebGrid.UltraGridColumn gridColumn in e.Layout.Bands[0].Columns)
			{
				SectorwiseFields sector			= (SectorwiseFields )gridColumn.Index;
				gridColumn.Header.Style.Height							= Unit.Pixel(35);
				gridColumn.Header.Style.VerticalAlign					= VerticalAlign.Middle;
				gridColumn.Header.Style.Padding.Right					= Unit.Pixel(3);
				gridColumn.CellStyle.Padding.Right						= Unit.Pixel(3);
				gridColumn.Header.Style.Padding.Left					= Unit.Pixel(3);
				gridColumn.CellStyle.Padding.Left						= Unit.Pixel(3);
                gridColumn.CellStyle.TextOverflow = Infragistics.WebUI.UltraWebGrid.TextOverflow.Ellipsis;

				switch(gridColumn.DataType)
				{
					case "System.Int16":
					case "System.Int32":
					case "System.Int64":
						gridColumn.CellStyle.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.Style.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.SelectedStyle.HorizontalAlign			= HorizontalAlign.Right;
						gridColumn.DefaultValue						= 0;
						break;
					case "System.Decimal":
						gridColumn.CellStyle.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.Style.HorizontalAlign					= HorizontalAlign.Right;
						gridColumn.Header.SelectedStyle.HorizontalAlign			= HorizontalAlign.Right;
						switch(sector)
						{
							case SectorwiseFields.PERCHOLD:
								gridColumn.Format								= "0.00";
								gridColumn.Width								= Unit.Percentage(10);
								break;
							case SectorwiseFields.MarketValue:
								gridColumn.Format								= "0";
								gridColumn.Width								= Unit.Percentage(10);
								break;
						}
						break;
					case "System.String":
						gridColumn.CellStyle.HorizontalAlign					= HorizontalAlign.Left;
						gridColumn.Header.Style.HorizontalAlign					= HorizontalAlign.Left;						
						gridColumn.DefaultValue						= "";
                        switch (sector)
                        {
                            case SectorwiseFields.Sector:
                                gridColumn.Width = Unit.Percentage(20);
                                break;
                        }
						break;
				}
			}
		}
		#endregion
        
        #region GET DETAILS ( Reports Dropdown)
        /// <summary>
        /// Fills the reports dropdown with ReportName text and ReportNo values and selects its
        /// first entry. It also writes the NAV and last-updated labels for the session's database.
        /// It is called only on first load; the dropdown keeps its items across postbacks through
        /// ViewState.
        /// </summary>
        private void GetDetails()
        {
            CommonFunctions objComFunc = new CommonFunctions();

            DataTable dtRep = objComFunc.FillCombo();

            cmbReports.DataSource = dtRep;
            cmbReports.DataTextField = "ReportName";
            cmbReports.DataValueField = "ReportNo";
            cmbReports.DataBind();
            cmbReports.SelectedIndex = 0;

            lblNAV.Text = "NAVs updated upto : " + objComFunc.GetLastNAV(Session[SessionVariables.DBName].ToString());
            lblLastUpdated.Text = objComFunc.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());

            objComFunc = null;
        }
        #endregion



		#region GET GROUP NAME
		private void GetGroupName()
		{	
				
			CommonFunctions objComFunc	= null;
			CreateDataConfig objDataconfig	= null;
			try
			{
				objDataconfig	= new CreateDataConfig();
				objComFunc		= new CommonFunctions();
                // The bridge comes from a factory keyed by CommonLibBridge and is cast to the
                // interface that offers GetGroupName.
                Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge objcometlib = (Bralerio.AppServices.IBridge.VMGold.MFWE.ICommonLibBridge)objComFunc.GetBridgeObject(objDataconfig, Bralerio.AppServices.BridgeFactory.VMGold.MFWE.BridgeFactoryClassList.CommonLibBridge); 
				// The lookup needs both the DBName and GroupID session values. A missing GroupID
				// converts to 0 through Convert.ToInt32.
				grpName			= objcometlib.GetGroupName(Session[SessionVariables.DBName].ToString(),Convert.ToInt32(Session[SessionVariables.GroupID]));
				lblCustName.Text= grpName;
			}
			catch
			{
				// Rethrowing keeps the original stack trace while the finally block still runs.
				throw;
			}
			finally
			{
				objComFunc		= null;
				// The data config is disposed even when the lookup throws, as long as it was
				// created.
				if (objDataconfig != null)
                    objDataconfig.DisposeDataConfigObject();
			}
		}
		#endregion
		#region POPUP REPORT FILTER
		/// <summary>
		/// Opens url in a 500 by 350 window named newFrame when the page loads. Registering under
		/// the fixed key "FrameScript" means only one such script is emitted per render.
		/// </summary>
		private void PopUpReportDateFilter(string url)
		{
			string js = "<script language='javascript'>window.open('"+url+"','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');</script>";
			this.Page.RegisterStartupScript ("FrameScript", js);
		}
		#endregion

        /// <summary>
        /// Set by ShowButtons from the stored default page of the session's group.
        /// </summary>
        private bool isHomePage = false;
        /// <summary>
        /// Key for this page in the default-page lookups. Page_Load must set it before ShowButtons
        /// and before chkDefaultPage_CheckedChanged read it.
        /// </summary>
        string currentPage = "";
        string groupID = "";

        #region PAGELOAD
		/// <summary>
		/// Runs on every request. It checks the session, loads the group name and button
		/// visibility, finds the tab's nested controls, re-wires their handlers and redraws the
		/// charts. The first load also fetches and binds the data.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            this.UltraWebGrid1.BorderWidth = Unit.Pixel(1);
            // This runs first because every later step reads session values. A redirect here ends
            // the request before they are used.
            ValidateSession();
            GetGroupName();
            currentPage = "PortfolioAssetAllocation";
            ShowButtons();
            groupID = System.Configuration.ConfigurationSettings.AppSettings["GroupID"].ToString();

            CommonFunctions objPageName = new CommonFunctions();
            this.Page.Title = objPageName.GetTitleName() + " - Portfolio Asset Allocation Report";

            // The tech button is shown only when the session's group equals the GroupID in the app
            // settings.
            if (Session[SessionVariables.GroupID].ToString() == groupID)
            {
                btntech.Visible = true;
            }
            else
            {
                btntech.Visible = false;
            }
			// The grids, charts, labels and dropdowns sit inside the tab control, so they are
			// looked up with FindControl. Any that are not found stay null, and the binding code
			// skips those.
			dummyGrid			= (Infragistics.WebUI.UltraWebGrid.UltraWebGrid)UltraWebTab1.FindControl("UltraWebGrid1");
			dummyChart			= (Infragistics.WebUI.UltraWebChart.UltraChart)UltraWebTab1.FindControl("UltraChart1");
			dummyGrid1			= (Infragistics.WebUI.UltraWebGrid.UltraWebGrid)UltraWebTab1.FindControl("UltraWebGrid2");
			dummyChart1			= (Infragistics.WebUI.UltraWebChart.UltraChart)UltraWebTab1.FindControl("UltraChart2");
			lblCompany			= (Label)UltraWebTab1.FindControl("lblTopCompany");
			lblSector			= (Label)UltraWebTab1.FindControl("lblTopSector");

			cmbShowTop			= (DropDownList)UltraWebTab1.FindControl("cmbShowTop");
            // Company count changes post back at once, so SetSelectedCompany runs on the same
            // selection.
            cmbShowTop.AutoPostBack = true;
            cmbShowTopSector	= (DropDownList)UltraWebTab1.FindControl("cmbShowSector");


			rdoButton			= (RadioButton)UltraWebTab1.FindControl("rdoShowTopCompany");
			// These handlers are added in code, so they must be added again on every request
			// before the change events are raised after Load.
			rdoButton.CheckedChanged		+= new EventHandler(ShowTopSelected);
			rdoButton1			= (RadioButton)UltraWebTab1.FindControl("rdoShowAllTop");
			rdoButton1.CheckedChanged		+= new EventHandler(ShowAllCompanies);
			rdoTopSector		= (RadioButton)UltraWebTab1.FindControl("rdoShowTopSector");
			rdoTopSector.CheckedChanged		+= new EventHandler(ShowTopSelectedSector);
			rdoTopSector1		= (RadioButton)UltraWebTab1.FindControl("rdoShowAllSector");
			rdoTopSector1.CheckedChanged	+= new EventHandler(ShowAllSectors);
			cmbShowTop.SelectedIndexChanged	+= new EventHandler(SetSelectedCompany);
			cmbShowTopSector.SelectedIndexChanged	+= new EventHandler(SetSelectedSector);
			// Charts are rebound from the ViewState copy on each postback. An event handler that
			// calls ShowData later in the request rebinds them again with fresh data.
			if (this.ViewState["PortfolioData"]!=null)
			{
				portfolioAssetAllocationData			= (DataSet)this.ViewState["PortfolioData"];
				if (dummyChart != null) 
				{
					dummyChart.DataSource		= GetData(0);
					dummyChart.PieChart.Labels.Visible	= true;
					dummyChart.PieChart.ColumnIndex		= 0;
					dummyChart.Data.RowLabelsColumn		= 1;
					dummyChart.DataBind();
					SetChartProperties(this.dummyChart);
				}
				if (dummyChart1 != null) 
				{
					dummyChart1.DataSource		= GetData(1);
					dummyChart1.PieChart.Labels.Visible	= true;
					dummyChart1.PieChart.ColumnIndex		= 0;
					dummyChart1.Data.RowLabelsColumn		= 1;
					dummyChart1.DataBind();
					SetChartProperties(this.dummyChart1);
				}
			}
			// First load: sets the dropdowns' enabled state from the radios, binds both tabs, then
			// fills the reports menu.
			if (!IsPostBack)
			{
				ShowTopSelected(null,e);
				ShowTopSelectedSector(null,e);
				ShowData(0);
				this.ViewState.Add("PortfolioData",portfolioAssetAllocationData);
                GetDetails();
			}
            // The GO button's client onclick returns CheckCurrentPage(); a false result cancels
            // the postback.
            btnGO.Attributes.Add("onclick", "return CheckCurrentPage();");
		}
		#endregion

		#region GETDATA
		/// <summary>
		/// Builds the pie chart source for table 0 (companies) or table 1 (sectors), with
		/// Percentage and TextField columns. It also sets the matching "Top N" label. The loop
		/// stops at Count - 2, so the last row, the total, is not added to the chart. For rows
		/// 25.456, 20.1, 15.004, 9.5 and a total, the chart gets four rows. The first three round
		/// to 25.46 + 20.10 + 15.00, so the label reads "Top 3 Companies : 60.56%". An empty table
		/// gives no rows and "Top 0 Company : 0%".
		/// </summary>
		private DataTable GetData(int tableIndex)
		{
			DataTable dtPieChart		= new DataTable();
			decimal decTotalPercentage	= 0;
			decimal decTotalPercentage1	= 0;
			int intRowCount				= 0;

			//creating the columns of the DataSource by user defined.
			dtPieChart.Columns.Add("Percentage",typeof(decimal));
			dtPieChart.Columns.Add("TextField",typeof(string));

			//object to use create rows and add to DataSource table
			DataRow drows				= null;
			//looping the Datatable to fill the DataSource for the PieChart
			

			for (int rowcounter=0;rowcounter<=portfolioAssetAllocationData.Tables[tableIndex].Rows.Count - 2; rowcounter++)
			{
				//creates a new row with two fields as created above
				drows								= dtPieChart.NewRow();
				//stores the Percentage into the Percentage field
				drows["Percentage"]					= portfolioAssetAllocationData.Tables[tableIndex].Rows[rowcounter]["PERCHOLD"];
				//checks whether the three top records have added to the chart
				if (rowcounter < 3)
				{
					//to avoid total row in the datasource
					if (rowcounter != portfolioAssetAllocationData.Tables[tableIndex].Rows.Count - 1)
					{
						if (tableIndex == 0)
						{
                            // A null PERCHOLD counts as 0 in the label sum, while the chart row
                            // still carries the null.
                            decTotalPercentage	+= Math.Round(Convert.ToDecimal(portfolioAssetAllocationData.Tables[tableIndex].Rows[rowcounter]["PERCHOLD"] == System.DBNull.Value ? 0 : portfolioAssetAllocationData.Tables[tableIndex].Rows[rowcounter]["PERCHOLD"]), 2);
							intRowCount++;
                        }
						else if (tableIndex == 1)
						{
                            decTotalPercentage1 += Math.Round(Convert.ToDecimal(portfolioAssetAllocationData.Tables[tableIndex].Rows[rowcounter]["PERCHOLD"] == System.DBNull.Value ? 0 : portfolioAssetAllocationData.Tables[tableIndex].Rows[rowcounter]["PERCHOLD"]), 2);
							intRowCount++;
						}
					}
				}
				//stores the Company name or the Sector name into the TextField field
				//created earlier
				drows["TextField"]					= tableIndex == 0 ? portfolioAssetAllocationData.Tables[tableIndex].Rows[rowcounter]["CompName"] : portfolioAssetAllocationData.Tables[tableIndex].Rows[rowcounter]["Sector"];
				//adding the row to the table
				dtPieChart.Rows.Add(drows);
			}
			if (tableIndex == 0)
			{
				lblCompany.Font.Bold		= true;
				// The plural wording is used only when more than one row was summed.
				lblCompany.Text				= ("Top " + intRowCount + (intRowCount > 1 ? " Companies : " : " Company : " )) + Math.Round(decTotalPercentage,2) + "%";
			}
			if (tableIndex == 1)
			{
				lblSector.Font.Bold			= true;
				lblSector.Text				= ("Top " + intRowCount + (intRowCount > 1 ? " Sectors : " : " Sector : " )) + Math.Round(decTotalPercentage1,2) + "%";
			}

			return dtPieChart;
		}
		#endregion
		#region EVENT ROUTINES
		#region SHOW TOP SELECTED
		/// <summary>
		/// Enables the company count dropdown only while the "top companies" radio is checked.
		/// </summary>
		private void ShowTopSelected(object sender, System.EventArgs e)
		{
			if (rdoButton.Checked)
			{
				cmbShowTop.Enabled				= true;
			}
			else
			{
				cmbShowTop.Enabled				= false;
			}
		}
		#endregion
		#region SHOW ALL COMPANIES
		/// <summary>
		/// Raised when the "all companies" radio changes state. Leaving "top" mode disables the
		/// dropdown and sets showTop to 0 before reloading.
		/// </summary>
		private void ShowAllCompanies(object sender, System.EventArgs e)
		{			
			if (rdoButton.Checked)		
			{
				cmbShowTop.Enabled				= true;
			}
			else
			{
				cmbShowTop.Enabled				= false;
				// Show all: no top limit.
				showTop							= 0;
			}

			// With the sector dropdown in use, only the company tab is reloaded. Otherwise both
			// tabs reload with the same limit.
			if (cmbShowTopSector.Enabled && cmbShowTopSector.SelectedValue != null)
			{
				ShowData(1);
			}
			else
			{
				ShowData(0);
			}
			// The dropdown is reset after the reload, so it shows its first entry the next time
			// "top" mode is chosen.
			cmbShowTop.SelectedIndex			= 0;
		}
		#endregion

		#region SHOW ALL SECTORS
		/// <summary>
		/// Sector mirror of ShowAllCompanies. It reloads only the sector tab (2) while the company
		/// dropdown is enabled, and both tabs otherwise.
		/// </summary>
		private void ShowAllSectors(object sender, System.EventArgs e)
		{			
			if (rdoTopSector.Checked)
			{
				cmbShowTopSector.Enabled			= true;
			}
			else
			{
				cmbShowTopSector.Enabled			= false;
				// Show all: no top limit.
				showTop							= 0;
			}
			if (cmbShowTop.Enabled && cmbShowTop.SelectedValue != null)
			{
				ShowData(2);
			}
			else
			{
				ShowData(0);
			}
			cmbShowTopSector.SelectedIndex		= 0;
		}
		#endregion

		#region SHOW TOP SELECTED SECTOR
		/// <summary>
		/// Enables the sector count dropdown only while the "top sectors" radio is checked.
		/// </summary>
		private void ShowTopSelectedSector(object sender, System.EventArgs e)
		{
			if (rdoTopSector.Checked)
			{
				cmbShowTopSector.Enabled			= true;
			}
			else
			{
				cmbShowTopSector.Enabled			= false;
			}
		}
		#endregion

		#region SET SELECTED TOP COMPANIES
		/// <summary>
		/// Handles a company count choice. An entry whose value is 0 leaves the grid as it is. Any
		/// other entry's displayed text becomes the limit, so picking "20" reloads the company tab
		/// with showTop 20.
		/// </summary>
		private void SetSelectedCompany(object sender, System.EventArgs e)
		{
			// Starts from 10 so that a value-0 entry leaves the limit at 10.
			showTop		= 10;
			if (cmbShowTop != null)
			{
				if (cmbShowTop.SelectedValue != null && Convert.ToInt32(cmbShowTop.SelectedValue) != 0)
				{
					showTop	= Convert.ToInt32(cmbShowTop.SelectedItem.Text);
					ShowData(1);
				}
			}
		}
		#endregion

		#region SET SELECTED TOP SECTORS
		/// <summary>
		/// Sector counterpart of SetSelectedCompany. It does not reset showTop, which is 10 on a
		/// fresh request, and reloads only the sector tab.
		/// </summary>
		private void SetSelectedSector(object sender, System.EventArgs e)
		{
			if (cmbShowTopSector != null)
			{
				if (cmbShowTopSector.SelectedValue != null && Convert.ToInt32(cmbShowTopSector.SelectedValue) != 0)
				{
					showTop	= Convert.ToInt32(cmbShowTopSector.SelectedItem.Text);
					ShowData(2);
				}
			}
		}
		#endregion
		#endregion

		#region SHOW DATA
		/// <summary>
		/// tabIndex 0 binds both tabs, 1 only companies and 2 only sectors. The query always
		/// returns both tables, cut to the current showTop.
		/// </summary>
		private void ShowData(int tabIndex)
		{
            PortFolioAssetAllocation objPortFolioAssetAllocation = new PortFolioAssetAllocation();
            portfolioAssetAllocationData			= objPortFolioAssetAllocation.GetReportDatatable(Convert.ToString(Session[SessionVariables.DBName]),Convert.ToString(Session[SessionVariables.GroupID]),showTop);
			// ViewState keeps what each tab shows, for the charts of later postbacks: the whole
			// DataSet when both tabs are loaded, else only the reloaded tab's table.
			if (!IsPostBack || tabIndex == 0)
			{
				this.ViewState["PortfolioData"]		= portfolioAssetAllocationData;
			}
			else if (portfolioAssetAllocationData != null)
			{
				// The fetch used one showTop for both tables. Only the reloaded tab's table is
				// copied into the stored DataSet, so the other tab keeps the rows it showed at its
				// own limit. This relies on the full copy stored on first load.
				DataSet shownData					= (DataSet)this.ViewState["PortfolioData"];
				shownData.Tables[tabIndex - 1].Clear();
				shownData.Tables[tabIndex - 1].Merge(portfolioAssetAllocationData.Tables[tabIndex - 1]);
				this.ViewState["PortfolioData"]		= shownData;
			}
			// With a null result the stored data and current grids are left unchanged.
			if (portfolioAssetAllocationData != null)
			{
				if (tabIndex == 1 || tabIndex == 0)
				{
					if (dummyGrid != null)
					{
						// The layout handler is attached before DataBind, so it is in place when
						// binding builds the grid's columns.
						dummyGrid.InitializeLayout			+=new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(grdCompanywise_InitializeLayout);
						dummyGrid.DisplayLayout.ClientSideEvents.AfterSelectChangeHandler	= "DeselectAll('UltraWebGrid1',0)";
						dummyGrid.DataSource				= portfolioAssetAllocationData.Tables[0];
						dummyGrid.DataMember				= portfolioAssetAllocationData.Tables[0].TableName;
						dummyGrid.DataBind();						
						// Restyles the last bound row, the total, once the grid has rows.
						MergeRow(dummyGrid);
					}
					if (dummyChart != null)
					{
						dummyChart.DataSource		= GetData(0);
						dummyChart.PieChart.Labels.Visible	= true;
						dummyChart.PieChart.ColumnIndex		= 0;
						dummyChart.Data.RowLabelsColumn		= 1;
						dummyChart.DataBind();
						SetChartProperties(this.dummyChart);
					}
				}
				// Tab 2 and tab 0 bind table 1 into the sector grid and chart.
				if (tabIndex == 2 || tabIndex == 0)
				{
					if (dummyGrid1 != null)
					{
						dummyGrid1.InitializeLayout			+=new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(grdSectorwise_InitializeLayout);
						dummyGrid1.DisplayLayout.ClientSideEvents.AfterSelectChangeHandler	= "DeselectAll('UltraWebGrid2',1)";
						dummyGrid1.DataSource				= portfolioAssetAllocationData.Tables[1];
						dummyGrid1.DataMember				= portfolioAssetAllocationData.Tables[1].TableName;
						dummyGrid1.DataBind();		
						MergeRow(dummyGrid1);
					}
					if (dummyChart1 != null)
					{
						dummyChart1.DataSource		= GetData(1);
						dummyChart1.PieChart.Labels.Visible	= true;
						dummyChart1.PieChart.ColumnIndex		= 0;
						dummyChart1.Data.RowLabelsColumn		= 1;
						dummyChart1.DataBind();
						SetChartProperties(this.dummyChart1);
					}
				}				
			}
		}
		#endregion
        #region GO BUTTON
        /// <summary>
        /// Sends the user to the page for the report number chosen in the reports dropdown; the
        /// value must convert to Int16.
        /// </summary>
        private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CommonFunctions objPageName = new CommonFunctions();
            Response.Redirect(objPageName.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
            objPageName = null;
        }
        #endregion

        #region HOME Button Click
        private void btnHome_Click(object sender, ImageClickEventArgs e)
        {
            // Returns to the home page stored in the session, which chkDefaultPage_CheckedChanged
            // can change.
            Response.Redirect(Session[SessionVariables.HomePage].ToString());
        }
        #endregion

        #region Sign off button click Event
        private void btnLogOff_Click(object sender, ImageClickEventArgs e)
        {
            // The session is abandoned before the redirect, so the next request starts a new
            // session and must log in again.
            Session.Abandon();
            Session.Clear();
            Response.Redirect("Login.aspx");
        }
        #endregion

        #region PDF BUTTON CLICK
        private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            PDFExport objPDF = new PDFExport();
            // The export takes the company tab's choice as the page shows it: all companies, or
            // the top count picked (10 while none is).
            objPDF.ShowTop = !rdoButton.Checked ? 0 : Convert.ToInt32(cmbShowTop.SelectedValue) == 0 ? 10 : Convert.ToInt32(cmbShowTop.SelectedItem.Text);
            // The export uses its own ShowTop from the controls, not the page's showTop field,
            // which is back to 10 on each request.
            objPDF.ExportReport("PortAsseAllo");
            objPDF = null;
        }
        #endregion


        #region SHOW BUTTONS
        /// <summary>
        /// When this page is the group's default, or the default box is checked on this post, the
        /// checkbox and Home button are hidden and the change login and password buttons are shown;
        /// otherwise the reverse. Both branches show sign off and PDF.
        /// </summary>
        private void ShowButtons()
        {
            CommonFunctions objPageName = new CommonFunctions();
            isHomePage = objPageName.isCurrentPageDefault(currentPage, Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]));
            // chkDefaultPage.Checked already holds the posted value during Load, so checking the
            // box hides these buttons on the same request.
            if (isHomePage == true || chkDefaultPage.Checked == true)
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
            objPageName = null;
        }
        #endregion

        #region Change Login click Event
        private void btnChanLogi_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("ChangeLogin.aspx");
        }
        #endregion

        #region Change Password Click Event
        private void btnChanPass_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("ChangePassword.aspx");
        }
        #endregion

        #region Merge row
        /// <summary>
        /// Marks the grid's last row as the total row by relabelling its first cell and styling it.
        /// The index is Count - 1, so the grid must have at least one row.
        /// </summary>
        private void MergeRow(Infragistics.WebUI.UltraWebGrid.UltraWebGrid oGrid)
        {
            Infragistics.WebUI.UltraWebGrid.UltraGridRow oGridRow = null;
            int stopIndex = oGrid.Rows.Count - 1;
            oGridRow = oGrid.Rows[stopIndex];
            oGridRow.Cells[0].Text = "Total ";
            oGridRow.Style.BackgroundImage = "images/grand_bg.gif";
            oGridRow.Style.CssClass = "trebeuchet11boldbg1";
        }
        #endregion

        #region Defulat P or Y Checked Changed Event
        /// <summary>
        /// Saves this page as the group's default view and points the session's home page at it,
        /// using the page index looked up from currentPage.
        /// </summary>
        protected void chkDefaultPage_CheckedChanged(object sender, EventArgs e)
        {

            CommonFunctions objcomfunc = new CommonFunctions();
            objcomfunc.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]), objcomfunc.GetPageIndex(currentPage));
            Session[SessionVariables.HomePage] = objcomfunc.GetPageName(objcomfunc.GetPageIndex(currentPage));
            objcomfunc = null;
        }
        #endregion

		/// <summary>
		/// Switches the chart to a custom skin and appends eleven paint elements, which the chart
		/// uses for its pie slices in this order. Each call adds to whatever the skin already
		/// holds.
		/// </summary>
		private void SetChartProperties(Infragistics.WebUI.UltraWebChart.UltraChart chart)
		{
			chart.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomSkin;
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(138, 234, 167)));
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 207, 0))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 84, 0))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(2, 117, 206))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(254, 240, 182))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(3, 212, 67))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255,168, 0))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(217, 166, 253))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(0, 174, 255))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255, 252, 0))); 
			chart.ColorModel.Skin.PEs.Add(new Infragistics.UltraChart.Resources.Appearance.PaintElement(Color.FromArgb(255,0, 156))); 
		}

        #region Validate Session
        /// <summary>
        /// A new session whose request still carries an ASP.NET_SessionId cookie means the
        /// browser's earlier session is no longer on the server. That user is sent to the re-login
        /// page instead of this report.
        /// </summary>
        private void ValidateSession()
        {
            // context
            if (this.Context.Session.IsNewSession)
            {
                // check for session id
                string cookie = Request.Headers["Cookie"];
                if (null != cookie)
                {
                    if (cookie.IndexOf("ASP.NET_SessionId") >= 0)
                    {
                        // Response.Redirect ends the request here, so Page_Load stops before
                        // reading the missing session values.
                        Response.Redirect("ReLogin.aspx?mode=3");
                    }
                }
            }
        }
        #endregion
        #region BUTTONS CLICK
        protected void btntech_Click(object sender, EventArgs e)
        {
            Response.Redirect("GroupMembers.aspx");
        }
        #endregion
    }
}
