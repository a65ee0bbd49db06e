/*
 * Shows the signed-in group's mutual fund portfolio in a grid, together with a report picker and
 * the date up to which NAVs were last updated. Every request reads the group name using the DBName
 * and GroupID that sign-in left in session. Only the first request fetches the portfolio rows,
 * sorts them by Sequence, binds them to the grid and then restyles heading, subtotal and folio
 * rows in MergeRow. The grid's layout and row handlers, wired in InitializeComponent, hide
 * bookkeeping columns, format columns by data type and position, and colour the change column. The
 * GO button turns the chosen report number into a redirect.
 */
#region Using Directives
using System;
using System.Data;
using System.Drawing;
using Infragistics.WebUI.UltraWebGrid;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using System.Web.UI.WebControls;
#endregion

namespace Bralerio.Web.UI.MF
{
    public class HomePage : System.Web.UI.Page 
    {
        #region Variables
        /// <summary>
        /// Set by GetGroupName on every request and shown in the group heading label.
        /// </summary>
        String grpName = "";
        /// <summary>
        /// Filled only on the first request; a page instance lives for one request, so on postbacks
        /// this stays null.
        /// </summary>
        DataTable cliePortfoliData = null;
        /// <summary>
        /// Sorted view whose row order MergeRow relies on to pair view rows with grid rows by
        /// position.
        /// </summary>
        DataView dvPortfolio = null; 
        #endregion

        #region WebDesigner Generated Code

        #region Local Variables

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected HeaderControl HeaderControl1;
        protected System.Web.UI.HtmlControls.HtmlTable Table5;
        protected System.Web.UI.WebControls.Label lblGrpHeadNm;
        protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdPortfolio;
        protected System.Web.UI.WebControls.Label lblNAV;
        protected System.Web.UI.WebControls.DropDownList cmbReports;
        protected System.Web.UI.WebControls.ImageButton btnGO;
        protected System.Web.UI.WebControls.LinkButton lnkChangeLogin;
        protected System.Web.UI.WebControls.LinkButton lnlChangePassword;
        protected System.Web.UI.WebControls.LinkButton lnkLogOff;
        protected FooterControl FooterControl1;
        #endregion

        #endregion
        
        #region Page Load
        /// <summary>
        /// Paeg Load Event Handler
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A new bridge config is created for this load and disposed in finally, even when the
            // rethrow runs.
            CommonFunctions objFunctions = null ;
            CreateDataConfig objDataConfig =null ;
            try
            {
                objDataConfig  = new CreateDataConfig();
                objFunctions = new CommonFunctions();
                // Runs before the postback test, so the heading label is refreshed on postbacks
                // too; it needs session DBName to be set, because GetGroupName calls ToString on
                // it.
                GetGroupName();
                // The grid, report list and NAV label are bound only on the first request; on
                // postbacks they keep whatever state the controls restore themselves.
                if (!(this.Page.IsPostBack) )
                {
                    IClientPortfolioBridge objBridge = (IClientPortfolioBridge)objFunctions.GetBridgeObject(objDataConfig,BridgeFactoryClassList.ClientPortfolio);
                    #region Page Logic
                    // Convert turns a missing session value into an empty string for the database
                    // name and 0 for the group id, so this call still runs without a signed-in
                    // group.
                    cliePortfoliData  = objBridge.GetClientPortfolioData (Convert.ToString(Session[SessionVariables.DBName]),Convert.ToInt32(Session[SessionVariables.GroupID]));
                    // A null or empty table leaves the grid unbound, but GetDetails below still
                    // fills the report list and NAV label.
                    if (cliePortfoliData !=null &&  cliePortfoliData.Rows.Count>0 )
                    {
                        dvPortfolio = new DataView(cliePortfoliData); 
                        // Sorting before binding makes grid row i match view row i, which MergeRow
                        // depends on when it reads dv[i] next to grdPortfolio.Rows[i].
                        dvPortfolio.Sort = "Sequence"; 
                        grdPortfolio.DataSource = dvPortfolio; 
                        grdPortfolio.DataBind();
                        // Must follow DataBind, because it styles grid rows that exist only after
                        // binding.
                        MergeRow(dvPortfolio); 
                    }
                    GetDetails(); 
                    #endregion
                }
            }
            catch 
            {
                throw;
            }
            finally
            {
                objFunctions = null ;
                if (objDataConfig  != null )
                {
                    // Frees the data config built above whether the load succeeded or threw.
                    objDataConfig.DisposeDataConfigObject(); 
                }
            }
        } 
        #endregion

