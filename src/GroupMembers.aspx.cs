/*
 * Shows the members of the logged-in user's group in a grid with a checkbox column, alongside a
 * report picker and header buttons. Page_Load runs the same steps on every request: it checks for
 * an expired session, shows the group name from a bridge object keyed by the session's DBName and
 * GroupID, and sets which header buttons are visible. The grid, the distributor code, the report
 * list and the NAV labels are filled only on the first request. After that, button clicks redirect
 * to other pages. The default-page handler stores this page as the user's home page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Infragistics.WebUI.UltraWebGrid;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.MF;

using Bralerio.Shared.VMGold.Common;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.Shared.VMGold.MF.Common;
using Bralerio.AppServices.BridgeFactory.VMGold.LookUp;
using Bralerio.AppServices.IBridge.VMGold.MF.LookUp;


namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Summary description for GroupMembers.
    /// </summary>
	public class GroupMembers : System.Web.UI.Page
	{
        protected System.Web.UI.HtmlControls.HtmlForm frmGroupMembers;
        protected HeaderControl HeaderControl1;
        protected System.Web.UI.WebControls.Label lblCustName;
        protected System.Web.UI.HtmlControls.HtmlTable Table12;
        protected Infragistics.WebUI.UltraWebGrid.UltraWebGrid grdGroupMembers;
        protected System.Web.UI.WebControls.Label lblLastUpdated;
        protected System.Web.UI.WebControls.Label lblNAV;
        protected System.Web.UI.WebControls.DropDownList cmbReports;
        protected System.Web.UI.WebControls.ImageButton btnGO;
        protected System.Web.UI.WebControls.Button btnOK;
        protected System.Web.UI.WebControls.TextBox txtUserID;
        protected System.Web.UI.WebControls.TextBox txtDistributorCode;
        protected System.Web.UI.WebControls.ImageButton btnChanLogi;
        protected System.Web.UI.WebControls.ImageButton btnChanPass;
        protected System.Web.UI.HtmlControls.HtmlImage imgPDF;
        protected System.Web.UI.WebControls.ImageButton btnLogOff;
        protected System.Web.UI.WebControls.ImageButton btnHome;

        /// <summary>
        /// Set in Page_Load on every request. ShowButtons and chkDefaultPage_CheckedChanged read
        /// it.
        /// </summary>
        private string currentPage = "";
        private bool isHomePage = false;
        /// <summary>
        /// Filled by GetGroupName and shown in lblCustName.
        /// </summary>
        private string grpName = "";
		
		#region Page_Init,btnLogOff_Click,btnHome_Click

		/// <summary>
		/// Attaching the click handlers during Init means they exist before ASP.NET raises postback
		/// events, which come after Load.
		/// </summary>
		protected void Page_Init(object sender, EventArgs e)
		{
            btnHome.Click += new System.Web.UI.ImageClickEventHandler(this.btnHome_Click);
            btnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.btnLogOff_Click);
            btnChanPass.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanPass_Click);
            btnChanLogi.Click += new System.Web.UI.ImageClickEventHandler(this.btnChanLogi_Click);
            btnGO.Click += new System.Web.UI.ImageClickEventHandler(this.btnGO_Click);
		}
        /// <summary>
        /// Handles only the expired-session case: a new session whose request still sends the
        /// session cookie is sent to ReLogin.aspx with mode 3.
        /// </summary>
        private void ValidateSession()
        {
            if (this.Context.Session.IsNewSession)
            {
                String szCookieHeader = Request.Headers["Cookie"];
                if ((null != szCookieHeader) && (szCookieHeader.IndexOf("ASP.NET_SessionId") >= 0))
                {
                    Response.Redirect("ReLogin.aspx?mode=3");
                }
            }
        }
        /// <summary>
        /// Looks up the group name through the common-library bridge, using the DBName and GroupID
        /// taken from session. A missing DBName makes ToString throw.
        /// </summary>
        private void GetGroupName()
        {
            CommonFunctions objCF = null;
            CreateDataConfig objCDC = null;
            try
            {
                objCDC = new CreateDataConfig();
                objCF = new CommonFunctions();
                ICommonLibBridge objCLB = (ICommonLibBridge)objCF.GetBridgeObject(objCDC, BridgeFactoryClassList.CommonLibBridge);
                grpName = objCLB.GetGroupName(Session[SessionVariables.DBName].ToString(), Convert.ToInt32(Session[SessionVariables.GroupID]));
                lblCustName.Text = grpName;
            }
            catch
            {
                // The bare throw keeps the original stack trace, and the finally block still
                // releases the data config object.
                throw;
            }
            finally
            {
                objCF = null;
                if (objCDC != null) { objCDC.DisposeDataConfigObject(); }
            }
            
        }
        /// <summary>
        /// Shows the change-login and change-password buttons only when this page is the user's
        /// default page, and hides Home there. Log off and the PDF image are shown in both cases.
        /// </summary>
        private void ShowButtons()
        {
            CommonFunctions objCF = new CommonFunctions();
            isHomePage = objCF.isCurrentPageDefault(currentPage, Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]));
            if (isHomePage == true)
            {
                btnHome.Visible = false;
                btnChanLogi.Visible = true;
                btnChanPass.Visible = true;
                btnLogOff.Visible = true;
                imgPDF.Visible = true;
            }
            else
            {
                btnHome.Visible = true;
                btnChanLogi.Visible = false;
                btnChanPass.Visible = false;
                btnLogOff.Visible = true;
                imgPDF.Visible = true;
            }
            objCF = null;

        }
        #endregion Page_Init,btnLogOff_Click,btnHome_Click

        #region PageLoad
        /// <summary>
        /// Runs the session check first, so an expired session is redirected before any session
        /// values are read.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            CommonFunctions objCF = null;
            DataTable dtGrp = null;
            DataColumn dc = null;

            try
            {
                ValidateSession();
                GetGroupName();
                // Must be set before ShowButtons, which passes it to isCurrentPageDefault.
                currentPage = "GroupMembers";
                ShowButtons();

                // Data is bound only on the first request, so postbacks from the buttons do not
                // fetch the member list again.
                if (!IsPostBack)
                {
                    objCF = new CommonFunctions();
                    dtGrp = objCF.GetGroupMembersDetail();
                    // The Select column is added after the fetch, so every row starts with no
                    // value in it. InitializeLayout then presents it as a checkbox that defaults
                    // to false.
                    dc = new DataColumn("Select", typeof(System.Boolean));
                    dtGrp.Columns.Add(dc);

                    grdGroupMembers.DataSource = dtGrp;
                    grdGroupMembers.DataBind();

                    txtDistributorCode.Text = getDistributorCode();
                    // Fills the report drop-down, which btnGO_Click reads.
                    GetDetails();
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                objCF = null;
                dtGrp = null;
            }
        }

        /// <summary>
        /// Abandon ends the session after this request, and Clear empties it at once. After the
        /// redirect, Application_PreRequestHandlerExecute sees no SubDomain on later pages.
        /// </summary>
        private void btnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Session.Abandon();
            Session.Clear();
            Response.Redirect("Login.aspx");
        }

        private void btnHome_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // HomePage holds a page name set elsewhere or by chkDefaultPage_CheckedChanged. If it
            // is missing, ToString throws.
            Response.Redirect(Session[SessionVariables.HomePage].ToString());
        }

        #endregion PageLoad

		#region Change login click,Change password click
		private void btnChanLogi_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("ChangeLogin.aspx");
		}

		private void btnChanPass_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			Response.Redirect("ChangePassword.aspx");
		}

		#endregion Change login click,Change password click

		#region GO click,chkDefaultPage_CheckedChanged
		/// <summary>
		/// Redirects to the page mapped from the chosen report number.
		/// </summary>
		private void btnGO_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            CommonFunctions objCF = new CommonFunctions();
            // SelectedValue is a ReportNo bound in GetDetails, and a value that is not a valid
            // Int16 makes Convert throw.
            Response.Redirect(objCF.GetPageName(Convert.ToInt16(cmbReports.SelectedValue)));
            objCF = null;
        }

        /// <summary>
        /// Column keys are the names of the columns in the table from GetGroupMembersDetail, plus
        /// Select. It hides the ID and bookkeeping columns, sets captions, widths and left-aligned
        /// headers, and fixes the leading column order.
        /// </summary>
        protected void grdGroupMembers_InitializeLayout(object sender, LayoutEventArgs e)
        {
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("MembID").Hidden = true;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("GrouID").Hidden = true;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("MembInde").Hidden = true;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("shorName").Hidden = true;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("CreaOn").Hidden = true;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("UserID").Hidden = true;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Select").Header.Caption = "";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Salutation").Header.Caption = "";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Salutation").Width = Unit.Pixel(35);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BirtDate").Header.Caption = "D.O.B.";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BirtDate").Format = "dd/MM/yyyy";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BirtDate").Width = Unit.Pixel(70);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BirtDate").Header.Style.HorizontalAlign = HorizontalAlign.Left;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PAN").Header.Caption = "PAN No.";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PAN").Width = Unit.Pixel(110);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PAN").Header.Style.HorizontalAlign = HorizontalAlign.Left;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PersMobi").Header.Caption = "Mobile No.1";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PersMobi").Width = Unit.Pixel(80);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PersMobi").Header.Style.HorizontalAlign = HorizontalAlign.Left;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BusiMobi").Header.Caption = "Mobile No.2";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BusiMobi").Width = Unit.Pixel(80);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BusiMobi").Header.Style.HorizontalAlign = HorizontalAlign.Left;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PersEmai").Header.Caption = "Email ID 1";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PersEmai").Width = Unit.Pixel(160);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PersEmai").Header.Style.HorizontalAlign = HorizontalAlign.Left;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Header.Caption = "Email ID 2";
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Width = Unit.Pixel(160);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BusiEmai").Header.Style.HorizontalAlign = HorizontalAlign.Left;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("FullName").Header.Caption = "Name";
            // A 100% width lets the name column take the space the fixed-pixel columns leave.
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("FullName").Width = Unit.Percentage(100);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("FullName").Header.Style.HorizontalAlign = HorizontalAlign.Left;

            // Each Move places one column at its index in turn, so the first columns end up as
            // Select, Salutation, FullName, BirtDate and PAN. The rest keep their original order
            // after these.
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Select").Move(0);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Salutation").Move(1);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("FullName").Move(2);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("BirtDate").Move(3);
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("PAN").Move(4);

            // Makes Select an editable checkbox, with false for rows that have no value yet.
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Select").Type = ColumnType.CheckBox;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Select").DefaultValue = false;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Select").AllowUpdate = AllowUpdate.Yes;
            grdGroupMembers.DisplayLayout.Bands[0].Columns.FromKey("Select").Width = Unit.Pixel(25);

        }

        /// <summary>
        /// Returns an empty string when the DistributorCode setting is missing or empty. Otherwise
        /// it returns the setting decrypted by WebLibrary.
        /// </summary>
        private string getDistributorCode()
        {
            string code = "";
            Bralerio.Shared.Web.VMGold.WebLibrary objWLib = null;
            try
            {
                objWLib = new Bralerio.Shared.Web.VMGold.WebLibrary();
                if (!string.IsNullOrEmpty(System.Configuration.ConfigurationSettings.AppSettings["DistributorCode"]))
                {
                    code = objWLib.Decrypt(System.Configuration.ConfigurationSettings.AppSettings["DistributorCode"]);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                objWLib = null;
            }
            return code;
        }

		/// <summary>
		/// Saves this page as the group's default view page and updates the HomePage session value,
		/// so btnHome then leads here. currentPage already holds "GroupMembers" because Page_Load
		/// runs before change events.
		/// </summary>
		protected void chkDefaultPage_CheckedChanged(object sender, EventArgs e)
		{
			CommonFunctions objCF = new CommonFunctions();
			objCF.UpdateDefaultViewPage(Convert.ToString(Session[SessionVariables.DBName]), Convert.ToInt32(Session[SessionVariables.GroupID]), objCF.GetPageIndex(currentPage));
			Session[SessionVariables.HomePage] = objCF.GetPageName(objCF.GetPageIndex(currentPage));
			objCF = null;
		}
		#endregion GO click,chkDefaultPage_CheckedChanged

		/// <summary>
		/// Binds the report list with ReportName as text and ReportNo as value and selects the
		/// first entry. It then shows the last NAV date and the data update date for the session
		/// database.
		/// </summary>
		private void GetDetails()
        {
            CommonFunctions objCF = new CommonFunctions();
            DataTable dt = objCF.FillCombo();
            cmbReports.DataSource = dt;
            cmbReports.DataTextField = "ReportName";
            cmbReports.DataValueField = "ReportNo";
            cmbReports.DataBind();
            cmbReports.SelectedIndex = 0;

            lblNAV.Text = "NAVs Updated Upto : " + objCF.GetLastNAV(Session[SessionVariables.DBName].ToString());
            lblLastUpdated.Text = objCF.GetDataLastUpdatedOn(Session[SessionVariables.DBName].ToString());
            objCF = null;
        }
    }
}
