/*
 * Signs a user in against the database of the distributor matched to the request's host name and
 * leaves DBName and GroupID in session for the pages that follow. Page_Load takes one of three
 * routes: a form post carrying UserName and Password authenticates at once and redirects;
 * otherwise, without an ApplicationMode setting, it resolves the distributor from the host, stores
 * its details in session and picks a branding image; with that setting it loads a fixed
 * distributor code. The sign-in button then checks the typed credentials against the session
 * database, records a login entry and redirects to the group's default page. A ShowOnly query flag
 * shows the page but turns sign-in off.
 */
#region Namespaces
using System;
using System.Configuration;
using System.Data;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.Shared.Web.VMGold;
using System.IO;
using Bralerio.AppServices.BridgeFactory.VMGold;
#endregion Namespaces

namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Login Screen
    /// </summary>
    public class Login : System.Web.UI.Page
	{
        #region Variables
        string subDomainName = "";
        /// <summary>
        /// Read from the query string in Page_Load; Convert.ToBoolean accepts only "true" or
        /// "false" in any case and throws a FormatException on other text.
        /// </summary>
        bool ShowOnly = false;
        #endregion

        #region WebDesigner Generated Code

        #region Local Variables

        protected HeaderControl HeaderControl1;
        protected System.Web.UI.WebControls.Label lblAppName;
        protected System.Web.UI.WebControls.Image img1;
        protected System.Web.UI.WebControls.Label lblError;
        protected System.Web.UI.WebControls.RequiredFieldValidator reqValidator1;
        protected System.Web.UI.WebControls.TextBox txtLoginName;
        protected System.Web.UI.WebControls.RequiredFieldValidator reqValidator2;
        protected System.Web.UI.WebControls.TextBox txtPassword;
        protected System.Web.UI.WebControls.ImageButton btnSignIn;
        #endregion

        #endregion
         
        #region Page Load

        protected void Page_Load(object sender, System.EventArgs e)
        {
            CommonFunctions objFunctions = null ;
            CreateDataConfig objDataConfig =null ;
            try
            {
                objDataConfig  = new CreateDataConfig();
                objFunctions = new CommonFunctions();
               
                #region Set Initial Values
                // Cleared on every load so an earlier error message does not stay on screen after
                // a postback.
                lblError.Text = "";
                CommonFunctions objCommonFunction = new CommonFunctions();
                this.Page.Title = objCommonFunction.GetTitleName() + " - Login";
                lblAppName.Text = objFunctions.GetApplicationName ();
                if(Request.QueryString["ShowOnly"] != null)
                {
                    ShowOnly = Convert.ToBoolean(Request.QueryString["ShowOnly"]);
                }
                #endregion
                #region PostBack
                // For URL based
                if(Request.Form["UserName"] != null && Request.Form["Password"] != null)
                {
                    // Route for a form posted from another page with UserName and Password fields,
                    // which signs in without the login controls.
                    string strHost = Request.Url.Host;
                    subDomainName = strHost.ToLower().Replace("www.","");
                    string userName = Convert.ToString(Request.Form["UserName"]).Trim();
                    string password = Convert.ToString(Request.Form["Password"]).Trim();
                    
                    if (subDomainName != "")
                    {
                        ICommonLibBridge commonBridge = (ICommonLibBridge)objFunctions.GetBridgeObject(objDataConfig,BridgeFactoryClassList.CommonLibBridge);
                        DataTable distributor = commonBridge.GetDistributorDetails(subDomainName);
                        // A null table throws, but an empty one passes and SetSessionVaribles then
                        // leaves the session as it was, so DBName may still be missing at
                        // AuthenticateUser.
                        if (distributor == null)
                            throw new Exception("Failed to locate the Subdomain URL-" + strHost + "Subdomain-" + subDomainName);
                        commonBridge = null;
                        //Set Session Variables
                        SetSessionVaribles(distributor);

                        ILoginBridge objLogin = (ILoginBridge)objFunctions.GetBridgeObject(objDataConfig,BridgeFactoryClassList.LoginBridge);
                        WebLibrary objWebLibrary = new WebLibrary();
                        // The password is encrypted before it is compared, so AuthenticateUser
                        // receives only the encrypted form.
                        string strPwd = objWebLibrary.EncryptPassword (password);
                        #region Page Logic

                        // A result of -1 means the name and password did not match; any other
                        // value is the group id used by later pages.
                        int groupId  = objLogin.AuthenticateUser(Session[SessionVariables.DBName].ToString(),
                            userName, strPwd);
                        // Stored before the -1 check, so a failed attempt on this route still
                        // writes -1 into GroupID.
                        Session[SessionVariables.GroupID] = groupId;
                        if(groupId != -1)
                        {
                            CommonFunctions objFunc = new CommonFunctions();
                            string defaultViewName = objFunc.GetDefualtViewPage(Session[SessionVariables.DBName].ToString(), 
                                Convert.ToInt32(Session[SessionVariables.GroupID]));
                            Session[SessionVariables.HomePage] = defaultViewName;
                            Response.Redirect(defaultViewName);
                            objFunc = null;
                        }
                        else 
                        {
                            lblError.Text  = "Incorrect Login Name/Password" ;
                        } 
                        #endregion
                    }
                    else
                    {
                        throw new Exception("Failed to locate the Subdomain URL-" + strHost + "Subdomain-" + subDomainName);
                    }
                }
                #endregion
                else
                {
                    // for Localhost testing
                    string strAppMode = ConfigurationSettings.AppSettings["ApplicationMode"];			
                    // A missing ApplicationMode setting selects the host lookup; any value selects
                    // the fixed distributor branch below.
                    if (strAppMode == null )
                    {
                        // A postback whose session has ended (no DBName) looks the distributor up
                        // again, so the sign-in below finds its database.
                        if((!this.IsPostBack || Session[SessionVariables.DBName] == null) && !ShowOnly)
                        {
                            string strHost = Request.Url.Host;
                            subDomainName = strHost.ToLower().Replace("www.","");

                            if (subDomainName!="")
                            {
                                ICommonLibBridge commonBridge = (ICommonLibBridge)objFunctions.GetBridgeObject(objDataConfig,BridgeFactoryClassList.CommonLibBridge);
                                DataTable distributor = commonBridge.GetDistributorDetails(subDomainName);
                                if (distributor == null)
                                    throw new Exception("Failed to locate the Subdomain URL-" + strHost + "Subdomain-" + subDomainName);
                                commonBridge = null;
                                //Set Session Variables
                                SetSessionVaribles(distributor);
                            }
                            else
                            {
                                throw new Exception("Failed to locate the Subdomain URL-" + strHost + "Subdomain-" + subDomainName);
                            }
                        }
                        // ShowOnly looks only in the subdomain's Temp folder; otherwise it tries
                        // the subdomain's image, then the shared image, and hides the image when
                        // neither file exists.
                        if (ShowOnly)
                        {
                            if(System.IO.File.Exists(Server.MapPath(".")+"\\Images\\"+ Session[SessionVariables.SubDomain]+"\\Temp\\mf1.jpg"))
                            {
                                img1.ImageUrl = "../Images/"+ Session[SessionVariables.SubDomain]+"\\Temp\\mf1.jpg"; 
                            }
                            else
                                img1.Visible = false;
                        }
                        else
                        {
                            if(System.IO.File.Exists(Server.MapPath(".")+"\\Images\\"+Session[SessionVariables.SubDomain]+"\\mf1.jpg"))
                            {
                                img1.ImageUrl = "../Images/"+Session[SessionVariables.SubDomain]+"\\mf1.jpg"; 
                            }
                            else if(System.IO.File.Exists(Server.MapPath(".")+"\\Images\\mf1.jpg")) 
                            {
                                img1.ImageUrl = "../Images/mf1.jpg"; 
                            }
                            else
                                img1.Visible = false;
                        }      
                    }
                    else
                    {
                        // Image
                        img1.ImageUrl = "../Images/mf1.jpg";
                        // Loads a fixed code as both subdomain and database name; Rows[0] assumes
                        // the lookup returns at least one row, so a null or empty table throws
                        // here.
                        ICommonLibBridge commonBridge = (ICommonLibBridge)objFunctions.GetBridgeObject(objDataConfig,BridgeFactoryClassList.CommonLibBridge);
                        DataTable distributor = commonBridge.GetDistributorDetails("FM00001");
                        Session[SessionVariables.SubDomain] = "FM00001";
                        Session[SessionVariables.DBName] = "FM00001";
                        Session[SessionVariables.DistributorName] = distributor.Rows[0]["CustomerName"];
                        Session[SessionVariables.Address1] = distributor.Rows[0]["Address1"];
                        Session[SessionVariables.Address2] = distributor.Rows[0]["Address2"];
                        Session[SessionVariables.Telephone] = distributor.Rows[0]["Telephone"];
                        Session[SessionVariables.WebAddress] = distributor.Rows[0]["WebAddress"];
                    }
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
                    objDataConfig.DisposeDataConfigObject(); 
                }
            }
        } 
        #endregion

        #region OnInit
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
        private void InitializeComponent()=>
        btnSignIn.Click+=new System.Web.UI.ImageClickEventHandler(btnSignIn_Click);

        #endregion

        #region Helper Functions
        /// <summary>
        /// To set Session Variable
        /// </summary>
        /// <param name="distributor">DataTable distributor</param>
        private void SetSessionVaribles(DataTable distributor)
        {
            // Copies only the first row; a null or empty table leaves every session value
            // unchanged.
            if(distributor!=null && distributor.Rows.Count>0)
            {
                Session[SessionVariables.SubDomain] = distributor.Rows[0]["SubDomainName"];
                Session[SessionVariables.DBName] = distributor.Rows[0]["CustomerDatabase"];
                Session[SessionVariables.DistributorName] = distributor.Rows[0]["CustomerName"];
                Session[SessionVariables.Address1] = distributor.Rows[0]["Address1"];
                Session[SessionVariables.Address2] = distributor.Rows[0]["Address2"];
                Session[SessionVariables.Telephone] = distributor.Rows[0]["Telephone"];
                Session[SessionVariables.WebAddress] = distributor.Rows[0]["WebAddress"];
            }
        }

        /// <summary>
        /// Split returns more than one part when the login name contains a backtick, e.g. "ab`c"
        /// gives two parts and the method returns false with an error message.
        /// </summary>
        private bool ValidateSingleQuotes()
        {
            string[] objResult  = txtLoginName.Text.Split('`');
            if (objResult.Length >1)
            {
                lblError.Text = "Please enter valid login name / password";
                return false;
            }
            return true;
        }
        #endregion

        #region Sign In
        /// <summary>
        /// sign in
        /// </summary>
        private void btnSignIn_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            // Page_Load runs before this click handler on the postback, so the session distributor
            // lookup and the ShowOnly flag are already set when it starts.
            CommonFunctions objFunctions = null ;
            CreateDataConfig objDataConfig =null ;
            CommonLibBridgeFactory bridgeFactory = null;
            Bralerio.AppServices.IBridge.VMGold.ICommonLibBridge commonBridge = null;

            try
            {
                objDataConfig  = new CreateDataConfig();
                objFunctions = new CommonFunctions();
                if (ShowOnly)
                {
                    // With ShowOnly the page is for display, so the click does nothing.
                    return;
                }

                #region Set Initial Values
                lblError.Text = "";
                if (!this.ValidateSingleQuotes())
                    return;
                #endregion
                #region Page Logic

                ILoginBridge objLogin = (ILoginBridge)objFunctions.GetBridgeObject(objDataConfig,BridgeFactoryClassList.LoginBridge);

                WebLibrary objWebLibrary = new WebLibrary();

                string strPwd = objWebLibrary.EncryptPassword (txtPassword.Text.Trim());

                // DBName comes from the session set during Page_Load; if it is missing, ToString
                // throws before authentication.
                int groupId  = objLogin.AuthenticateUser(Session[SessionVariables.DBName].ToString(), 
                    txtLoginName.Text , strPwd);

                // This second bridge is built straight from the factory with the config object,
                // separate from the login bridge above.
                bridgeFactory = new CommonLibBridgeFactory(objDataConfig.GetDataConfigObject());
                commonBridge = bridgeFactory.GetCommonLibBridge();

                // On failure the method returns before any login record or GroupID is written,
                // unlike the form-post route in Page_Load.
                if (groupId ==-1)
                {
                    lblError.Text  = "Incorrect Login Name/Password" ;
                    return;
                }

                // Only a positive id is kept in session and followed by the data access record for
                // this group.
                int LoginUserSessionID  = commonBridge.SaveLoggedInUserLoginDetails(0,SessionVariables.AppID,0);

                if (LoginUserSessionID >0)
                {
                    Session[SessionVariables.LoginUserSessionID] = LoginUserSessionID;
                    commonBridge.SaveLoggedInUserDataAccess(groupId,SessionVariables.AppID);
                }

                // Written only after a successful check, so later pages see a real group id.
                Session[SessionVariables.GroupID] = groupId;
                CommonFunctions objFunc = new CommonFunctions();
                string defaultViewName = objFunc.GetDefualtViewPage(Session[SessionVariables.DBName].ToString(), 
                    Convert.ToInt32(Session[SessionVariables.GroupID]));
                Session[SessionVariables.HomePage] = defaultViewName;
                // Redirects to the default page looked up for the group, which is also kept in
                // session as HomePage.
                Response.Redirect(defaultViewName);
                objFunc = null;
                objLogin = null;
                objWebLibrary = null;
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
                    // Frees the data config in every case, including the early returns above.
                    objDataConfig.DisposeDataConfigObject(); 
                }
            }
        }
        #endregion
	}
}
