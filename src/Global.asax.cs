/*
 * Handles application-wide events: it logs unhandled errors to a daily text file and sends users
 * who have no usable session back to a login page. Application_Error writes the innermost
 * exception, the request URL and its stack trace to a file under the ErrorLog folder. The file is
 * named by the session's SubDomain when a session exists. The user is then redirected to
 * ErrorPage.aspx. Application_PreRequestHandlerExecute runs before each page handler that uses
 * session state, except the login, password and error pages.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Collections.Generic;
using Bralerio.Shared.Web.VMGold;
using System.Web.UI.WebControls;
using Infragistics.WebUI.UltraWebGrid;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.BridgeFactory.VMGold.LookUp;
using Bralerio.AppServices.IBridge.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MF.LookUp;
using Bralerio.AppServices.IBridge.VMGold.MF.RECommon;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.MFWE.RE;
using Bralerio.Shared.VMGold.Common;
using Bralerio.Shared.VMGold.MF.Common;
using Bralerio.AppServices.IBridge.VMGold.CommonLib;
using System.Resources;


namespace Bralerio.Web.UI.MF
{
    /// <summary>
    /// Summary description for Global.
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the component container through the designer method below.
        /// </summary>
        public Global()
        {
            InitializeComponent();
        }

        protected void Application_Start(Object sender, EventArgs e)
        {
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_EndRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns any unhandled request error into a log entry and a redirect, so the user never
        /// sees the default ASP.NET error page.
        /// </summary>
        protected void Application_Error(Object sender, EventArgs e)
        {

            try
            {
                string filePath = "";
                string strPath = "";
                Exception lastError = new Exception();
                // GetBaseException unwraps nested exceptions, so the innermost cause is logged
                // rather than the outer wrapper ASP.NET adds around page errors.
                lastError = Server.GetLastError().GetBaseException();
                string strErrorMsg = "Error Caught in Application_Error event" + Environment.NewLine + "Error in: " + Request.Url.ToString() +
                    Environment.NewLine + "Error Message: " + lastError.Message.ToString() + Environment.NewLine + "Stack Trace:" + lastError.StackTrace.ToString();
                // Clearing the error before redirecting stops ASP.NET from rendering its own error
                // response in place of ErrorPage.aspx.
                Server.ClearError();

                //If session null, Error file is saved in ErrorLog folder directly.
                if (Context.Session == null)
                {
                    // Day and month are padded to two digits, so each day has a file of its own.
                    strPath = "ErrorLog\\Log_" + DateTime.Now.ToString("ddMMyyyy") + ".txt";
                }
                else
                {
                    // Each subdomain gets its own daily file, prefixed with the SubDomain session
                    // value.
                    strPath = "ErrorLog\\" + Context.Session[SessionVariables.SubDomain] + "_Log_" + DateTime.Now.ToString("ddMMyyyy") + ".txt";
                }
                // The ConfigFilePath setting is joined to the relative path as plain text, so it
                // must end with a path separator.
                filePath = System.Configuration.ConfigurationSettings.AppSettings["ConfigFilePath"] + strPath;
                try
                {
                    // Opening in append mode creates the file if needed and keeps earlier entries
                    // from the same day; any write failure is swallowed, so the user is still
                    // redirected.
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(filePath, true))
                    {
                        sw.WriteLine(DateTime.Now.ToString() + "  " + strErrorMsg);
                    }
                }
                catch
                {
                }
                Response.Redirect("ErrorPage.aspx");
            }
            catch (Exception)
            {
                Response.Redirect("ErrorPage.aspx");
            }
        }

        protected void Session_End(Object sender, EventArgs e)
        {
        }

        protected void Application_End(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Blocks pages that need session state when the session lacks the SubDomain or DBName
        /// values, redirecting to ReLogin.aspx or Login.aspx instead.
        /// </summary>
        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            string path = Request.FilePath.ToString().ToLower();
            // Splitting on both slash kinds makes the last element the bare page name; for example
            // "/app/sub/Login.aspx" gives "login.aspx" after lowercasing.
            string[] strSplit = Request.FilePath.ToLower().Split("/\\".ToCharArray());

            if (Context.Handler is IRequiresSessionState || Context.Handler is IReadOnlySessionState)
            {
                if (!strSplit[strSplit.Length - 1].Equals("login.aspx") && !strSplit[strSplit.Length - 1].Equals("forgotpassword.aspx") && !strSplit[strSplit.Length - 1].Equals("relogin.aspx") && !strSplit[strSplit.Length - 1].Equals("errorpage.aspx") && !strSplit[strSplit.Length - 1].Equals("adminlogin.aspx"))
                {
                    // A session counts as not logged in when it is empty or when its SubDomain
                    // value is blank.
                    if ((Session.Count == 0 || (Session.Count > 0 && Convert.ToString(Session[SessionVariables.SubDomain]) == "")))
                    {
                        if (Context.Session.IsNewSession)
                        {
                            String szCookieHeader = Request.Headers["Cookie"];
                            // A brand-new session whose request still carries the session cookie
                            // means an earlier session expired, so the user goes to the re-login
                            // page with mode 3.
                            if ((null != szCookieHeader) && (szCookieHeader.IndexOf("ASP.NET_SessionId") >= 0))
                            {
                                // Response.Redirect with one argument ends the response, so the
                                // Login.aspx redirect below is not reached in this case.
                                Response.Redirect("ReLogin.aspx?mode=3");
                            }
                        }
                        Response.Redirect("Login.aspx");
                    }
                    else if (Convert.ToString(Session[SessionVariables.DBName]) == "")
                    {
                        Response.Redirect("Login.aspx");
                    }
                }
            }

        }

        #region Web Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }

}
