/*
 * Supplies fixed values as static read-only properties, and nothing is stored. Each string
 * property returns its own name as text, so callers share one spelling of each key.
 */
#region Imports
#endregion

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// Session Variables
	/// </summary>
    public class SessionVariables
    {
        /// <summary>
        /// The only member that returns a number rather than a name.
        /// </summary>
        static public int AppID
        {
            get { return 4; }
        }
        static public string SubDomain
        {
            get { return "SubDomain"; }
        }
        /// <summary>
        /// Returns the same text as PortfolioTransactionSummary.DBName.
        /// </summary>
        static public string DBName
        {
            get { return "DBName"; }
        }
        static public string GroupID
        {
            get { return "GroupID"; }
        }

        static public string DistributorName
        {
            get { return "DistributorName"; }
        }
        static public string SubHeading
        {
            get { return "SubHeading"; }
        }
        static public string Address1
        {
            get { return "Address1"; }
        }
        static public string Address2
        {
            get { return "Address2"; }
        }
        static public string Telephone
        {
            get { return "Telephone"; }
        }
        static public string WebAddress
        {
            get { return "WebAddress"; }
        }
        static public string HomePage
        {
            get { return "HomePage"; }
        }

        static public string LoginUserSessionID
        {
            get { return "LoginUserSessionID"; }
        }
    }
}
