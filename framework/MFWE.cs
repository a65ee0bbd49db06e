/*
 * Data-access bridges for the investor site. The factory maps each BridgeFactoryClassList value to
 * one of three bridges sharing its DataLib, and callers cast the returned object to
 * ICommonLibBridge, ILoginBridge or IClientPortfolioBridge. Every method puts the dbName it is
 * given into the SQL text as a table qualifier and binds its other values as parameters.
 * CommonLibBridge reads and updates distributor, group, default-view and NAV facts. LoginBridge
 * matches and rewrites login names and passwords in GrouMast. ClientPortfolioBridge builds the
 * home page grid from the folios that Portfolio.Load returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.Bridge.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
using Bralerio.AppServices.Bridge.VMGold.MFWE;

namespace Bralerio.AppServices.IBridge.VMGold.MFWE
{
    /// <summary>
    /// Distributor, group and NAV facts of the investor site. dbName is the distributor's
    /// CustomerDatabase.
    /// </summary>
    public interface ICommonLibBridge
    {
        DataTable GetDistributorDetails(string subDomainName);
        string GetGroupName(string dbName, int groupID);
        DataTable GetGroupDetails(string appDBName, int groupID);
        /// <summary>
        /// The result is a formatted string, not a DateTime.
        /// </summary>
        string GetLastNAVDate(string dbName);
        string GetNAVTicker(string dbName, int groupID);
        int GetDefaultView(string dbName, int groupID);
        bool CheckDefaultPage(string dbName, int groupID, int pageIndex);
        /// <summary>
        /// Returns true when at least one GrouMast row changed.
        /// </summary>
        bool UpdateDefaultPage(string dbName, int groupID, int defaultView);
    }

    public interface ILoginBridge
    {
        int AuthenticateUser(string dbName, string loginName, string password);
        bool ValidatePassword(string dbName, string password, int groupID);
        bool UpdateChangePassword(string dbName, string password, int groupID);
        bool UpdateLoginName(string dbName, string loginName, int groupID);
        /// <summary>
        /// The returned row has different columns when the login name is unknown; see the
        /// implementation.
        /// </summary>
        DataRow GetForgotPassword(string dbName, string loginName);
    }

    public interface IClientPortfolioBridge
    {
        DataTable GetClientPortfolioData(string dbName, int groupID);
    }
}

namespace Bralerio.AppServices.BridgeFactory.VMGold.MFWE
{
    /// <summary>
    /// The bridges of the investor site.
    /// </summary>
    public enum BridgeFactoryClassList
    {
        CommonLibBridge,
        LoginBridge,
        ClientPortfolio
    }

    public class MFWEBridgeFactory
    {
        private readonly DataLib dataLib;

        public MFWEBridgeFactory(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        /// <summary>
        /// Returns object, so the caller must cast to the matching interface. An unlisted value
        /// throws ArgumentException.
        /// </summary>
        public object GetBridgeObject(BridgeFactoryClassList factoryClassList)
        {
            switch (factoryClassList)
            {
                case BridgeFactoryClassList.CommonLibBridge:
                    return new CommonLibBridge(dataLib);
                case BridgeFactoryClassList.LoginBridge:
                    return new LoginBridge(dataLib);
                case BridgeFactoryClassList.ClientPortfolio:
                    return new ClientPortfolioBridge(dataLib);
                default:
                    throw new ArgumentException("No bridge for " + factoryClassList);
            }
        }
    }
}

namespace Bralerio.AppServices.Bridge.VMGold.MFWE
{
    internal class CommonLibBridge : ICommonLibBridge
    {
        private readonly DataLib dataLib;

        internal CommonLibBridge(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        /// <summary>
        /// The distributor of a sub-domain, or null when there is none.
        /// </summary>
        public DataTable GetDistributorDetails(string subDomainName)
        {
            DataTable distributor = dataLib.GetDataTable("SELECT SubDomainName, CustomerDatabase, CustomerName, Address1, Address2, Telephone, WebAddress FROM CustMast WHERE SubDomainName = @SubDomainName",
                new DBParameter("@SubDomainName", subDomainName));
            // Turns an empty result into null, so callers test for null rather than for rows.
            return distributor.Rows.Count == 0 ? null : distributor;
        }

        public string GetGroupName(string dbName, int groupID)
        {
            // Convert.ToString turns a null or DBNull scalar into "", so an unknown group yields
            // an empty name.
            return Convert.ToString(dataLib.ExecuteScalar("SELECT GrouName FROM " + dbName + ".GrouMast WHERE GrouID = @GrouID",
                new DBParameter("@GrouID", groupID)));
        }

        public DataTable GetGroupDetails(string appDBName, int groupID)
        {
            // LookUpID carries the group id as text, under the column name that ReportProcess.Ids
            // reads and converts back with Convert.ToInt32. That lets this table stand as a groups
            // DataView parameter.
            return dataLib.GetDataTable("SELECT GrouID, CAST(GrouID AS CHAR) AS LookUpID, GrouCode, GrouName FROM " + appDBName + ".GrouMast WHERE GrouID = @GrouID",
                new DBParameter("@GrouID", groupID));
        }

        /// <summary>
        /// The latest NAV date as dd/MM/yyyy, or "" without NAVs.
        /// </summary>
        public string GetLastNAVDate(string dbName)
        {
            object last = dataLib.ExecuteScalar("SELECT MAX(NAVDate) FROM " + dbName + ".NAVHist");
            // MAX over an empty NAVHist yields DBNull, which becomes "". Any other value is
            // formatted day/month/four-digit year.
            return last == DBNull.Value ? "" : Convert.ToDateTime(last).ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// The group's funds with their latest NAV and its change, e.g. "Fund A 12.3400 (+0.1200) | ...".
        /// </summary>
        public string GetNAVTicker(string dbName, int groupID)
        {
            // For each fund held in the group's folios, takes the NAV on the fund's latest date
            // and subtracts the NAV of the nearest earlier date. DISTINCT keeps a fund held in
            // several folios to one row, and NAVDiff is null when no earlier NAV exists.
            DataTable navs = dataLib.GetDataTable(
                "SELECT DISTINCT f.FundShorName, n.NAV, n.NAV - (SELECT p.NAV FROM " + dbName + ".NAVHist p WHERE p.FundID = n.FundID AND p.NAVDate < n.NAVDate ORDER BY p.NAVDate DESC LIMIT 1) AS NAVDiff " +
                "FROM " + dbName + ".FoliMast o JOIN " + dbName + ".MembMast m ON m.MembID = o.MembID JOIN " + dbName + ".FundMast f ON f.FundID = o.FundID " +
                "JOIN " + dbName + ".NAVHist n ON n.FundID = f.FundID AND n.NAVDate = (SELECT MAX(NAVDate) FROM " + dbName + ".NAVHist WHERE FundID = f.FundID) " +
                "WHERE m.GrouID = @GrouID ORDER BY f.FundShorName", new DBParameter("@GrouID", groupID));
            string ticker = "";
            foreach (DataRow row in navs.Rows)
            {
                // A fund with only one NAV date shows a change of 0.
                decimal diff = row["NAVDiff"] == DBNull.Value ? 0 : Convert.ToDecimal(row["NAVDiff"]);
                // The three-part format signs the change: 0.12 gives "+0.1200", -0.05 gives
                // "-0.0500", and 0 gives "0.0000". The " | " separator goes only before the second
                // and later funds.
                ticker += (ticker == "" ? "" : " | ") + row["FundShorName"] + " " + Convert.ToDecimal(row["NAV"]).ToString("0.0000") + " (" + diff.ToString("+0.0000;-0.0000;0.0000") + ")";
            }
            // Empty when the group holds no folio with a NAV.
            return ticker;
        }

        public int GetDefaultView(string dbName, int groupID)
        {
            // Convert.ToInt32 turns a null scalar into 0, so an unknown group reads as view 0.
            return Convert.ToInt32(dataLib.ExecuteScalar("SELECT DefaView FROM " + dbName + ".GrouMast WHERE GrouID = @GrouID",
                new DBParameter("@GrouID", groupID)));
        }

        public bool CheckDefaultPage(string dbName, int groupID, int pageIndex)
        {
            // Re-reads the default view on each call instead of caching it.
            return GetDefaultView(dbName, groupID) == pageIndex;
        }

        public bool UpdateDefaultPage(string dbName, int groupID, int defaultView)
        {
            return dataLib.ExecuteNonQuery("UPDATE " + dbName + ".GrouMast SET DefaView = @DefaView WHERE GrouID = @GrouID",
                new DBParameter("@DefaView", defaultView), new DBParameter("@GrouID", groupID)) > 0;
        }
    }

    internal class LoginBridge : ILoginBridge
    {
        private readonly DataLib dataLib;

        internal LoginBridge(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        /// <summary>
        /// The group whose login name and encrypted password these are, or -1.
        /// </summary>
        public int AuthenticateUser(string dbName, string loginName, string password)
        {
            object groupID = dataLib.ExecuteScalar("SELECT GrouID FROM " + dbName + ".GrouMast WHERE LoginName = @LoginName AND Password = @Password",
                new DBParameter("@LoginName", loginName), new DBParameter("@Password", password));
            // A null scalar means no group matched.
            return groupID == null ? -1 : Convert.ToInt32(groupID);
        }

        public bool ValidatePassword(string dbName, string password, int groupID)
        {
            // True when the scalar comes back non-null, that is, when the group exists with
            // exactly this password.
            return dataLib.ExecuteScalar("SELECT GrouID FROM " + dbName + ".GrouMast WHERE GrouID = @GrouID AND Password = @Password",
                new DBParameter("@GrouID", groupID), new DBParameter("@Password", password)) != null;
        }

        public bool UpdateChangePassword(string dbName, string password, int groupID)
        {
            // Writes the password exactly as passed. Returns true when a row changed.
            return dataLib.ExecuteNonQuery("UPDATE " + dbName + ".GrouMast SET Password = @Password WHERE GrouID = @GrouID",
                new DBParameter("@Password", password), new DBParameter("@GrouID", groupID)) > 0;
        }

        public bool UpdateLoginName(string dbName, string loginName, int groupID)
        {
            return dataLib.ExecuteNonQuery("UPDATE " + dbName + ".GrouMast SET LoginName = @LoginName WHERE GrouID = @GrouID",
                new DBParameter("@LoginName", loginName), new DBParameter("@GrouID", groupID)) > 0;
        }

        /// <summary>
        /// The e-mail of the group's first member, the encrypted password and the group name; for
        /// an unknown login name a row holding only BusiEmai = "NA".
        /// </summary>
        public DataRow GetForgotPassword(string dbName, string loginName)
        {
            // Joins members so that LIMIT 1 can keep the first member by MembInde. A group with no
            // members therefore yields no row and takes the "NA" path, the same as an unknown
            // login name.
            DataTable found = dataLib.GetDataTable("SELECT m.BusiEmai, g.Password, g.GrouName AS GroupName FROM " + dbName + ".GrouMast g JOIN " + dbName + ".MembMast m ON m.GrouID = g.GrouID " +
                "WHERE g.LoginName = @LoginName ORDER BY m.MembInde LIMIT 1", new DBParameter("@LoginName", loginName));
            if (found.Rows.Count > 0)
                return found.Rows[0];
            DataTable notFound = new DataTable();
            notFound.Columns.Add("BusiEmai", typeof(string));
            // Rows.Add returns the new row. Its table has only BusiEmai, so Password and GroupName
            // exist only on rows that were found.
            return notFound.Rows.Add("NA");
        }
    }

    /// <summary>
    /// The home page's portfolio of a group, in Sequence order: per member a header row (GrouID 0,
    /// Fund the member's name) then a row per folio, and last the total row (GrouID 0, MembInde 0);
    /// no rows for a group without folios. Dividends are those paid out (reinvested ones are in the
    /// units); the absolute return sets the market value, redemptions and dividends against the
    /// amount invested.
    /// </summary>
    internal class ClientPortfolioBridge : IClientPortfolioBridge
    {
        private readonly DataLib dataLib;

        internal ClientPortfolioBridge(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public DataTable GetClientPortfolioData(string dbName, int groupID)
        {
            // A foliID of 0 loads every folio of the group. The folios come ordered by member
            // index, fund and folio number, which the header logic below depends on.
            List<Folio> folios = Portfolio.Load(dataLib, dbName, groupID, 0);
            DataTable portfolio = new DataTable();
            portfolio.Columns.Add("GrouID", typeof(int));
            portfolio.Columns.Add("GrouCode", typeof(string));
            portfolio.Columns.Add("MembInde", typeof(short));
            portfolio.Columns.Add("Member Name", typeof(string));
            portfolio.Columns.Add("Fund", typeof(string));
            portfolio.Columns.Add("Folio", typeof(string));
            portfolio.Columns.Add("Invested Amount", typeof(decimal));
            portfolio.Columns.Add("Redemptions", typeof(decimal));
            portfolio.Columns.Add("Dividends", typeof(decimal));
            portfolio.Columns.Add("NAV", typeof(decimal));
            portfolio.Columns.Add("As On", typeof(string));
            portfolio.Columns.Add("Change From Previous Day", typeof(decimal));
            portfolio.Columns.Add("Units Held", typeof(decimal));
            portfolio.Columns.Add("Market Value", typeof(decimal));
            portfolio.Columns.Add("Portfolio Weight (%)", typeof(decimal));
            portfolio.Columns.Add("Absolute Return (%)", typeof(decimal));
            // Each row gets Rows.Count at the moment it is added, so Sequence is the row's
            // zero-based position.
            portfolio.Columns.Add("Sequence", typeof(int));
            portfolio.Columns.Add("FoliID", typeof(int));
            // The group's total market value is the base for every Portfolio Weight (%).
            decimal marketValue = folios.Sum(f => f.MarketValue);
            Folio previous = null;
            foreach (Folio f in folios)
            {
                // A header row goes in whenever the member changes from the previous folio. This
                // works only because Load keeps each member's folios together.
                if (previous == null || previous.MembID != f.MembID)
                    portfolio.Rows.Add(0, f.GrouCode, f.MembInde, f.Investor, f.Investor, null, null, null, null, null, null, null, null, null, null, null,
                        portfolio.Rows.Count, null);
                // Change From Previous Day is null when PrevNAV is 0. Absolute return example:
                // invested 10000, market value 11000, redemptions 500 and dividends 200 give
                // (11000+500+200-10000)/10000*100 = 17. A weight example: 11000 of a 44000 total
                // gives 25.
                portfolio.Rows.Add(f.GrouID, f.GrouCode, f.MembInde, f.Investor, f.FundShorName, f.FoliNumb, f.Invested, f.Realised,
                    f.DividendPaid, f.NAV, f.NAVDate.HasValue ? f.NAVDate.Value.ToString("dd/MM/yyyy") : "",
                    f.PrevNAV == 0 ? (object)null : f.NAV - f.PrevNAV, f.Units, f.MarketValue, Percent(f.MarketValue, marketValue),
                    Percent(f.MarketValue + f.Realised + f.DividendPaid - f.Invested, f.Invested), portfolio.Rows.Count, f.FoliID);
                previous = f;
            }
            // With no folios the table keeps its columns but has no rows.
            if (previous == null)
                return portfolio;
            decimal invested = folios.Sum(f => f.Invested), realised = folios.Sum(f => f.Realised), dividendPaid = folios.Sum(f => f.DividendPaid);
            // The total row's weight is 100, or null when the total market value is 0. Its return
            // applies the same formula to the summed amounts.
            portfolio.Rows.Add(0, previous.GrouCode, 0, "", "Total", "", invested, realised, dividendPaid, null, "", null, null, marketValue,
                Percent(marketValue, marketValue), Percent(marketValue + realised + dividendPaid - invested, invested), portfolio.Rows.Count, null);
            return portfolio;
        }

        /// <summary>
        /// part in percent of whole, or null when whole is nil.
        /// </summary>
        private static object Percent(decimal part, decimal whole)
        {
            // Dividing by a zero whole would throw, so 0 gives null, which the DataRow stores as
            // DBNull. For example, 25 of 200 gives 12.5.
            return whole == 0 ? (object)null : part / whole * 100;
        }
    }
}
