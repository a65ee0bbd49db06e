/*
 * Checks the home page's portfolio grid and the group members page against amounts and member data
 * queried straight from the database, and follows their report combo, links and toolbar buttons to
 * the expected redirects. GridRows turns a grid's body into arrays of the row tag's attributes
 * followed by each cell as style and text joined by '|'. Text, Number and R split those cells and
 * round expected values as the grid shows them. A test that changes the group's default view
 * restores it in a finally block before asserting on the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class HomePageTests
    {
        /// <summary>The rows of a grid: per row its tag's attributes, then its cells as "style|text".</summary>
        private static List<string[]> GridRows(string html, string grid)
        {
            // Only the tbody is read, so header rows are not counted; id must be the table tag's
            // first attribute.
            string body = Regex.Match(html, "<table id=\"" + grid + "\".*?<tbody>(.*?)</tbody>", RegexOptions.Singleline).Groups[1].Value;
            // Cells are matched without Singleline, so a cell's text must lie on one line. A cell
            // without a style gives "|text".
            return Regex.Matches(body, "<tr([^>]*)>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(r => new[] { r.Groups[1].Value }.Concat(Regex.Matches(r.Groups[2].Value, "<td[^>]*?(?:style=\"([^\"]*)\")?>(.*?)</td>").Cast<Match>()
                    .Select(c => c.Groups[1].Value + "|" + c.Groups[2].Value)).ToArray())
                .ToList();
        }

        private static string Text(string cell)
        {
            // Text after the first '|': "color:Red|1.25" gives "1.25", and "|Total" gives "Total".
            return cell.Substring(cell.IndexOf('|') + 1);
        }

        /// <summary>A value rounded as the grid's formats round it.</summary>
        private static decimal R(decimal value, int decimals = 0)
        {
            // Rounds away from zero: 2.5 becomes 3, where Math.Round's default would give 2.
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        private static decimal Number(string cell)
        {
            // A blank cell reads as 0, so an empty amount equals a zero expected value.
            return Text(cell) == "" ? 0 : decimal.Parse(Text(cell), CultureInfo.InvariantCulture);
        }

        [Fact]
        public void HomePageShowsPerMemberAHeaderAndTheFoliosFromTheTransactionsWithTheirTotal()
        {
            Site site = new Site().SignIn();
            site.Get("HomePage.aspx");
            Assert.Equal(HttpStatusCode.OK, site.Status);
            Assert.Contains("Sharma Family", site.Text);
            DateTime navDate = Convert.ToDateTime(Site.Query("SELECT MAX(NAVDate) FROM NAVHist").Rows[0][0]);
            Assert.Contains("NAVs updated upto : " + navDate.ToString("dd/MM/yyyy"), site.Text);
            Assert.Contains("Phone :080-25550101 Fax :080-25550102", site.Text);

            // One row per folio of group 1's members. PUR, ADD, SIP, SWI and ADI amounts count as
            // invested, RED, SWP, SWO and ADO as realised, and DVP as paid; units are summed with
            // each type's UnitSign. PrevNAV, via LIMIT 1, 1, is the second-latest NAV, and the
            // ORDER BY gives the grid's expected order.
            DataTable folios = Site.Query(
                "SELECT o.FoliID, m.MembInde, m.ShorName, f.FundShorName, o.FoliNumb, " +
                "SUM(IF(t.TranType IN ('PUR','ADD','SIP','SWI','ADI'), t.Amount, 0)) AS Invested, SUM(IF(t.TranType IN ('RED','SWP','SWO','ADO'), t.Amount, 0)) AS Realised, " +
                "SUM(IF(t.TranType = 'DVP', t.Amount, 0)) AS Paid, SUM(t.Units * y.UnitSign) AS Units, " +
                "(SELECT NAV FROM NAVHist n WHERE n.FundID = o.FundID ORDER BY NAVDate DESC LIMIT 1) AS NAV, " +
                "(SELECT NAV FROM NAVHist n WHERE n.FundID = o.FundID ORDER BY NAVDate DESC LIMIT 1, 1) AS PrevNAV " +
                "FROM FoliMast o JOIN MembMast m ON m.MembID = o.MembID JOIN FundMast f ON f.FundID = o.FundID " +
                "JOIN TranDeta t ON t.FoliID = o.FoliID JOIN TranType y ON y.TranType = t.TranType " +
                "WHERE m.GrouID = 1 GROUP BY o.FoliID ORDER BY m.MembInde, f.FundShorName, o.FoliNumb");
            // The portfolio total uses unrounded values; each folio's share and the total row are
            // measured against it.
            decimal total = folios.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["Units"]) * Convert.ToDecimal(r["NAV"]));

            // Cell k of a grid row is at k + 1 (GridField order); hidden: 0 GrouID, 2 MembInde, 17 FoliID.
            List<string[]> rows = GridRows(site.Html, "grdPortfolio");
            int members = folios.Rows.Cast<DataRow>().Select(r => r["MembInde"]).Distinct().Count();
            // One header per distinct member, one row per folio, and one total row.
            Assert.Equal(folios.Rows.Count + members + 1, rows.Count);
            int at = 0;
            short member = 0;
            foreach (DataRow folio in folios.Rows)
            {
                // A header is expected wherever the member index changes, and the query's ordering
                // keeps each member's folios together.
                if (Convert.ToInt16(folio["MembInde"]) != member)
                {
                    member = Convert.ToInt16(folio["MembInde"]);
                    string[] header = rows[at++];
                    Assert.Equal(new[] { "0", member.ToString(), folio["ShorName"] }, new[] { Text(header[1]), Text(header[3]), Text(header[5]) });
                    // A header row holds only 8 cells after its attributes.
                    Assert.Equal(9, header.Length);
                }
                string[] cells = rows[at++];
                decimal units = Convert.ToDecimal(folio["Units"]), nav = Convert.ToDecimal(folio["NAV"]), prevNAV = Convert.ToDecimal(folio["PrevNAV"]);
                decimal invested = Convert.ToDecimal(folio["Invested"]), realised = Convert.ToDecimal(folio["Realised"]), value = units * nav;
                Assert.Equal(folio["FundShorName"], Text(cells[5]));
                Assert.Equal("<a href=\"FolioLedgerReport.aspx?Folio=" + folio["FoliID"] + "\">" + folio["FoliNumb"] + "</a>", Text(cells[6]));
                Assert.Equal(R(invested), Number(cells[7]));
                Assert.Equal(R(realised), Number(cells[8]));
                Assert.Equal(R(Convert.ToDecimal(folio["Paid"])), Number(cells[9]));
                Assert.Equal(nav, Number(cells[10]));
                // NAV and its change are compared unrounded.
                Assert.Equal(nav - prevNAV, Number(cells[12]));
                // Green when the NAV rose, red otherwise, including no change.
                Assert.EndsWith(nav > prevNAV ? "color:Green" : "color:Red", cells[12].Split('|')[0]);
                Assert.Equal(R(units, 3), Number(cells[13]));
                Assert.Equal(R(value), Number(cells[14]));
                // A folio worth 2500 in a total of 10000 shows 25.00.
                Assert.Equal(R(value / total * 100, 2), Number(cells[15]));
                // Value, realised amounts and dividends paid against the amount invested: invested
                // 1000, value 1100, nothing realised and 50 paid give 15.00.
                Assert.Equal(R((value + realised + Convert.ToDecimal(folio["Paid"]) - invested) / invested * 100, 2), Number(cells[16]));
                Assert.Equal(folio["FoliID"].ToString(), Text(cells[18]));
            }
            string[] sum = rows[at];
            // The total row is recognised by the styling on its tr, element 0.
            Assert.Contains("background-color:Lavender;font-weight:bold", sum[0]);
            Assert.Equal(new[] { "0", "0", "Total" }, new[] { Text(sum[1]), Text(sum[3]), Text(sum[5]) });
            decimal allInvested = folios.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["Invested"]));
            decimal allRealised = folios.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["Realised"]));
            decimal allPaid = folios.Rows.Cast<DataRow>().Sum(r => Convert.ToDecimal(r["Paid"]));
            Assert.Equal(R(allInvested), Number(sum[7]));
            Assert.Equal(R(allRealised), Number(sum[8]));
            Assert.Equal(R(allPaid), Number(sum[9]));
            Assert.Equal(R(total), Number(sum[14]));
            // Compared as text, so it must be printed exactly as 100.00.
            Assert.Equal("100.00", Text(sum[15]));
            Assert.Equal(R((total + allRealised + allPaid - allInvested) / allInvested * 100, 2), Number(sum[16]));
        }

        [Fact]
        public void HomePageGoesToTheChosenReportAndToItsLinksAndLogsOff()
        {
            Site site = new Site().SignIn();
            string[] pages = { "FundPerformanceReport", "GainLossReport", "FolioLedgerReport", "PortfolioAssetAllocationReport", "PortfolioExposureReport", "PortfolioValuationReport",
                "PortfolioTransactionSummaryReport", "ShortTermGainLoss" };
            // Report values 1 to 8 map in order onto pages; 0 is not posted here.
            for (int report = 1; report <= 8; report++)
            {
                site.Get("HomePage.aspx");
                site.Post("HomePage.aspx", "cmbReports=" + report, "btnGO.x=1", "btnGO.y=1");
                Assert.Equal("/" + pages[report - 1] + ".aspx", site.Location);
            }
            site.Get("HomePage.aspx");
            // Link buttons post back through __EVENTTARGET under their control names as they
            // stand.
            site.Post("HomePage.aspx", "__EVENTTARGET=lnkChangeLogin");
            Assert.Equal("/ChangeLogin.aspx", site.Location);
            site.Get("HomePage.aspx");
            site.Post("HomePage.aspx", "__EVENTTARGET=lnlChangePassword");
            Assert.Equal("/ChangePassword.aspx", site.Location);
            site.Get("HomePage.aspx");
            site.Post("HomePage.aspx", "__EVENTTARGET=lnkLogOff");
            Assert.Equal("/Login.aspx", site.Location);
            site.Get("HomePage.aspx");
            Assert.Equal(HttpStatusCode.Found, site.Status);
        }

        [Fact]
        public void GroupMembersListsTheMembersWithTheirUserIDsAndTheDistributorCode()
        {
            Site site = new Site().SignIn();
            site.Get("GroupMembers.aspx");
            Assert.Contains("Sharma Family", site.Text);
            Assert.Contains("NAVs Updated Upto : " + Convert.ToDateTime(Site.Query("SELECT MAX(NAVDate) FROM NAVHist").Rows[0][0]).ToString("dd/MM/yyyy"), site.Text);
            // The distributor code is looked for only within its own input tag.
            Assert.Contains("value=\"ARN-45678\"", Regex.Match(site.Html, "<input[^>]*txtDistributorCode[^>]*>").Value);

            // MembInde order must match the grid's rows one to one.
            DataTable members = Site.Query("SELECT * FROM MembMast WHERE GrouID = 1 ORDER BY MembInde");
            List<string[]> rows = GridRows(site.Html, "grdGroupMembers");
            Assert.Equal(members.Rows.Count, rows.Count);
            for (int i = 0; i < rows.Count; i++)
            {
                DataRow m = members.Rows[i];
                DateTime created = Convert.ToDateTime(m["CreaOn"]);
                // Elements 1 to 5 are checkbox, salutation, full name, birth date and PAN;
                // elements 6 to 10 are not compared.
                Assert.Equal(new[] { "<input type=\"checkbox\" />", m["Salutation"], m["FullName"], Convert.ToDateTime(m["BirtDate"]).ToString("dd/MM/yyyy"), m["PAN"] },
                    rows[i].Skip(1).Take(5).Select(Text).ToArray<object>());
                Assert.Equal(new[] { m["PersMobi"].ToString(), m["BusiMobi"].ToString(), m["PersEmai"].ToString(), m["BusiEmai"].ToString() },
                    rows[i].Skip(11).Take(4).Select(Text).ToArray());
                // The hidden cell holds PG, the creation month as yyyyMM and MembID padded to
                // seven digits, so MembID 42 ends in 0000042.
                Assert.Equal("display:none|PG" + created.ToString("yyyyMM") + Convert.ToInt32(m["MembID"]).ToString("0000000"), rows[i][15]);
            }
        }

        [Fact]
        public void GroupMembersGoesToTheReportsToHomeAndLogsOff()
        {
            Site site = new Site().SignIn();
            string[] pages = { "PortfolioValuationReport", "FundPerformanceReport", "GainLossReport", "FolioLedgerReport", "PortfolioAssetAllocationReport",
                "PortfolioExposureReport", "PortfolioValuationReport", "PortfolioTransactionSummaryReport", "ShortTermGainLoss" };
            // Values 0 to 8, where both 0 and 6 lead to the valuation page.
            for (int report = 0; report <= 8; report++)
            {
                site.Get("GroupMembers.aspx");
                site.Post("GroupMembers.aspx", "cmbReports=" + report, "btnGO.x=1", "btnGO.y=1");
                Assert.Equal("/" + pages[report] + ".aspx", site.Location);
            }
            // The page's key is unknown to the page list and counts as the valuation page (0), the
            // group's default here: Change Login and Change Password show, Home does not.
            site.Get("GroupMembers.aspx");
            Assert.DoesNotContain("id=\"btnHome\"", site.Html);
            site.Post("GroupMembers.aspx", "btnChanLogi.x=1", "btnChanLogi.y=1");
            Assert.Equal("/ChangeLogin.aspx", site.Location);
            site.Get("GroupMembers.aspx");
            site.Post("GroupMembers.aspx", "btnChanPass.x=1", "btnChanPass.y=1");
            Assert.Equal("/ChangePassword.aspx", site.Location);

            // With 3 stored as the default, Home must lead to the same page as report 3.
            Site.Query("UPDATE GrouMast SET DefaView = 3 WHERE GrouID = 1");
            try
            {
                // Signed in again, since a session keeps the default it was given at sign-in.
                site = new Site().SignIn();
                site.Get("GroupMembers.aspx");
                // Change Login is hidden now that this page is not the default.
                Assert.DoesNotContain("id=\"btnChanLogi\"", site.Html);
                site.Post("GroupMembers.aspx", "btnHome.x=1", "btnHome.y=1");
            }
            finally
            {
                // Restored before the redirect is asserted, so a failed assertion cannot leave the
                // default changed.
                Site.Query("UPDATE GrouMast SET DefaView = 0 WHERE GrouID = 1");
            }
            Assert.Equal("/FolioLedgerReport.aspx", site.Location);

            site.Get("GroupMembers.aspx");
            site.Post("GroupMembers.aspx", "btnLogOff.x=1", "btnLogOff.y=1");
            Assert.Equal("/Login.aspx", site.Location);
            site.Get("GroupMembers.aspx");
            Assert.Equal(HttpStatusCode.Found, site.Status);
        }
    }
}
