/*
 * Serves a page that shows, for one financial year, a grid of redemptions with the purchases they
 * were matched against and the long and short term gain or loss, for the group held in the
 * session. Page_Load checks the session, fills the header labels and sets which buttons show. On
 * the first request it also fills the year list and calls ShowData, and on every request it
 * derives the start date, end date and period from the selected year into page fields. ShowData
 * fetches the report table, binds it to the grid sorted by Sequence and calls MergeRow, which
 * styles total and member heading rows by pairing each view row with the grid row at the same
 * index. UgShortTermGainData_InitializeLayout shapes the columns and adds a two-row header, and
 * the other handlers redirect or export the report to PDF.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using Infragistics.WebUI.UltraWebGrid;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;


namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Summary description for ShortTermGainLoss.
    /// </summary>
    public  class ShortTermGainLoss : System.Web.UI.Page
    {

        /// <summary>
        /// The report table and its sorted view are filled by ShowData and live only for the
        /// current request, since a new page instance handles each request.
        /// </summary>
        private DataTable shortTermGainLossReport = null; //To hold ShortTerm Gain and Loss report
        private string grpName = "";			       //Group name
        /// <summary>
        /// Set by ShowButtons from the saved default page for the session's database and group.
        /// </summary>
        private bool isHomePage = false;                   //To check current page is HomePage
        private string currentPage = "";				   //To hold Page name
        /// <summary>
        /// start and end hold dd/MM/yyyy strings passed to the report query and the PDF export;
        /// they are set in Page_Load and btnPDF_Click and are not kept across postbacks.
        /// </summary>
        private string start = "";						   //to hold start date
        private string end = "";						   //to hold end date
        private string rangeDate = "";                     //To hold Date Range
        /// <summary>
        /// Holds the FinancialYear lookup bound to the year list; it is only set when
        /// FillFinancialYear runs on the first request.
        /// </summary>
        private DataTable financeYearTable = null;         //To hold Financial Year
        /// <summary>
        /// Holds the display text of the selected financial year, passed with start and end to the
        /// report query and the PDF export.
        /// </summary>
        private string period = "";                        //To hold Financial Year
        /// <summary>
        /// Filled from the GroupID app setting; a session whose group id has the same text gets the
        /// btntech button.
        /// </summary>
        private string groupID = "";						//To hold GroupID
        private DataView dvShortTermGainLossReport = null; //To hold displays short term gain and loss report
        private int noOfMembers = 0;                       //To hold no. of members in the group

        protected System.Web.UI.HtmlControls.HtmlTable Table11;
        protected System.Web.UI.HtmlControls.HtmlTable Table2;

        /// <summary>
        /// Names the report columns with their positions; MergeRow takes its cell index from
        /// MembInde's value minus one.
        /// </summary>
        private enum ReportGridField
        {
            MembID = 0,
            MembInde = 1,
            ShorName = 2,
            GrouCode = 3,
            GrouName = 4,
            FoliNumb = 5,
            FundID = 6,
            Fund = 7,
            RedemDate = 8,
            TranID = 9,
            RedemAmount = 10,
            RedemUnits = 11,
            SaleRate = 12,
            PurcDate = 13,
            Amount = 14,
            PurcUnit = 15,
            PurcRate = 16,
            LongTerm = 17,
            ShorTerm = 18,
            landLine = 19,
            Mobile = 20,
            ConsAddr = 21,
            BusiEmai = 22,
            FoliID = 23,
            STT = 24,
            Days = 25,
            GrouID = 26
        }

        protected System.Web.UI.HtmlControls.HtmlForm PortfolioSummary;
        protected HeaderControl HeaderControl1;
        protected System.Web.UI.WebControls.Label lblCustName;
        protected System.Web.UI.HtmlControls.HtmlTable Table12;
        protected System.Web.UI.WebControls.DropDownList filterYear1;
        protected System.Web.UI.WebControls.ImageButton btnGoData;
        protected System.Web.UI.WebControls.Label lblError;
        protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid UgShortTermGainData;
        protected System.Web.UI.WebControls.CheckBox chkDefaultPage;
        protected System.Web.UI.WebControls.LinkButton Banklink;
        protected System.Web.UI.WebControls.LinkButton Addresslink;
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
		/// Set and cleared inside FillFinancialYear only, so it is null outside that call.
		/// </summary>
		private ILookUpBridge iMFLookUpBridge;

        /// <summary>
        /// Page Load event to set controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
             //Clear error labels
               lblError.Text = "";

               //Validate a new session or not
               ValidateSession();

                //Get Group Name
               GetGroupName();

               // Must be set before ShowButtons, which passes it to isCurrentPageDefault, and
               // before chkDefaultPage_CheckedChanged looks up this page's index.
               currentPage = "ShortTermGainLoss";


                groupID = ConfigurationSettings.AppSettings["GroupID"].ToString();
                //set page title
                CommonFunctions commonFunction = new CommonFunctions();
                this.Page.Title = commonFunction.GetTitleName() + " - Long/Short term gain/loss report";


                //Validation for tech option displaying
                if (Session[SessionVariables.GroupID].ToString() == groupID)
                {
                   // The comparison is of text, so the session group id must match the setting
                   // exactly as written for the button to show.
                   btntech.Visible = true; 
                }
                else
                {
                    btntech.Visible = false; 
                }



                //Show buttons
                ShowButtons();




                 // On the first request the year list is filled and the report shown at once for
                 // the first year; on postbacks the list is not refilled, so the year the user
                 // selected stays selected.
                 if (!this.Page.IsPostBack)
                 {
                     
                     GetDetails();
                     FillFinancialYear();

                     // GetDetails and FillFinancialYear must run first, because the year list has
                     // to be bound before its selected value can be read; the value is the
                     // StartDate column of the chosen year row.
                     start = Convert.ToDateTime(filterYear1.SelectedValue).ToString("dd/MM/yyyy");
                     // The end date is one day before the same date a year later. For example, a
                     // start on the 1st of April gives an end on the 31st of March of the next
                     // year.
                     end = Convert.ToDateTime(filterYear1.SelectedValue).AddYears(1).AddDays(-1).ToString("dd/MM/yyyy");
                     // SelectedItem.ToString gives the item's text, which comes from the
                     // FinancialYear column.
                     period = filterYear1.SelectedItem.ToString();
                     // ShowData reads start, end and period, which were empty when this request
                     // began and are set just above.
                     ShowData();
                }
                 // Recomputed on every request because postback handlers such as btnGoData_Click
                 // run after Page_Load and read these fields; the values follow whatever year is
                 // selected in the posted form.
                 start = Convert.ToDateTime(filterYear1.SelectedValue).ToString("dd/MM/yyyy");
                 end = Convert.ToDateTime(filterYear1.SelectedValue).AddYears(1).AddDays(-1).ToString("dd/MM/yyyy");
                 period = filterYear1.SelectedItem.ToString();
                 

                // The script functions named here are expected in the page markup; when
                // CheckCurrentPage returns false the browser does not post back for btnGO.
                Banklink.Attributes.Add("onclick", "BankPopUp()");
                Addresslink.Attributes.Add("onclick", "AddressPopUp()");
                btnGO.Attributes.Add("onclick", "return CheckCurrentPage()");
        }

        /// <summary>
        /// InitializeComponent attaches the click and layout handlers before base.OnInit raises
        /// Init, so they are in place when postback events are raised later in the page cycle.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        #region Web Form Designer generated code
        /// <summary>
        /// Designer support method to bind controls to event handler
        /// </summary>
        private void InitializeComponent()
        {
            btnGoData.Click += new System.Web.UI.ImageClickEventHandler(this.btnGoData_Click);
            UgShortTermGainData.InitializeLayout += new Infragistics.WebUI.UltraWebGrid.InitializeLayoutEventHandler(this.UgShortTermGainData_InitializeLayout);
            this.btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
            this.btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
            this.btnPDF.Click += new System.Web.UI.ImageClickEventHandler(this.btnPDF_Click);
            this.btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
            this.btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
            this.btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);

        }
        #endregion

        #region General functions

        /// <summary>
        /// Fill Details of NAV date and last updated
        /// </summary>
        private void GetDetails()
        {
            // Fills the report switcher and the two date labels; Page_Load calls this only on the
            // first request.
            CommonFunctions commonFunction = new CommonFunctions();
            DataTable dtFillCombo = commonFunction.FillCombo();
            cmbReports.DataSource = dtFillCombo;
            cmbReports.DataTextField = "ReportName";
            cmbReports.DataValueField = "ReportNo";
            cmbReports.DataBind();
            // Selects the first report so btnGO has a value to convert even if the user picks
            // nothing.
            cmbReports.SelectedIndex = 0;

            // Both lookups use the database name held in the session.
            lblNAV.Text = "NAVs Updated Upto : " + commonFunction.GetLastNAV(Session[SessionVariables.DBName].ToString());
            lblLastUpdated.Text = commonFunction.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());

            commonFunction = null;
        }

       /// <summary>
       /// Fill Financial Year
       /// </summary>
        private void FillFinancialYear()
        {
          
            // Creates a data config, gets the lookup bridge through a factory built from it, and
            // binds the FinancialYear lookup to the year list with StartDate as each item's value.
            CreateDataConfig oCreateDataConfig = null;
            LookUpBridgeFactory oLookUpBridgeFactory = null;
            try
            {
                oCreateDataConfig = new CreateDataConfig();
                oLookUpBridgeFactory = new LookUpBridgeFactory(oCreateDataConfig.GetDataConfigObject());
                iMFLookUpBridge = oLookUpBridgeFactory.GetLookUpBridge();
                financeYearTable = iMFLookUpBridge.LookUpData(MFLookUpType.FinancialYear);
                filterYear1.DataSource = financeYearTable;
                filterYear1.DataTextField = "FinancialYear";
                filterYear1.DataValueField = "StartDate";
                filterYear1.DataBind();
                // The first year row becomes the default selection that Page_Load turns into the
                // report dates.
                filterYear1.SelectedIndex = 0;
             }
            catch
            {
                // Rethrows the exception unchanged, and the finally block still releases the data
                // config.
                throw;
            }
            finally
            {
                if (oCreateDataConfig != null)
                {
                    // Runs on success and failure alike, disposing the data config object and
                    // dropping the bridge reference.
                    oCreateDataConfig.DisposeDataConfigObject();
                    oCreateDataConfig = null;
                }
                iMFLookUpBridge = null;
                oLookUpBridgeFactory = null;
            }
        }

        /// <summary>
        /// Popup upto report datefilter
        /// </summary>
        /// <param name="url">Page URL</param>
        private void PopUpReportDateFilter(string url)
        {
            // Builds a script that opens url in a 500 by 350 window named newFrame;
            // RegisterStartupScript adds a script only once per key, so a second call in the same
            // request under FrameScript adds nothing.
            string sScript = "<script language='javascript'>window.open('" + url + "','newFrame','height = 350, width = 500, resizable=No, ScrollBars = No','_blank');</script>";
            this.Page.RegisterStartupScript("FrameScript", sScript);
        }
        #endregion

        #region Event on choose option button
        /// <summary>
        /// Event Onbutton Click for selecting option choose Report button
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">ImageClickEventArgs e</param>
        private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // The selected report number goes through Convert.ToInt16 and GetPageName to a page
            // address, and Response.Redirect then ends this response.
            CommonFunctions commonFunction = new CommonFunctions();
            Response.Redirect(commonFunction.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
            commonFunction = null;
        }
        #endregion

        #region event on buttons
        /// <summary>
        /// Event On Button click for Changing login
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">ImageClickEventArgs e</param>
        private void btnChanLogi_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("ChangeLogin.aspx");
        }

        /// <summary>
        /// Event On Button click for Changing password
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">ImageClickEventArgs e</param>
        private void btnChanPass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Response.Redirect("ChangePassword.aspx");
        }

        /// <summary>
        /// Event On Button click for exporting PDF
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">ImageClickEventArgs e</param>
        private void btnPDF_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Reads the dates again from the selected year, and here end is derived by parsing the
            // start string; for example a start on the 1st of January gives an end on the 31st of
            // December of the same year.
            start = Convert.ToDateTime(filterYear1.SelectedValue).ToString("dd/MM/yyyy");
            end = Convert.ToDateTime(start).AddYears(1).AddDays(-1).ToString("dd/MM/yyyy");
            period = filterYear1.SelectedItem.ToString();
            // The export gets the same start, end and period that ShowData uses, so the file
            // covers the year chosen in the list.
            PDFExport pdfExport = new PDFExport();
            pdfExport.Start = start;
            pdfExport.End = end;
            pdfExport.Period = period;
            pdfExport.ExportReport("ShortLongTerm");
            pdfExport = null;            
        }

        /// <summary>
        /// Event On Button click for Logging off
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">ImageClickEventArgs e</param>
        private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Abandon ends the session once the request finishes, Clear empties its values at
            // once, and the user is then sent to the login page.
            Session.Abandon();
            Session.Clear();
            Response.Redirect("Login.aspx");
        }

        /// <summary>
        /// Event On Button click for redirecting to HomePage
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">ImageClickEventArgs e</param>
        private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Goes to the page saved as home in the session, which chkDefaultPage_CheckedChanged
            // can change.
            Response.Redirect(Session[SessionVariables.HomePage].ToString());	
        }
        #endregion

        #region others

        /// <summary>
        /// For showing only necessary buttons
        /// </summary>
        private void ShowButtons()
        {
            // A checked default box counts the same as this page already being the saved default,
            // so after the box is ticked on a postback it is hidden and the page shows as the home
            // view.
            CommonFunctions commonFunction = new CommonFunctions();
            isHomePage = commonFunction.isCurrentPageDefault(currentPage, Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]));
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
                // Otherwise the home button and default box show and the change login and password
                // buttons hide; log off and PDF show in both cases.
                chkDefaultPage.Visible = true;
                btnHome.Visible = true;
                btnChanLogi.Visible = false;
                btnChanPass.Visible = false;
                btnLogOff.Visible = true;
                btnPDF.Visible = true;
                imgPDF.Visible = true;
            }
            commonFunction = null;
        }

        /// <summary>
        /// Make Default view For Particular Page
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">EventArgs e</param>
        protected void chkDefaultPage_CheckedChanged(object sender, System.EventArgs e)
        {
            // Stores this page's index as the group's default page in the database and copies the
            // new page name into the session, so btnHome and later ShowButtons calls agree with
            // the saved choice.
            CommonFunctions commonFunction = new CommonFunctions();
            commonFunction.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]), commonFunction.GetPageIndex(currentPage));
            Session[SessionVariables.HomePage] = commonFunction.GetPageName(commonFunction.GetPageIndex(currentPage));
            commonFunction = null;
        }

        /// <summary>
        /// Validate Session
        /// </summary>
        private void ValidateSession()
        {
            // A new session on a request that still carries an ASP.NET_SessionId cookie means the
            // browser held an earlier session that no longer exists.
            if (Context.Session.IsNewSession)
            {
                //this is the first time the session has been created
                //check the cookie to see if they have a session that expired
				
                string cookie =HttpContext.Current.Request.Headers["Cookie"];
                
                //mode=3: Session value lost

                if ((null != cookie) && (cookie.IndexOf("ASP.NET_SessionId") >= 0))
                {
                    // Response.Redirect ends the request here, so the rest of Page_Load does not
                    // read session values after an expired session.
                    Response.Redirect("ReLogin.aspx?mode=3");
                }
            }

        }

        /// <summary>
        /// Get group name
        /// </summary>
        private void GetGroupName()
        {
            // Reads the group name for the session's database and group id through the common
            // library bridge and shows it in lblCustName.
            CommonFunctions commonFunction = null;
            CreateDataConfig oCreateDataConfig =null ;
            

            try
            {
                oCreateDataConfig = new CreateDataConfig();
                commonFunction = new CommonFunctions();
                
                // GetBridgeObject returns an object that is cast to ICommonLibBridge, so an object
                // of any other type makes the cast throw.
                ICommonLibBridge oCommonLibBridge = (ICommonLibBridge)commonFunction.GetBridgeObject(oCreateDataConfig, BridgeFactoryClassList.CommonLibBridge);
                grpName = oCommonLibBridge.GetGroupName(Session[SessionVariables.DBName].ToString(), Convert.ToInt32(Session[SessionVariables.GroupID]));
                lblCustName.Text = grpName;
               }
            catch
            {
                throw ;
            }
            finally
            {
                commonFunction = null;
                if (oCreateDataConfig != null)
                {
                    // The data config is disposed whether or not the lookup throws, after the
                    // catch has rethrown.
                    oCreateDataConfig.DisposeDataConfigObject();
                }
            }

        }

        /// <summary>
        /// Merge Rows
        /// </summary>
        /// <param name="dv"></param>
        private void MergeRow(DataView dv)
        {
            // Walks the view in the order it was bound, so row i of the view is row i of the grid;
            // the caller must bind this same sorted view just before calling.
            UltraGridCell ugCLV;
            UltraGridRow ugRow;
            // MembInde is 1, so fieldIndex is 0 and labels go into the grid row's first cell.
            int fieldIndex = Convert.ToInt16(ReportGridField.MembInde) - 1;
            // The heading cell spans from fieldIndex to colEnd, two less than the column count;
            // for example with 28 columns colEnd is 26 and the span is 26 - 0 + 1 = 27 cells.
            int colEnd = UgShortTermGainData.DisplayLayout.Bands[0].Columns.Count-2;

            for (int i = 0; i < dv.Count; i++)
            {
                // A row with GrouID 0 and MembInde 0 is a total row, a row with GrouID 0 and any
                // other MembInde is a member heading, and rows with other GrouID values keep their
                // default look.
                if ((Convert.ToInt32(dv[i]["GrouID"]) == 0) && Convert.ToInt32(dv[i]["MembInde"]) == 0)
                {
                    ugRow = UgShortTermGainData.Rows[i];
                    ugRow.Style.CssClass = "trebeuchet11bold";
                    ugRow.Cells[fieldIndex].Text = "Total";
      
                    // Only a total row that is also the last row of the view becomes the grand
                    // total; if the last row is of another kind, no row gets the grand total
                    // styling.
                    if (i == dv.Count - 1)
                    {
                        ugRow.Style.BackgroundImage = "images/grand_bg.gif";
                        ugRow.Style.CssClass = "trebeuchet11boldbg1";
                        ugRow.Cells[fieldIndex].Text = "Grand Total";
                    }

                }

                else if (Convert.ToInt32(dv[i]["GrouID"]) == 0)
                {
                    // The member's short name is written to both Value and Text, and the cell is
                    // widened over the following columns and centred so the row reads as a
                    // heading.
                    ugCLV = UgShortTermGainData.Rows[i].Cells[fieldIndex];
                   
                    ugCLV.Value = Convert.ToString(dv[i]["ShorName"]);
                    ugCLV.Style.CssClass = "trebeuchet13black";
                    ugCLV.Style.Height = Unit.Pixel(30);
                    ugCLV.Activated = false;
                    ugCLV.ColSpan = colEnd - fieldIndex + 1;
                    ugCLV.Text = Convert.ToString(dv[i]["ShorName"]);
                    ugCLV.Style.HorizontalAlign = HorizontalAlign.Center;
                    ugCLV.Style.Font.Bold = true;
                }

            }

        }

        /// <summary>
        /// Initialize layouts for filter grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void filterYear_InitializeLayout(object sender, LayoutEventArgs e)
        {
            // Shows only the year text across the full width of a grid of financial years and
            // hides the start and end date columns; the grid must have the keys FinancialYear,
            // StartDate and EndDate.
            e.Layout.Bands[0].Columns.FromKey("FinancialYear").Hidden = false;
            e.Layout.Bands[0].Columns.FromKey("FinancialYear").Width = Unit.Percentage(100);
            e.Layout.Bands[0].Columns.FromKey("FinancialYear").Move(1);
            e.Layout.Bands[0].Columns.FromKey("StartDate").Hidden = true;
            e.Layout.Bands[0].Columns.FromKey("EndDate").Hidden = true;
        }

        /// <summary>
        /// Initialize Layout for shortterm gainloss grid
        /// </summary>
        /// <param name="sender">ultragridwebcontrol</param>
        /// <param name="e">LayoutEventArgs</param>
        protected void UgShortTermGainData_InitializeLayout(object sender, LayoutEventArgs e)
        {

            string colName = "";

            //Hide grid columns not necessary
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("MembId").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("MembInde").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ShorName").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("GrouName").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("FundID").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("TranID").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("landLine").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Mobile").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ConsAddr").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("FoliID").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("GrouID").Hidden = true;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Sequence").Hidden = true;

            //Change the grid applying captions
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Header.Caption = "Fund Name";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Width = Unit.Pixel(101);          
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Header.Caption = "Folio No.";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Width = Unit.Pixel(70);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Header.Caption = "Date";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Width = Unit.Pixel(61);          
            // Dates show as two-digit day, month and year, and AllowUpdate.No keeps the cell from
            // being edited.
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Format = "dd/MM/yy";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").AllowUpdate = AllowUpdate.No;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").CellStyle.HorizontalAlign = HorizontalAlign.Left;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").CellStyle.Padding.Left = Unit.Pixel(5);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Header.Style.Padding.Left = Unit.Pixel(5);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Header.Style.HorizontalAlign = HorizontalAlign.Left;

            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Header.Caption = "Amount";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Width = Unit.Pixel(81);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Format = "0";

            // STT, the two rate columns and Days get no Format, so their values show as the data
            // gives them.
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("STT").Header.Caption = "STT";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("STT").Width = Unit.Pixel(61);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("STT").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("STT").CellStyle.HorizontalAlign = HorizontalAlign.Right;

            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Header.Caption = "Units";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Width = Unit.Pixel(61);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Format = "0.000";

            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").Header.Caption = "Sale Rate";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").Width = Unit.Pixel(71);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").CellStyle.HorizontalAlign = HorizontalAlign.Right;


            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Header.Caption = "Date";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Width = Unit.Pixel(60);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Format = "dd/MM/yy";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").AllowUpdate = AllowUpdate.No;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").CellStyle.HorizontalAlign = HorizontalAlign.Left;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").CellStyle.Padding.Left = Unit.Pixel(5);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Header.Style.Padding.Left = Unit.Pixel(5);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Header.Style.HorizontalAlign = HorizontalAlign.Left;

            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Header.Caption = "Amount";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Width = Unit.Pixel(71);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Amount").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Format = "0";
            
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Header.Caption = "Unit";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Width = Unit.Pixel(61);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Format = "0.000";

            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Days").Header.Caption = "Days";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Days").Width = Unit.Pixel(55);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Days").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Days").CellStyle.HorizontalAlign = HorizontalAlign.Right;


            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").Header.Caption = "Purc. Rate";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").Width = Unit.Pixel(71);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").CellStyle.HorizontalAlign = HorizontalAlign.Right;


            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Header.Caption = "LongTerm";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Width = Unit.Pixel(61);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Format = "0";
            
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Header.Caption = "ShortTerm";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Width = Unit.Pixel(61);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Header.Style.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").CellStyle.HorizontalAlign = HorizontalAlign.Right;
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Format = "0";
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("GrouCode").Width = Unit.Percentage(6);

            // Fixes the display order of the fourteen shown columns at positions 0 to 13; the
            // group headers added below are placed by these positions.
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Move(0);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Move(1);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemDate").Move(2);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemAmount").Move(3);            
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("STT").Move(4);            
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("RedemUnits").Move(5);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("SaleRate").Move(6);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcDate").Move(7);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Amount").Move(8);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcUnit").Move(9);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("PurcRate").Move(10);            
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Days").Move(11);            
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("LongTerm").Move(12);
            UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("ShortTerm").Move(13);


            // Puts every column header on the second header row, leaving row 0 for the group
            // captions.
            foreach (UltraGridColumn gridColumn in UgShortTermGainData.DisplayLayout.Bands[0].Columns)
             {
                 gridColumn.Header.RowLayoutColumnInfo.OriginY = 1;
             }         

            // Redemption Details starts at position 2 and spans 5 columns, so it sits over
            // RedemDate, RedemAmount, STT, RedemUnits and SaleRate at positions 2 to 6.
            ColumnHeader chDetails = new ColumnHeader(true);
            chDetails.Caption = "Redemption Details";
            chDetails.Style.HorizontalAlign = HorizontalAlign.Center;
            chDetails.Style.VerticalAlign = VerticalAlign.Bottom;
            chDetails.Style.Padding.Bottom = Unit.Pixel(3);
            chDetails.RowLayoutColumnInfo.OriginY = 0;
            chDetails.RowLayoutColumnInfo.SpanX = 5;
            chDetails.RowLayoutColumnInfo.OriginX = 2;
            chDetails.Style.CssClass = "trebeuchet11black";
            UgShortTermGainData.DisplayLayout.Bands[0].HeaderLayout.Add(chDetails);

            // Redeemed Against starts at 7 and spans 4, covering PurcDate, Amount, PurcUnit and
            // PurcRate at positions 7 to 10.
            chDetails = new ColumnHeader(true);
            chDetails.Caption = "Redeemed Against";
            chDetails.Style.HorizontalAlign = HorizontalAlign.Center;
            chDetails.Style.VerticalAlign = VerticalAlign.Bottom;
            chDetails.Style.Padding.Bottom = Unit.Pixel(3);
            chDetails.RowLayoutColumnInfo.OriginY = 0;
            chDetails.RowLayoutColumnInfo.SpanX = 4;
            chDetails.RowLayoutColumnInfo.OriginX = 7;
            chDetails.Style.CssClass = "trebeuchet11black"; 
            UgShortTermGainData.DisplayLayout.Bands[0].HeaderLayout.Add(chDetails);

            // Gain/Loss starts at 11 and spans 3, covering Days, LongTerm and ShortTerm at
            // positions 11 to 13.
            chDetails = new ColumnHeader(true);
            chDetails.Caption = "Gain/Loss";
            chDetails.Style.HorizontalAlign = HorizontalAlign.Center;
            chDetails.Style.VerticalAlign = VerticalAlign.Bottom;
            chDetails.Style.Padding.Bottom = Unit.Pixel(3);
            chDetails.RowLayoutColumnInfo.OriginY = 0;
            chDetails.RowLayoutColumnInfo.SpanX = 3;
            chDetails.RowLayoutColumnInfo.OriginX = 11;
            chDetails.Style.CssClass = "trebeuchet11black"; 
            UgShortTermGainData.DisplayLayout.Bands[0].HeaderLayout.Add(chDetails);

            // Fund and FoliNumb have no group caption above them, so their headers start at row 0
            // and span both header rows to fill that space.
            chDetails =UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("Fund").Header;
             chDetails.RowLayoutColumnInfo.SpanY=2;
            chDetails.RowLayoutColumnInfo.OriginY=0;

             chDetails =UgShortTermGainData.DisplayLayout.Bands[0].Columns.FromKey("FoliNumb").Header;
             chDetails.RowLayoutColumnInfo.SpanY=2;
            chDetails.RowLayoutColumnInfo.OriginY=0;


             // Removes left and right cell borders and sets header height, padding and ellipsis
             // overflow for every column, hidden ones included.
             foreach (UltraGridColumn gridCol in UgShortTermGainData.Columns)
             {
                   gridCol.CellStyle.BorderDetails.WidthLeft=Unit.Pixel(0);
                   gridCol.CellStyle.BorderDetails.WidthRight=Unit.Pixel(0);
                   colName=gridCol.Key.ToUpper();

                gridCol.Header.Style.Height = Unit.Pixel(35);
				gridCol.Header.Style.VerticalAlign = VerticalAlign.Middle;
				gridCol.Header.Style.Padding.Right = Unit.Pixel(3);
				gridCol.CellStyle.Padding.Right = Unit.Pixel(3);
				gridCol.Header.Style.Padding.Left = Unit.Pixel(3);
				gridCol.CellStyle.Padding.Left = Unit.Pixel(3);
                gridCol.CellStyle.TextOverflow = Infragistics.WebUI.UltraWebGrid.TextOverflow.Ellipsis;
              }
        }

        #endregion

        #region Event on GO Gridview button
        /// <summary>
        /// Event on GO button to display grid
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">ImageClickEventArgs e</param>
        private void btnGoData_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
                // start, end and period were already set from the selected year in Page_Load,
                // which runs before this click handler.
                ShowData();
        }

        /// <summary>
        /// Show Data method
        /// </summary>
        private void ShowData()
        {
              // Fetches the report for the session's database and group and the dates in start,
              // end and period, so those fields must be set before this is called.
              GetShortTermGainLoss shortTermGainLoss = new GetShortTermGainLoss();
              shortTermGainLossReport = shortTermGainLoss.GetReportDataTable(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToString(Session[SessionVariables.GroupID]), start, end,period);
             

              // A null table or one with no rows takes the empty branch.
              if (shortTermGainLossReport != null && shortTermGainLossReport.Rows.Count > 0)
              {  
                    dvShortTermGainLossReport = new DataView(shortTermGainLossReport);
                    // Sorting by the Sequence column gives the row order MergeRow relies on,
                    // including a total row last for the grand total.
                    dvShortTermGainLossReport.Sort = "Sequence";

                    UgShortTermGainData.DataSource = dvShortTermGainLossReport;
                    UgShortTermGainData.DataBind();
                    MergeRow(dvShortTermGainLossReport);
               }
              else
              {
                  // Binds the empty or null result so the grid still renders, clears any rows,
                  // sizes the grid and reports that nothing was found.
                  UgShortTermGainData.DataSource = shortTermGainLossReport;
                  UgShortTermGainData.DataBind();
                  UgShortTermGainData.Visible = true;
                  UgShortTermGainData.Height = Unit.Pixel(328);
                  UgShortTermGainData.Width = Unit.Percentage(100);
                  UgShortTermGainData.Rows.Clear();
                  lblError.Text = "No Record(s) Found.";
              }
        }

        /// <summary>
        /// Redirecting to page to Add,Edit,Delete bank account and Address
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btntech_Click(object sender, System.EventArgs e)
        {
            // Sends the user to the group members page; the button is shown only for the
            // configured group, as set in Page_Load.
            Response.Redirect("GroupMembers.aspx");
        }

        #endregion
    }
}