        #region OnInit

        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            grdPortfolio.InitializeLayout+=new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(grdPortfolio_InitializeLayout);
            grdPortfolio.InitializeRow+=new Infragistics.WebUI.UltraWebGrid.InitializeRowEventHandler(grdPortfolio_InitializeRow);
            btnGO.Click+=new System.Web.UI.ImageClickEventHandler(btnGO_Click);
        }


        #endregion

        #region Helper Functions
        /// <summary>
        /// To get GroupName
        /// </summary>
        private void GetGroupName()
        {
            CommonFunctions objFunctions = null ;
            CreateDataConfig objDataConfig =null ;
            try
            {
                objDataConfig  = new CreateDataConfig();
                objFunctions = new CommonFunctions();
                ICommonLibBridge objBridge = (ICommonLibBridge)objFunctions.GetBridgeObject(objDataConfig,BridgeFactoryClassList.CommonLibBridge);
                #region Page Logic
                // Unlike Page_Load, this calls ToString on the session value directly, so a
                // missing DBName throws a NullReferenceException instead of becoming an empty
                // string.
                grpName  = objBridge.GetGroupName (Session[SessionVariables.DBName].ToString(),Convert.ToInt32(Session[SessionVariables.GroupID])) ;
                lblGrpHeadNm.Text = grpName;
                #endregion
            }
            catch 
            {
                throw;
            }
            finally
            {
                objFunctions = null ;
                if (objDataConfig  != null )
                {
                    objDataConfig.DisposeDataConfigObject(); 
                }
            }
        }
        #region Enum
        /// <summary>
        /// Values 0 to 17 are column positions in the returned table, e.g. Fund = 4, Folio = 5,
        /// ChangeFromPrev = 11, FoliID = 17; the layout handler casts column indexes to it and
        /// MergeRow and InitializeRow index cells with it, so its order must match the data's
        /// column order.
        /// </summary>
        private enum GridField
        {
            GrouID = 0,
            GrouCode,
            MembInde,
            MemberName,
            Fund,
            Folio,
            InvestedAmt,
            Redemptions,
            Dividends,
            NAV,
            AsOn,
            ChangeFromPrev,
            UnitsHeld,
            MarketValue,
            PortfolioWeigth,
            AbsRet,
            Sequence,
            FoliID
        }
        #endregion
        /// <summary>
        /// To merger Rows
        /// </summary>
        /// <param name="dv">DataView</param>
        private void MergeRow(DataView dv)
        {
            // Rows whose GrouID is 0 are styled as headings, and every other row gets a folio
            // link; the MembInde value splits the headings into two kinds.
            UltraGridCell cell = null;
            UltraGridRow row = null;
            int FundIndex = Convert.ToInt16(GridField.Fund);
            // Index of the last cell a heading should span: with 18 columns this is 16 (Sequence),
            // so the Fund cell at 4 gets ColSpan 16 - 4 + 1 = 13, covering columns 4 through 16
            // and leaving the hidden FoliID column out.
            int TotalColumn = grdPortfolio.DisplayLayout.Bands[0].Columns.Count-2;
            for (int i = 0; i < dv.Count; i++)
            {
                if(Convert.ToInt32(dv[i]["GrouID"])==0)
                {
                    // Tested first so a row with both GrouID and MembInde at 0 becomes a full
                    // lavender bold row and never reaches the spanning branch.
                    if(Convert.ToInt32(dv[i]["GrouID"]) == 0 && Convert.ToInt32(dv[i]["MembInde"])==0)
                    {
                        row=grdPortfolio.Rows[i];
                        row.Style.BackColor=Color.Lavender;
                        row.Style.Font.Bold=true;
                    }
                    else if(Convert.ToInt32(dv[i]["GrouID"]) == 0)
                    {
                        cell=grdPortfolio.Rows[i].Cells[FundIndex];
                        // Value and Text are both set to the fund name so the spanning cell shows
                        // it whatever format the column carries.
                        cell.Value=Convert.ToString(dv[i]["Fund"]);
                        cell.Activated=false;
                        // Spanning from Fund to the last counted column makes the fund name read
                        // as a centred banner across the row.
                        cell.ColSpan=TotalColumn - FundIndex + 1;
                        cell.Text=Convert.ToString(dv[i]["Fund"]);
                        cell.Style.HorizontalAlign=HorizontalAlign.Center;
                        cell.Style.Font.Bold=true;	
                        // For Tool Tip		
                        cell.Row.Cells[(int)Convert.ToInt16(GridField.Fund)].Title = cell.Row.Cells[(int)Convert.ToInt16(GridField.Fund)].Text;
                    }
                }
                else
                {
                    // Non-heading rows link their Folio cell to the ledger report, passing the
                    // text of the hidden FoliID cell, e.g. a FoliID of 42 gives
                    // FolioLedgerReport.aspx?Folio=42.
                    cell=grdPortfolio.Rows[i].Cells[(int)GridField.Folio];
                    cell.TargetURL = "FolioLedgerReport.aspx?Folio=" + cell.Row.Cells[(int)GridField.FoliID].Text;
                    cell.Title="click here to view all transactions pertaining to this folio";
                }
            }
        }

        #endregion

        /// <summary>
        /// Sets per-column look once the grid knows its columns; the keys here are the table's
        /// column names, so "Member Name" and "As On" carry spaces that the matching GridField
        /// names do not.
        /// </summary>
        private void grdPortfolio_InitializeLayout(object sender, Infragistics.WebUI.UltraWebGrid.LayoutEventArgs e)
        {
            grdPortfolio.Bands[0].SelectTypeCol = SelectType.Extended;
            // An empty row height lets rows grow to fit their content, which the wrapped fund
            // banners need.
            grdPortfolio.DisplayLayout.Bands[0].DefaultRowHeight = Unit.Empty;
            grdPortfolio.DisplayLayout.Bands[0].Columns.FromKey("GrouID").Hidden = true;
            grdPortfolio.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Hidden = true;
            grdPortfolio.DisplayLayout.Bands[0].Columns.FromKey("MembInde").Hidden = true;
            grdPortfolio.DisplayLayout.Bands[0].Columns.FromKey("Member Name").Hidden = true;
            grdPortfolio.DisplayLayout.Bands[0].Columns.FromKey("Sequence").Hidden = true;
            grdPortfolio.DisplayLayout.Bands[0].Columns.FromKey("As On").Hidden = true;
            grdPortfolio.DisplayLayout.Bands[0].Columns.FromKey("FoliID").Hidden=true;
            foreach (UltraGridColumn gridColumns in grdPortfolio.Columns)
            {
                // Casting any int to an enum is allowed, so a column index past 17 becomes an
                // unnamed value that matches no case in the inner switches below.
                GridField enmField = (GridField) gridColumns.Index;
                gridColumns.Header.Style.Height = Unit.Pixel(40); 
                gridColumns.Header.Style.VerticalAlign = VerticalAlign.Middle;
                // Copies each caption into the header tooltip so captions cut off by column width
                // can still be read.
                gridColumns.Header.Title=gridColumns.Header.Caption;
                // DataType holds the full .NET type name of the bound column, so the cases compare
                // against strings such as "System.Int32".
                switch(gridColumns.DataType)
                {
                    #region Integer
                    case "System.Int16":	
                    case "System.Int32":
                    case "System.Int64":
                        gridColumns.CellStyle.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Right;
                        gridColumns.Header.Style.HorizontalAlign=HorizontalAlign.Right;
                        gridColumns.Header.SelectedStyle.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Right;
                        // Integer columns default to 0 and string columns to an empty string, so
                        // new or empty cells show a typed value.
                        gridColumns.DefaultValue = 0;
                        #region Padding
                        gridColumns.Header.Style.Padding.Left=System.Web.UI.WebControls.Unit.Pixel(3);
                        gridColumns.CellStyle.Padding.Left=System.Web.UI.WebControls.Unit.Pixel(3);
                        #endregion
                        break;
                    #endregion  

                    #region Decimal
                    case "System.Decimal":
                        gridColumns.CellStyle.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Right;
                        gridColumns.Header.Style.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Right;
                        gridColumns.Header.SelectedStyle.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Right;
                        #region Padding
                        gridColumns.Header.Style.Padding.Right=System.Web.UI.WebControls.Unit.Pixel(3);
                        gridColumns.CellStyle.Padding.Right=System.Web.UI.WebControls.Unit.Pixel(3);	
                        #endregion


                        // Decimal columns get a format and width by their position; read as .NET
                        // custom numeric formats, "0" rounds 1234.56 to "1235" and "######.0000"
                        // shows 12.345678 as "12.3457".
                        switch(enmField)
                        {	
                            case GridField.MarketValue:	gridColumns.Format = "0";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(7.5);                    
                                                            break;	
                            case GridField.InvestedAmt:	gridColumns.Format = "0";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(8);                    
                                                            break;												
                            case GridField.Redemptions:	gridColumns.Format = "0";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(9.5);                    
                                                            break;	
                            case GridField.Dividends:	    gridColumns.Format = "0";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(8);                    
                                                            break;	
                            case GridField.NAV:		        gridColumns.Format = "######.0000";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(6.5);                    
                                                            break;	
                            case GridField.ChangeFromPrev:	gridColumns.Format = "######.0000";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(8);                                                                        
                                                            break;	
                            case GridField.UnitsHeld:		gridColumns.Format = "######.000";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(8);                       
                                                            break;	
                            case GridField.PortfolioWeigth:	gridColumns.Format = "######.00";
                                                            gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(7);                       
                                                            break;	
                            case GridField.AbsRet:	gridColumns.Format = "######.00";
                                                        gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(8);                       
                                                        break;											
                        }

                        break;
                    #endregion

                    #region String
                    case "System.String":
                        gridColumns.CellStyle.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Left;
                        gridColumns.Header.Style.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Left;
                        gridColumns.DefaultValue = "";
                        switch(enmField)
                        {
                            case GridField.Fund:     gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(19);                    
                                break;
                            case GridField.Folio:     gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(11);                    
                                break;										
                            // As On is a string column but is right-aligned here, overriding the
                            // left alignment set just above for strings.
                            case GridField.AsOn:	gridColumns.CellStyle.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Right;
                                gridColumns.Header.Style.HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Right;
                                gridColumns.Width = System.Web.UI.WebControls.Unit.Percentage(8);                    
                                break;
                        }
                        break;
                    #endregion
                }

            }
        }


        /// <summary>
        /// To Get Details
        /// </summary>
        private void GetDetails()
        {
            // The report list is bound from FillCombo with ReportName as text and ReportNo as
            // value; btnGO_Click reads that value as a number from 1 to 8.
            CommonFunctions objFunctions = new CommonFunctions();
            DataTable objDataTable = objFunctions.FillCombo();
            cmbReports.DataSource = objDataTable;
            cmbReports.DataTextField="ReportName";
            cmbReports.DataValueField="ReportNo";
            cmbReports.DataBind();
            cmbReports.SelectedIndex=0;	
            // Reads DBName with ToString, so it too needs the session database name to be set.
            lblNAV.Text = "NAVs updated upto : "+objFunctions.GetLastNAV(Session[SessionVariables.DBName].ToString()); 
            objFunctions=null;
        }

        #region		Linkbuttons

        /// <summary>
        /// Clears and abandons the whole session, so the next page must sign in again and rebuild
        /// DBName and GroupID.
        /// </summary>
        protected void lnkLogOff_Click(object sender, System.EventArgs e)
        {
            Session.RemoveAll();
            Session.Clear();
            Session.Abandon();
            Response.Redirect("Login.aspx");
        }	

        protected void lnlChangePassword_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("ChangePassword.aspx");
        }
        protected void lnkChangeLogin_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("ChangeLogin.aspx");	
        }
        #endregion		Linkbuttons

        #region		PopUpReportViewer
        /// <summary>
        /// Both popup helpers register under the same key "FrameScript", and the page keeps only
        /// the first startup script registered under a key on a request, so one request opens at
        /// most one of these windows.
        /// </summary>
        private void PopUpReportViewer(string url)
        {			
            string ss = "<script language='javascript'>window.open('" + url + "','newFrame',' resizable=yes,scrollbars =yes','_blank');</script>";
            this.Page.RegisterStartupScript("FrameScript", ss);				
        }
        #endregion		PopUpReportViewer

        #region		PopUpReportDateFilter
        private void PopUpReportDateFilter(string url)
        {			
            string ss = "<script language='javascript'>window.open('" + url + "','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');</script>";
            this.Page.RegisterStartupScript("FrameScript",ss);									
        }
        #endregion		PopUpReportDateFilter

        /// <summary>
        /// Runs for each row as the grid creates it; a positive change is shown green, a negative
        /// one red, and zero keeps the default colour.
        /// </summary>
        private void grdPortfolio_InitializeRow(object sender, RowEventArgs e)
        {
            int ColumnIndex = Convert.ToInt16(GridField.ChangeFromPrev);
            // Convert.ToDecimal turns a null cell value into 0, which leaves the cell uncoloured.
            decimal Value = Convert.ToDecimal(e.Row.Cells[ColumnIndex].Value); 
            if(Value >0)
                e.Row.Cells[ColumnIndex].Style.ForeColor = Color.Green;
            else if (Value <0)
                e.Row.Cells[ColumnIndex].Style.ForeColor = Color.Red;
        }

        /// <summary>
        /// Maps the report number chosen in the list to its page; Response.Redirect with a URL
        /// alone ends the response, so at most one redirect runs, and a value outside 1 to 8 leaves
        /// the user on this page.
        /// </summary>
        private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            if(Convert.ToInt16(cmbReports.SelectedValue) == 1)
            {
                Response.Redirect ("FundPerformanceReport.aspx"); 
            }
            if(Convert.ToInt16(cmbReports.SelectedValue) == 2)
            {
                Response.Redirect ("GainLossReport.aspx");
            }
            if(Convert.ToInt16(cmbReports.SelectedValue) == 3)
            {
                Response.Redirect ("FolioLedgerReport.aspx"); 
            }
            if(Convert.ToInt16(cmbReports.SelectedValue) == 4)
            {
                Response.Redirect ("PortfolioAssetAllocationReport.aspx"); 
            }
            if(Convert.ToInt16(cmbReports.SelectedValue) == 5)
            {
                Response.Redirect ("PortfolioExposureReport.aspx"); 
            }
            if(Convert.ToInt16(cmbReports.SelectedValue) == 6)
            {
                Response.Redirect ("PortfolioValuationReport.aspx"); 
            }             
            if(Convert.ToInt16(cmbReports.SelectedValue) == 7)
            {
                Response.Redirect ("PortfolioTransactionSummaryReport.aspx"); 
            }
            if(Convert.ToInt16(cmbReports.SelectedValue) == 8)
            {
                Response.Redirect ("ShortTermGainLoss.aspx"); 
            }
        }

        protected void cmbReports_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }
    }
}
