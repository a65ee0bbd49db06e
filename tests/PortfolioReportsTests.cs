/*
 * Checks the valuation, gain/loss, transaction and folio ledger reports of group 1 in two ways.
 * The pages are read through their grid rows with Site.Rows, and the report bridges are run
 * directly by Process with the parameters the pages would pass. Totals are recomputed from the
 * detail rows of each grid. Units, amounts and market values are recomputed with SQL over
 * TranDeta, TranType and NAVHist: a unit's sign comes from TranType.UnitSign, and the price is the
 * latest NAV of the folio's fund. The XIRR routine is tested on its own with series built by
 * Flows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Bralerio.AppServices.Bridge.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The valuation, gain/loss and folio ledger reports of the sample group "Sharma Family"
    /// (folios 1001-1007 of three members).
    /// </summary>
    public class PortfolioReportsTests
    {
        [Fact]
        public void ValuationShowsEachMembersFoliosWithSubtotalsAGrandTotalAndXirrWhenAsked()
        {
            Site site = new Site().SignIn();
            Assert.Equal("/PortfolioValuationReport.aspx", site.Location);
            // With headers included, row 0 is the column header. A member's name spans the whole
            // row as a single cell, so one-cell rows are member headings.
            List<string[]> rows = Site.Rows(site.Follow(), "grdPortfolioReport", headers: true);
            Assert.Equal(new[] { "Fund Name", "Folio No.", "Days Invtd.", "Investments", "Withdrawals", "Dividends" }, rows[0].Take(6));
            Assert.Equal(new[] { "Rajesh Sharma", "Sunita Sharma", "Arjun Sharma" }, rows.Where(r => r.Length == 1).Select(r => r[0]));
            // A folio number links to its ledger page by FoliID, not by folio number.
            Assert.Contains("href=\"FolioLedgerReport.aspx?Folio=1003\">LQ-77001</a>", site.Html);
            // Each member's total follows its folios and sums them; the grand total sums all.
            List<string[]> member = new List<string[]>(), all = new List<string[]>();
            // Folio rows go into both the member list and the whole-group list. A "Total" row is
            // checked against its member's folios and then clears them; "Grand Total" is checked
            // against all folios.
            foreach (string[] row in rows.Skip(1).Where(r => r.Length > 1))
            {
                List<string[]> folios = row[0] == "Grand Total" ? all : member;
                if (row[0].EndsWith("Total"))
                {
                    // Investments must add up exactly. Column 9 is rounded row by row, so its
                    // total may differ by up to one per folio: for example, three folios allow a
                    // difference of up to ±3.
                    Assert.Equal(folios.Sum(f => Number(f[3])), Number(row[3]));
                    Assert.InRange(folios.Sum(f => Number(f[9])) - Number(row[9]), -folios.Count, folios.Count);
                    member.Clear();
                }
                else
                {
                    member.Add(row);
                    all.Add(row);
                }
            }
            // The expected layout is three member totals followed by the grand total, and the
            // grand total must be the last row.
            Assert.Equal(new[] { "Total", "Total", "Total", "Grand Total" }, rows.Where(r => r[0].EndsWith("Total")).Select(r => r[0]));
            Assert.Equal("Grand Total", rows.Last()[0]);
            Assert.Equal(1075000m, Number(rows.Last()[3]));

            site.Post("PortfolioValuationReport.aspx", "__EVENTTARGET=chkCalCulateXIRR", "chkCalCulateXIRR=on");
            rows = Site.Rows(site.Html, "grdPortfolioReport", headers: true);
            // The XIRR column is found by its header, since it only appears once the checkbox is
            // on; an index above 0 proves it was added.
            int xirr = Array.IndexOf(rows[0], "XIRR (%)");
            Assert.True(xirr > 0);
            // Every row with more than one cell, totals included, must show an XIRR value.
            Assert.All(rows.Skip(1).Where(r => r.Length > 1), r => Assert.NotEqual("", r[xirr]));
        }

        [Fact]
        public void AMemberWithOneFolioHasNoSubtotalAndAGroupOfOneNoGrandTotal()
        {
            // This group has one member with one folio. The grid then holds only the header, the
            // member heading and the folio row, with no member total and no grand total.
            Site site = new Site().SignIn("mehta", "Mehta@123");
            List<string[]> rows = Site.Rows(site.Follow(), "grdPortfolioReport", headers: true);
            Assert.Equal(3, rows.Count);
            Assert.Equal("Vikram Mehta", rows[1][0]);
            Assert.Equal("5566778/90", rows[2][1]);
        }

        [Fact]
        public void GainLossShowsEachFoliosGainWithMemberAndGroupTotals()
        {
            Site site = new Site().SignIn();
            List<string[]> rows = Site.Rows(site.Get("GainLossReport.aspx"), "grdGainLossReport", headers: true);
            // Single also proves that the folio is listed only once.
            string[] liquid = rows.Single(r => r.Length > 1 && r[1] == "LQ-77001");
            Assert.Equal(new[] { "Sunrise Liquid-G", "LQ-77001" }, liquid.Take(2));
            // The net gain in column 11 is the market value in column 10 plus this folio's
            // realised 101000 minus its invested 300000, compared to the nearest whole unit.
            Assert.Equal(Number(liquid[10]) + 101000 - 300000, Number(liquid[11]), 0);
            Assert.Contains("href=\"FolioLedgerReport.aspx?Folio=1003\">LQ-77001</a>", site.Html);
            Assert.Equal(new[] { "Total :", "Total :", "Total :", "Grand Total :" }, rows.Where(r => r[0].EndsWith("Total :")).Select(r => r[0]));
            // Folio rows have all 12 cells and a folio number; total rows leave column 1 empty.
            List<string[]> folios = rows.Where(r => r.Length == 12 && r[1] != "").ToList();
            Assert.Equal(7, folios.Count);
            // Rounding may shift the grand total by up to one per folio, which gives ±7 for seven
            // folios.
            Assert.InRange(folios.Sum(r => Number(r[11])) - Number(rows.Last()[11]), -7, 7);

            site.Post("GainLossReport.aspx", "__EVENTTARGET=chkCalCulateXIRR", "chkCalCulateXIRR=on");
            Assert.Contains("XIRR (%)", Site.Rows(site.Html, "grdGainLossReport", headers: true)[0]);
        }

        [Fact]
        public void FolioLedgerListsTheGroupsTransactionsOfAPeriodAndAllOfOneFolio()
        {
            Site site = new Site().SignIn();
            site.Get("FolioLedgerReport.aspx");
            // With no dates posted, the from date defaults to one month before today.
            Assert.Contains("value=\"" + DateTime.Today.AddMonths(-1).ToString("dd/MM/yyyy") + "\" id=\"tranFromDate\"", site.Html);
            site.Post("FolioLedgerReport.aspx", "tranFromDate=01/01/2026", "tranToDate=31/05/2026", "btnGoData.x=1", "btnGoData.y=1");
            List<string[]> rows = Site.Rows(site.Html, "grdLedgerReport", headers: true);
            DataTable listed = Site.Query("SELECT t.TranDate, t.FoliID FROM TranDeta t JOIN FoliMast o ON o.FoliID = t.FoliID JOIN MembMast m ON m.MembID = o.MembID " +
                "WHERE m.GrouID = 1 AND t.TranDate BETWEEN '2026-01-01' AND '2026-05-31'");
            // Every dated row except the closing-balance rows is one transaction, and the count
            // must match the database for the period.
            Assert.Equal(listed.Rows.Count, rows.Count(r => Regex.IsMatch(r[0], @"^\d\d/\d\d/2026$") && r[1] != "Closing Balance"));
            // Each folio with transactions in the period gets one "Fund : " heading.
            Assert.Equal(listed.Rows.Cast<DataRow>().Select(r => r["FoliID"]).Distinct().Count(), rows.Count(r => r[0].StartsWith("Fund : ")));
            // The closing units of a period count the transactions before it too.
            decimal units = Convert.ToDecimal(Site.Query("SELECT SUM(t.Units * y.UnitSign) FROM TranDeta t JOIN TranType y ON y.TranType = t.TranType " +
                "WHERE t.FoliID = 1004 AND t.TranDate <= '2026-05-31'").Rows[0][0]);
            // This folio's section is found by its folio-number cell, and the first Closing
            // Balance after it belongs to that folio. The SQL has no lower date bound, so the
            // expected units include transactions from before the period.
            int emerging = rows.FindIndex(r => r.Length > 2 && r[2] == "Folio No.: 9988776/12");
            Assert.Equal(units.ToString("0.000"), rows.Skip(emerging).First(r => r[1] == "Closing Balance")[7]);

            // With a Folio value in the query, the page lists every transaction of that folio and
            // shows no date filter.
            site.Get("FolioLedgerReport.aspx?Folio=1005");
            Assert.DoesNotContain("id=\"tranFromDate\"", site.Html);
            rows = Site.Rows(site.Html, "grdLedgerReport", headers: true);
            decimal reinvested = Convert.ToDecimal(Site.Query("SELECT SUM(Amount) FROM TranDeta WHERE FoliID = 1005 AND TranType = 'DVR'").Rows[0][0]);
            int count = Convert.ToInt32(Site.Query("SELECT COUNT(*) FROM TranDeta WHERE FoliID = 1005").Rows[0][0]);
            Assert.Equal(count, rows.Count(r => Regex.IsMatch(r[0], @"^\d\d/\d\d/\d{4}$") && r[1] != "Closing Balance"));
            // A reinvested dividend is paid out and put back in; the return counts neither.
            decimal value = Convert.ToDecimal(Site.Query("SELECT SUM(t.Units * y.UnitSign) * (SELECT n.NAV FROM NAVHist n WHERE n.FundID = o.FundID ORDER BY n.NAVDate DESC LIMIT 1) " +
                "FROM TranDeta t JOIN TranType y ON y.TranType = t.TranType JOIN FoliMast o ON o.FoliID = t.FoliID WHERE t.FoliID = 1005").Rows[0][0]);
            // Reinvested dividends are added to investments, to dividends and to withdrawals
            // alike, so the return uses only the 120000 invested and 35000 withdrawn. If the
            // market value were 100000, for example, the return would be (100000 + 35000 − 120000)
            // × 100 / 120000 = 12.50%.
            Assert.StartsWith("Investments: " + Math.Round(120000 + reinvested) + " Dividends: " + Math.Round(reinvested) + " Withdrawals: " + Math.Round(35000 + reinvested) +
                " Market Value: " + Math.Round(value) + " Abs. Returns: " + Math.Round((value + 35000 - 120000) * 100 / 120000, 2).ToString("0.00") + "%", rows.Last()[0]);

            site.Post("FolioLedgerReport.aspx?Folio=1005", "__EVENTTARGET=chkCalCulateXIRR", "chkCalCulateXIRR=on");
            Assert.Contains(" XIRR: ", Site.Rows(site.Html, "grdLedgerReport", headers: true).Last()[0]);
            // For folio 2001, the grid holds no more than two rows.
            Assert.Empty(Site.Rows(site.Get("FolioLedgerReport.aspx?Folio=2001"), "grdLedgerReport", headers: true).Skip(2));
        }

        [Fact]
        public void EachReportNumbersItsRowsOnceEachSoTheLastRowsTotalsComeAfterIt()
        {
            Site site = new Site().SignIn();
            foreach (string[] report in new[] { new[] { "PortfolioValuationReport.aspx", "grdPortfolioReport" }, new[] { "GainLossReport.aspx", "grdGainLossReport" },
                new[] { "PortfolioTransactionSummaryReport.aspx", "grdPortfolioReport" }, new[] { "ShortTermGainLoss.aspx", "UgShortTermGainData" },
                new[] { "FolioLedgerReport.aspx?Folio=1005", "grdLedgerReport" } })
            {
                // The Sequence column is hidden, so hidden cells are included. Rows with spanning
                // cells have fewer cells than the header, so the column's position is counted from
                // the end. For example, with 10 header cells and Sequence at index 8, fromEnd is
                // 1, and a 6-cell row is read at index 4.
                List<string[]> rows = Site.Rows(site.Get(report[0]), report[1], hidden: true, headers: true);
                string[] header = rows.First(r => r.Contains("Sequence"));
                int fromEnd = header.Length - 1 - Array.IndexOf(header, "Sequence");
                // int.Parse throws if a row's Sequence cell is not a number.
                List<int> sequence = rows.Skip(rows.IndexOf(header) + 1).Select(r => int.Parse(r[r.Length - 1 - fromEnd])).ToList();
                // The list must equal its own distinct, sorted copy, which means it is strictly
                // increasing, with no repeats and no gaps in order.
                Assert.Equal(sequence.Distinct().OrderBy(n => n), sequence);
            }
        }

        [Fact]
        public void HoldingsAndGainsComeFromTheFoliosTransactions()
        {
            // Both report processes are run once directly, bypassing the pages.
            DataTable gains = Process(REClient.GainLoss), values = Process(REClient.PortfolioValWeb);
            // Each entry gives a folio, its known invested amount and its realised amount in the
            // sample data.
            foreach (decimal[] known in new[] { new[] { 1002, 50000m, 0 }, new[] { 1003, 300000m, 101000 }, new[] { 1005, 120000m, 35000 } })
            {
                // For one folio, this query gives its signed units, its STT, its paid-out (DVP)
                // and reinvested (DVR) dividends, and the latest NAV of its fund.
                DataRow held = Site.Query("SELECT SUM(t.Units * y.UnitSign) AS Units, SUM(t.STT) AS STT, SUM(IF(t.TranType = 'DVP', t.Amount, 0)) AS Paid, " +
                    "SUM(IF(t.TranType = 'DVR', t.Amount, 0)) AS Reinvested, (SELECT n.NAV FROM NAVHist n JOIN FoliMast o ON o.FundID = n.FundID " +
                    "WHERE o.FoliID = @Folio ORDER BY n.NAVDate DESC LIMIT 1) AS NAV FROM TranDeta t JOIN TranType y ON y.TranType = t.TranType WHERE t.FoliID = @Folio",
                    "@Folio", known[0]).Rows[0];
                decimal invested = known[1], realised = known[2], paid = (decimal)held["Paid"], tax = (decimal)held["STT"];
                // MarketValue is compared rounded to two places, while AbsRet below is computed
                // from the unrounded value.
                decimal value = (decimal)held["Units"] * (decimal)held["NAV"], market = Math.Round(value, 2);
                DataRow gain = gains.Select("FoliID = " + known[0])[0];
                Assert.Equal(held["Units"], gain["BalanceUnits"]);
                Assert.Equal(market, gain["MarketValue"]);
                Assert.Equal(invested, gain["AmountInvested"]);
                Assert.Equal(realised, gain["AmountRealized"]);
                Assert.Equal(paid, gain["Dividend"]);
                Assert.Equal(held["Reinvested"], gain["DiviRe"]);
                // The net gain is market value + realised + paid dividends − invested − STT;
                // reinvested dividends are left out.
                Assert.Equal(market + realised + paid - invested - tax, gain["NettGainLoss"]);
                // The absolute return is (realised + paid + value − tax) / invested − 1, as a
                // percentage rounded to four places.
                Assert.Equal(Math.Round(((realised + paid + value - tax) / invested - 1) * 100, 4), values.Select("FoliID = " + known[0])[0]["AbsRet"]);
            }
            // The portfolio weights of all rows must add up to 100 once rounded to two places.
            Assert.Equal(100m, Math.Round(values.Rows.Cast<DataRow>().Sum(r => (decimal)r["PortFolioWeight"]), 2));
        }

        [Fact]
        public void XirrFindsTheRateOfADatedSeries()
        {
            // A 1000 outflow followed by 1100 back a 365-day year later gives exactly 0.1. A
            // series made only of outflows has no rate, so the result is null.
            Assert.Equal(0.373362535, Portfolio.Xirr(Flows("2008-01-01", -10000, "2008-03-01", 2750, "2008-10-30", 4250, "2009-02-15", 3250, "2009-04-01", 2750)).Value, 6);
            Assert.Equal(0.1, Portfolio.Xirr(Flows("2020-01-01", -1000, "2020-12-31", 1100)).Value, 9);
            Assert.Null(Portfolio.Xirr(Flows("2020-01-01", -1000, "2020-12-31", -1100)));
        }

        /// <summary>
        /// The arguments alternate between an invariant-culture date string and an amount.
        /// </summary>
        private static List<KeyValuePair<DateTime, double>> Flows(params object[] dateAmounts)
        {
            List<KeyValuePair<DateTime, double>> flows = new List<KeyValuePair<DateTime, double>>();
            for (int i = 0; i < dateAmounts.Length; i += 2)
                flows.Add(new KeyValuePair<DateTime, double>(DateTime.Parse((string)dateAmounts[i], CultureInfo.InvariantCulture), Convert.ToDouble(dateAmounts[i + 1])));
            return flows;
        }

        /// <summary>The table a report process gives for group 1, with XIRR.</summary>
        private static DataTable Process(REClient client)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // The search climbs from the test's base folder until it finds the site's
            // src/App_Data/DBConfig.xml.
            while (!File.Exists(Path.Combine(folder, "src", "App_Data", "DBConfig.xml")))
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            // DataLib is given the App_Data folder with a trailing separator.
            DataLib dataLib = new DataLib("MFWE", Path.Combine(folder, "src", "App_Data") + Path.DirectorySeparatorChar);
            // The group list is a one-column LookUpID table holding "1", passed in as a view.
            DataTable groups = new DataTable();
            groups.Columns.Add("LookUpID", typeof(string));
            groups.Rows.Add("1");
            ProcessParameters parameters = new ProcessParameters
            {
                new ProcessParameter("TempCustomers", groups.DefaultView), new ProcessParameter("AppDBName", "mfclient"),
                new ProcessParameter("CalculateXIRR", true), new ProcessParameter("ShowPartialFolioNo", 0)
            };
            try
            {
                // The first table of the first result item is returned. The finally block closes
                // DataLib even when processing throws.
                return new MFREClientBridgeFactory(dataLib).GetMFREClientBridge(client).ProcessData(parameters).Item(0).DataSource.Tables[0];
            }
            finally
            {
                dataLib.Close();
            }
        }

        private static decimal Number(string text)
        {
            // An empty cell counts as 0, and parsing uses the invariant culture so "." is always
            // the decimal mark.
            return text == "" ? 0 : decimal.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
