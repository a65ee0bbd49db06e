/*
 * On page load, splits the session's telephone value on commas and colons and writes up to four of
 * the pieces into the four labels, putting a colon before the second and fourth pieces. The labels
 * are left unchanged when the session has no subdomain or the telephone value is empty.
 */
namespace Bralerio.Web.UI.MF
{
    public class FooterControl : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Label lbl1;
        protected System.Web.UI.WebControls.Label lbl2;
        protected System.Web.UI.WebControls.Label lbl3;
        protected System.Web.UI.WebControls.Label lbl4;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Session[SessionVariables.SubDomain] == null)
                return;
            // Convert.ToString turns a missing (null) session entry into an empty string, so an
            // absent telephone also ends here.
            if (System.Convert.ToString(Session[SessionVariables.Telephone]) == "")
                return;
            string s = System.Convert.ToString(Session[SessionVariables.Telephone]);
            string[] Data;
            // Either separator splits, e.g. "A:1,B:2" gives ["A","1","B","2"], shown as "A", ":1",
            // "B", ":2".
            Data = s.Split(',',':');
            if (Data.Length > 0)
            {
                lbl1.Text = Data[0];
            }
            if (Data.Length > 1)
            {
                // A piece matching DBNull's string form is shown as blank, but the colon prefix is
                // still written.
                lbl2.Text = ":" + (Data[1] == System.DBNull.Value.ToString() ?  "" : Data[1]);
            }
            if (Data.Length > 2)
            {
                lbl3.Text = (Data[2] == System.DBNull.Value.ToString() ?  "" : Data[2]);
            }
            if (Data.Length > 3)
            {
                lbl4.Text = ":" + (Data[3] == System.DBNull.Value.ToString() ?  "" : Data[3]);
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The designer setup runs before the base Init event is raised.
            base.OnInit(e);
        }


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
        }
        #endregion
    }
}
