/*
 * Checks the asset-allocation and exposure reports against figures worked out directly in SQL.
 * Folios gives each folio's market value as its signed unit total times its fund's latest NAV. The
 * page tests read rendered tables and chart data through Site.Rows and compare them with those
 * sums. Process runs a report bridge straight on the database, with the group id passed in a
 * one-row DataView and the other parameters taken in name/value pairs. Rows inserted to set up a
 * case are deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.MF;
using Xunit;

namespace Tests
{
    public class AllocationTests
    {
        private const string Page = "PortfolioAssetAllocationReport.aspx";

        [Fact]
        public void AllocationShowsTheTopCompaniesAndSectorsLargestFirstOrAll()
        {
            Site site = new Site().SignIn();
            site.Get(Page);
            List<string[]> companies = Site.Rows(site.Html, "UltraWebGrid1");
            // With nothing chosen yet, the grid shows ten companies plus a Total row.
            Assert.Equal(11, companies.Count);
            // The third column must already be sorted largest first. The Total row's second cell
            // is the sum of the shown rows' second column with two decimals; for example, 12.5 and
            // 7.25 give "19.75".
            List<decimal> values = companies.Take(10).Select(r => decimal.Parse(r[2])).ToList();
            Assert.Equal(values.OrderByDescending(v => v), values);
            Assert.Equal(new[] { "Total", companies.Take(10).Sum(r => decimal.Parse(r[1])).ToString("0.00") }, companies[10].Take(2));
            Assert.Equal(companies.Take(10).Select(r => r[0]), Site.Rows(site.Html, "UltraChart1").Select(r => r[1]));
            // The label uses the decimal sum's own text, and decimal addition keeps the larger
            // scale: 12.50 + 7.50 gives "20.00", not "20".
            Assert.Contains("Top 3 Companies : " + companies.Take(3).Sum(r => decimal.Parse(r[1])) + "%", site.Text);

            // The label counts the last row shown too.
            site.Post(Page, "__EVENTTARGET=cmbShowTop", "cmbShowTop=3", "Company=rdoShowTopCompany", "Sector=rdoShowTopSector");
            companies = Site.Rows(site.Html, "UltraWebGrid1");
            Assert.Equal(4, companies.Count);
            Assert.Contains("Top 3 Companies : " + companies.Take(3).Sum(r => decimal.Parse(r[1])) + "%", site.Text);

            site.Post(Page, "__EVENTTARGET=rdoShowAllTop", "Company=rdoShowAllTop", "Sector=rdoShowTopSector");
            // Every distinct company held by any fund in group 1's folios is expected; the grid
            // adds one more row for Total.
            int held = Convert.ToInt32(Site.Query("SELECT COUNT(DISTINCT h.CompID) FROM FundHold h JOIN FoliMast o ON o.FundID = h.FundID JOIN MembMast m ON m.MembID = o.MembID WHERE m.GrouID = 1").Rows[0][0]);
            Assert.Equal(held + 1, Site.Rows(site.Html, "UltraWebGrid1").Count);

            site.Post(Page, "__EVENTTARGET=cmbShowSector", "cmbShowSector=3", "Company=rdoShowAllTop", "Sector=rdoShowTopSector");
            List<string[]> sectors = Site.Rows(site.Html, "UltraWebGrid2");
            Assert.Equal(4, sectors.Count);
            Assert.Contains("Top 3 Sectors : " + sectors.Take(3).Sum(r => decimal.Parse(r[1])) + "%", site.Text);
            // The company chart still shows every company, as its grid does.
            Assert.Equal(held, Site.Rows(site.Html, "UltraChart1").Count);
        }

        [Fact]
        public void ExposureSplitsTheGroupsMoneyByFundSubCategory()
        {
            Site site = new Site().SignIn();
            site.Get("PortfolioExposureReport.aspx");
            DateTime lastNAV = Convert.ToDateTime(Site.Query("SELECT MAX(NAVDate) FROM NAVHist").Rows[0][0]);
            // In a custom format, '/' becomes the current culture's date separator, so this
            // expected text follows the test machine's culture.
            Assert.Contains("NAVs Updated Upto : " + lastNAV.ToString("dd/MM/yyyy"), site.Text);
            DataTable folios = Folios(1);
            DataTable subCategories = Site.Query("SELECT FundSubCateID, FundSubCateDesc FROM FundSubCate ORDER BY FundSubCateID");
            // Each sub-category's money is rounded to a whole number. Math.Round rounds halves to
            // even by default, so 1234.5 gives 1234 and 1235.5 gives 1236.
            List<decimal> values = subCategories.Rows.Cast<DataRow>().Select(s => Math.Round(folios.Rows.Cast<DataRow>()
                .Where(r => r["FundSubCateID"].Equals(s["FundSubCateID"])).Sum(r => (decimal)r["MV"]))).ToList();
            decimal total = values.Sum();
            // The test data must let the rounded parts add up exactly to the rounded whole.
            Assert.Equal(Math.Round(folios.Rows.Cast<DataRow>().Sum(r => (decimal)r["MV"])), total);
            List<string[]> rows = Site.Rows(site.Html, "grdPortExpo");
            Assert.Equal(subCategories.Rows.Count + 1, rows.Count);
            for (int i = 0; i < subCategories.Rows.Count; i++)
            {
                // Only the last three cells are compared, whatever comes before them in a row.
                string[] row = rows[i].Skip(rows[i].Length - 3).ToArray();
                // The tenth row is expected to show "-" instead of its sub-category's description.
                Assert.Equal(i == 9 ? "-" : (string)subCategories.Rows[i]["FundSubCateDesc"], row[0]);
                Assert.Equal(values[i], decimal.Parse(row[1]));
                // The percentage is taken of the whole-number values and rounded to two places;
                // for example, 250 of 1000 gives 25, shown as "25%".
                Assert.Equal(Math.Round(values[i] * 100 / total, 2), decimal.Parse(row[2].TrimEnd('%')));
            }
            // Empty cells are dropped before the comparison, so spanned or blank cells in the
            // Total row do not matter.
            Assert.Equal(new[] { "Total Market Value", total.ToString(), "100%" }, rows[10].Where(c => c != "").Take(3));
            List<string[]> slices = Site.Rows(site.Html, "UltraChartExpo");
            Assert.Equal(new[] { "Large Cap", "Mid Cap", "ELSS", "Liquid", "Income", "Equity Oriented" }, slices.Select(s => s[1]));

            // A group that has sold all it held has nothing in any sub-category.
            Site.Query("INSERT INTO TranDeta (TranID, FoliID, TranDate, TranType, Amount, Units, TradPric, STT) VALUES (9999, 2001, '2026-12-01', 'RED', 83000, 607.3606, 136.6, 0)");
            try
            {
                rows = Site.Rows(new Site().SignIn("mehta", "Mehta@123").Get("PortfolioExposureReport.aspx"), "grdPortExpo");
                // With nothing held, the page shows a zero total and "0%" instead of failing on
                // the division.
                Assert.Equal(new[] { "Total Market Value", "0", "0%" }, rows[10].Where(c => c != "").Take(3));
            }
            finally
            {
                Site.Query("DELETE FROM TranDeta WHERE TranID = 9999");
            }
        }

        [Fact]
        public void AFundsLatestHoldingsTakeTheirShareOfTheGroupsMoneyInThatFund()
        {
            // Mehta holds one fund only: its companies get the fund's own shares; an older
            // disclosure of the fund counts for nothing.
            Site.Query("INSERT INTO FundHold SELECT 2, 1, AsOnDate - INTERVAL 1 MONTH, 100, 50 FROM FundHold WHERE FundID = 2 LIMIT 1");
            DataSet mehta;
            try
            {
                // The report is taken while the older row exists, and the row is removed before
                // any assertion, so a failure still cleans up.
                mehta = Process(REClient.AssetAllocation, "TempCustomers", 2, "ShowTop", 0).Item(0).DataSource;
            }
            finally
            {
                Site.Query("DELETE FROM FundHold WHERE FundID = 2 AND CompID = 1");
            }
            decimal mehtaValue = Folios(2).Rows.Cast<DataRow>().Sum(r => (decimal)r["MV"]);
            DataTable fund = Site.Query("SELECT c.CompName, h.PercHold FROM FundHold h JOIN CompMast c ON c.CompID = h.CompID WHERE h.FundID = 2 ORDER BY h.PercHold DESC");
            // Companies must come out in the order of the fund's own percentages, largest first.
            Assert.Equal(fund.Rows.Cast<DataRow>().Select(r => r["CompName"]), mehta.Tables[0].Rows.Cast<DataRow>().Select(r => r["CompName"]));
            for (int i = 0; i < fund.Rows.Count; i++)
            {
                // With a single fund, the group's share of each company equals the fund's share.
                Assert.Equal((decimal)fund.Rows[i]["PercHold"], (decimal)mehta.Tables[0].Rows[i]["PERCHOLD"]);
                // For example, a group value of 10000 and a holding of 12.5 give 1250.00.
                Assert.Equal(Math.Round(mehtaValue * (decimal)fund.Rows[i]["PercHold"] / 100, 2), (decimal)mehta.Tables[0].Rows[i]["MarketValue"]);
            }

            // Sharma: the certificate of deposit is 14.5% of the income fund and 41% of the liquid
            // fund; the money market sector adds the liquid fund's 52% of treasury bills.
            DataTable folios = Folios(1);
            // This sums group 1's market value in one fund, found by its FundID.
            Func<int, decimal> inFund = id => folios.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["FundID"]) == id).Sum(r => (decimal)r["MV"]);
            decimal total = folios.Rows.Cast<DataRow>().Sum(r => (decimal)r["MV"]);
            decimal deposit = inFund(4) * 14.5m / 100 + inFund(5) * 41m / 100;
            DataSet sharma = Process(REClient.AssetAllocation, "TempCustomers", 1, "ShowTop", 3).Item(0).DataSource;
            DataRow company = sharma.Tables[0].Select("COMPID = 12").Single();
            Assert.Equal(Math.Round(deposit, 2), (decimal)company["MarketValue"]);
            // PERCHOLD here is the company's money as a share of the group's whole value, rounded
            // to two places.
            Assert.Equal(Math.Round(deposit * 100 / total, 2), (decimal)company["PERCHOLD"]);
            // INDUID 9 gets the deposit money plus 52% of the liquid fund's value.
            Assert.Equal(Math.Round(deposit + inFund(5) * 52m / 100, 2), (decimal)sharma.Tables[1].Select("INDUID = 9").Single()["MarketValue"]);
            // ShowTop 3 leaves three sector rows in the data, with no Total row.
            Assert.Equal(3, sharma.Tables[1].Rows.Count);
        }

        [Fact]
        public void ExposureHasARowPerMemberWithASubCategoryColumnEachAndTheTotal()
        {
            DataTable exposure = Process(REClient.PortfolioExposure, "DataViewGroups", 1).Item(0).DataSource.Tables[0];
            DataTable subCategories = Site.Query("SELECT FundSubCateID, FundSubCateDesc FROM FundSubCate ORDER BY FundSubCateID");
            // There are five leading columns, ten sub-category columns and Total.
            Assert.Equal(16, exposure.Columns.Count);
            Assert.Equal(subCategories.Rows.Cast<DataRow>().Select(r => r["FundSubCateDesc"]).Concat(new[] { "Total" }),
                exposure.Columns.Cast<DataColumn>().Skip(5).Select(c => c.ColumnName));
            DataTable folios = Folios(1);
            Assert.Equal(new[] { "Rajesh Sharma", "Sunita Sharma", "Arjun Sharma" }, exposure.Rows.Cast<DataRow>().Select(r => r["Investor"]));
            foreach (DataRow member in exposure.Rows)
            {
                // Folios are matched to the exposure row by the member's ShorName against the
                // Investor cell.
                IEnumerable<DataRow> own = folios.Rows.Cast<DataRow>().Where(r => (string)r["ShorName"] == (string)member["Investor"]);
                for (int i = 0; i < subCategories.Rows.Count; i++)
                    Assert.Equal(Math.Round(own.Where(r => r["FundSubCateID"].Equals(subCategories.Rows[i]["FundSubCateID"])).Sum(r => (decimal)r["MV"]), 2), (decimal)member[5 + i]);
                // Total must equal the sum of the ten already-rounded cells, not a separately
                // rounded total.
                Assert.Equal(exposure.Columns.Cast<DataColumn>().Skip(5).Take(10).Sum(c => (decimal)member[c]), (decimal)member["Total"]);
            }
        }

        /// <summary>
        /// The group's folios with their member, fund, sub-category and market value at the
        /// fund's latest NAV.
        /// </summary>
        private static DataTable Folios(int group)
        {
            // Each transaction's units are signed through TranType.UnitSign, summed per folio, and
            // multiplied by the fund's newest NAV. For example, buying 100 units and redeeming 40
            // at a NAV of 25 gives 1500.
            return Site.Query("SELECT o.FoliID, m.ShorName, f.FundID, f.FundSubCateID, SUM(t.Units * y.UnitSign) * " +
                "(SELECT n.NAV FROM NAVHist n WHERE n.FundID = f.FundID ORDER BY n.NAVDate DESC LIMIT 1) AS MV FROM TranDeta t " +
                "JOIN TranType y ON y.TranType = t.TranType JOIN FoliMast o ON o.FoliID = t.FoliID JOIN MembMast m ON m.MembID = o.MembID " +
                "JOIN FundMast f ON f.FundID = o.FundID WHERE m.GrouID = @Group GROUP BY o.FoliID", "@Group", group);
        }

        /// <summary>
        /// Runs a report process on the site's database, a group's id in the named DataView and
        /// the other name/value parameters.
        /// </summary>
        private static DataMembers Process(REClient client, string groups, int group, params object[] nameValues)
        {
            DataTable ids = new DataTable();
            // The group id goes in as text in a GrouID column, and the DataView is registered
            // under the name the process expects.
            ids.Columns.Add("GrouID", typeof(string));
            ids.Rows.Add(group.ToString());
            ProcessParameters parameters = new ProcessParameters();
            parameters.Add(new ProcessParameter(groups, ids.DefaultView));
            parameters.Add(new ProcessParameter("AppDBName", "mfclient"));
            // Parameters are taken as name/value pairs, so an odd count fails on the missing
            // value.
            for (int i = 0; i < nameValues.Length; i += 2)
                parameters.Add(new ProcessParameter((string)nameValues[i], nameValues[i + 1]));
            // The path climbs four folders from the test output to the site's App_Data.
            DataLib dataLib = new DataLib(DBSettings.DBSourceKey, AppDomain.CurrentDomain.BaseDirectory + "/../../../../src/App_Data/");
            try
            {
                return new MFREClientBridgeFactory(dataLib).GetMFREClientBridge(client).ProcessData(parameters);
            }
            finally
            {
                // The connection is closed even when the bridge throws.
                dataLib.Close();
            }
        }
    }
}
