/*
 * Drives the fund performance report and the pages it leads to through a signed-in Site session,
 * posting form fields as a browser would. Each grid, header and redirect is checked against
 * figures worked out directly from the database. History and Navs read dated value series, and
 * Return recomputes a period's return from such a series so it can be matched cell for cell
 * against the grids, with Number bringing both sides to two decimals. Fields builds every post on
 * top of the page's default radio and combo values. Tests that change group settings or insert
 * rows undo this in finally blocks, so later tests see the seeded data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Tests
{
    public class FundPerformanceTests
    {
        private const string Page = "FundPerformanceReport.aspx";

        /// <summary>A fund's NAVs (or a benchmark's values), oldest first.</summary>
        private static List<KeyValuePair<DateTime, double>> History(string sql, int id)
        {
            // The query must select the date first and the value second, ordered by date, because
            // Return treats the last entry as the latest and searches backwards from it.
            return Site.Query(sql, "@ID", id).Rows.Cast<DataRow>()
                .Select(r => new KeyValuePair<DateTime, double>(Convert.ToDateTime(r[0]), Convert.ToDouble(r[1]))).ToList();
        }

        private static List<KeyValuePair<DateTime, double>> Navs(int fundID)
        {
            return History("SELECT NAVDate, NAV FROM NAVHist WHERE FundID = @ID ORDER BY NAVDate", fundID);
        }

        /// <summary>
        /// The rule: the return from the value on or before the start to the latest, in percent;
        /// annualised only beyond a year; "" when the history does not reach the start.
        /// </summary>
        private static string Return(List<KeyValuePair<DateTime, double>> history, Func<DateTime, DateTime> start, bool annualised, double years)
        {
            // An empty series makes Last throw. The start is measured back from the latest entry,
            // not from today.
            KeyValuePair<DateTime, double> end = history.Last();
            DateTime from = start(end.Key);
            // A first value later than the start means the history does not reach that far back;
            // the grids leave such cells blank, so the rule gives "".
            if (history[0].Key > from)
                return "";
            // Divides by the last value on or before the start, so a start falling between two
            // dates uses the earlier value. Example: latest 13.31 and value at the start 10 give
            // growth 1.331.
            double growth = end.Value / history.Last(v => v.Key <= from).Value;
            // Only periods over a year are annualised, so the week, six-month and exactly-one-year
            // figures agree in both modes. Continuing over 3 years: 1.331^(1/3) - 1 = 0.10
            // annualised, or 0.331 absolute.
            double rate = annualised && years > 1 ? Math.Pow(growth, 1 / years) - 1 : growth - 1;
            // Percent to two places, written with a point: 10.00 or 33.10. Math.Round without a
            // mode rounds midpoints to even.
            return Math.Round(rate * 100, 2).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>A number as the grids of returns format it, other text as it is.</summary>
        private static string Number(string text)
        {
            double value;
            // Rewrites any invariant number to two places, so "7.8" becomes "7.80". "NaN" and
            // labels come back unchanged, so a whole grid row can be mapped through it.
            return text != "NaN" && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value.ToString("0.00", CultureInfo.InvariantCulture) : text;
        }

        private static string Text(object value)
        {
            // Invariant culture so database numbers print with a point, as the page text shows
            // them.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The page's form fields as a browser posts them, with these fields in their place.</summary>
        private static string[] Fields(params string[] fields)
        {
            // Defaults come first (CAGR, one-week period, report 0) and the given fields after
            // them, so a test passes only what its post changes; a repeated name such as
            // ReturnType is then sent twice.
            return new[] { "ReturnType=rdoCAGR", "cmbDefualtPeriod=W~1", "cmbReports=0" }.Concat(fields).ToArray();
        }

        [Fact]
        public void ListsTheGroupsFundsInTheGridsColumnOrderRankedByTheChosenPeriodWithTheirChart()
        {
            Site site = new Site().SignIn();
            site.Get(Page);
            // Only the performance grid's header up to its closing thead, so the columns read next
            // cannot come from another table.
            string head = Regex.Match(site.Html, "id=\"grdFundPerformance\".*?</thead>", RegexOptions.Singleline).Value;
            // The rest of this test addresses cells by these positions: 17 is FundID and 6 to 13
            // are the returns.
            Assert.Equal(new[] { "AMC", "FundName", "NAV", "NAVDate", "AsOnDate", "Fund Sub Category", "1 Week", "1 Mth", "3 Mth", "6 Mth", "1 Yr", "3 Yrs", "5 Yrs",
                "Inception", "FundType", "Investment Option", "Class", "FundID", "FundFullName", "Category" },
                Regex.Matches(head, "<th(?: [^>]*)?>(.*?)</th>").Cast<Match>().Select(m => m.Groups[1].Value));

            // Expected rows: one per fund held in any folio of group 1's members, with that fund's
            // latest NAV. The SELECT's columns are read back by index below.
            DataTable funds = Site.Query("SELECT a.AMCShorName, f.FundShorName, n.NAV, s.FundSubCateDesc, f.FundType, f.FundOption, f.FundClass, f.FundID, f.FundName, c.FundCateDesc " +
                "FROM FundMast f JOIN AMCMast a ON a.AMCID = f.AMCID JOIN FundSubCate s ON s.FundSubCateID = f.FundSubCateID JOIN FundCate c ON c.FundCateID = s.FundCateID " +
                "JOIN NAVHist n ON n.FundID = f.FundID AND n.NAVDate = (SELECT MAX(NAVDate) FROM NAVHist WHERE FundID = f.FundID) " +
                "WHERE f.FundID IN (SELECT o.FundID FROM FoliMast o JOIN MembMast m ON m.MembID = o.MembID WHERE m.GrouID = 1) ORDER BY f.FundID");
            List<string[]> rows = Site.Rows(site.Html, "grdFundPerformance", true);
            Assert.Equal(funds.Rows.Count, rows.Count);
            foreach (DataRow fund in funds.Rows)
            {
                // Matched by FundID rather than position because the grid orders by return; Single
                // also fails if a fund appears twice.
                string[] row = rows.Single(r => r[17] == fund["FundID"].ToString());
                // NAV is expected at four decimals; the NAVDate and AsOnDate cells are not
                // compared.
                Assert.Equal(new[] { fund[0], fund[1], Convert.ToDecimal(fund[2]).ToString("0.0000", CultureInfo.InvariantCulture), fund[3], fund[4], fund[5], fund[6], fund[8], fund[9] }.Select(Text),
                    new[] { row[0], row[1], row[2], row[5], row[14], row[15], row[16], row[18], row[19] });
            }
            // True when a column's values never increase down the list. A blank counts as the
            // lowest value, so funds without that period must come last: 5.2, 3.1, blank passes;
            // blank, 3.1 fails.
            Func<List<string[]>, int, bool> ranked = (list, cell) => list.Select(r => r[cell] == "" ? double.MinValue : double.Parse(r[cell], CultureInfo.InvariantCulture))
                .Zip(list.Skip(1).Select(r => r[cell] == "" ? double.MinValue : double.Parse(r[cell], CultureInfo.InvariantCulture)), (a, b) => a >= b).All(x => x);
            Assert.True(ranked(rows, 6));

            // Absolute, then 3 years: absolute 3-year figures, best first; CAGR again keeps 3 years.
            site.Post(Page, Fields("__EVENTTARGET=rdoAbs", "ReturnType=rdoAbs"));
            // The mode is repeated here because Fields starts every post from CAGR.
            site.Post(Page, Fields("__EVENTTARGET=cmbDefualtPeriod", "ReturnType=rdoAbs", "cmbDefualtPeriod=Y~3"));
            List<string[]> absolute = Site.Rows(site.Html, "grdFundPerformance", true);
            Assert.True(ranked(absolute, 11));
            site.Post(Page, Fields("__EVENTTARGET=rdoCAGR", "cmbDefualtPeriod=Y~3"));
            List<string[]> annualised = Site.Rows(site.Html, "grdFundPerformance", true);
            Assert.True(ranked(annualised, 11));
            // Taking the cube root keeps the order of growth figures, so annualising must change
            // the values but not the ranking.
            Assert.Equal(absolute.Select(r => r[17]), annualised.Select(r => r[17]));
            // Fund 1's CAGR three-year figure must not depend on whether the page opened on the
            // one-week default or was ranked by three years.
            Assert.Equal(rows.Single(r => r[17] == "1")[11], annualised.Single(r => r[17] == "1")[11]);
            // Three years is over a year, so the top fund's annualised figure must differ from its
            // absolute one.
            Assert.NotEqual(absolute[0][11], annualised[0][11]);

            // The page's script puts the selected row's cells after a leading field into ChartFund.
            string[] first = annualised[0];
            // Follows the page's script: a leading 0, then every cell joined by @, with blank
            // return cells (6 to 13) sent as NaN. It is escaped because cells hold spaces and
            // other characters that are not allowed in a URL.
            site.Get("ChartFund.aspx?x=" + Uri.EscapeDataString("0@" + string.Join("@", first.Select((c, i) => i >= 6 && i <= 13 && c == "" ? "NaN" : c))));
            Assert.Equal(HttpStatusCode.OK, site.Status);
            // The chart page repeats the row's full name, subcategory, class and category in
            // read-only inputs.
            foreach (string field in new[] { "value=\"" + first[18] + "\" readonly=\"ReadOnly\" name=\"txtFundFullName\"", "value=\"" + first[5] + "\" readonly=\"ReadOnly\" name=\"txtSubCat\"",
                "value=\"" + first[16] + "\" readonly=\"ReadOnly\" name=\"txtClass\"", "value=\"" + first[19] + "\" readonly=\"ReadOnly\" name=\"txtCategory\"" })
                Assert.Contains(field, site.Html);
            // The chart grid has one row, and its cells after the first are the eight returns.
            // Both sides go through Number so only two-place values are compared.
            Assert.Equal(first.Skip(6).Take(8).Select(c => c == "" ? "NaN" : Number(c)), Site.Rows(site.Html, "UltraChartFund", true).Single().Skip(1).Select(Number));
        }

        [Fact]
        public void ReturnsAreAbsoluteOrAnnualisedBeyondAYearAndNoneBeyondTheFundsHistory()
        {
            Site site = new Site().SignIn();
            site.Get(Page);
            List<string[]> annualised = Site.Rows(site.Html, "grdFundPerformance", true);
            site.Post(Page, Fields("__EVENTTARGET=rdoAbs", "ReturnType=rdoAbs"));
            List<string[]> absolute = Site.Rows(site.Html, "grdFundPerformance", true);
            // At least one fund lacks five years of NAVs, so the blank branch of Return is
            // exercised.
            Assert.Contains(absolute, r => r[12] == "");
            foreach (bool annualise in new[] { false, true })
                foreach (string[] row in annualise ? annualised : absolute)
                {
                    List<KeyValuePair<DateTime, double>> navs = Navs(int.Parse(row[17]));
                    DateTime inception = Convert.ToDateTime(Site.Query("SELECT InceptionDate FROM FundMast WHERE FundID = @ID", "@ID", row[17]).Rows[0][0]);
                    // Years since inception run to the latest NAV in 365-day years; this decides
                    // whether the inception figure is annualised.
                    double sinceInception = (navs.Last().Key - inception).TotalDays / 365;
                    // A week is under a year, so the expected value is the same in both modes. The
                    // 1 Mth and 3 Mth columns (7 and 8) are not checked.
                    Assert.Equal(Return(navs, d => d.AddDays(-7), annualise, 7 / 365.0), row[6]);
                    Assert.Equal(Return(navs, d => d.AddMonths(-6), annualise, 0.5), row[9]);
                    // Exactly one year is not beyond a year, so this cell is absolute in both
                    // modes.
                    Assert.Equal(Return(navs, d => d.AddYears(-1), annualise, 1), row[10]);
                    Assert.Equal(Return(navs, d => d.AddYears(-3), annualise, 3), row[11]);
                    Assert.Equal(Return(navs, d => d.AddYears(-5), annualise, 5), row[12]);
                    // The start here is the fixed inception date rather than an offset; a first
                    // NAV later than inception gives a blank.
                    Assert.Equal(Return(navs, d => inception, annualise, sinceInception), row[13]);
                }
        }

        [Fact]
        public void ToolbarStoresTheDefaultPageAndLeadsToTheGroupsPages()
        {
            Site site = new Site().SignIn();
            site.Get(Page);
            Assert.Contains("Sharma Family", site.Text);
            DateTime lastNAV = Convert.ToDateTime(Site.Query("SELECT MAX(NAVDate) FROM NAVHist").Rows[0][0]);
            Assert.Contains("NAVs Updated Upto : " + lastNAV.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), site.Text);
            // In this state Home shows, while the change-password and PDF buttons do not.
            Assert.Contains("id=\"btnHome\"", site.Html);
            Assert.DoesNotContain("id=\"btnChanPass\"", site.Html);
            Assert.DoesNotContain("id=\"btnPDF\"", site.Html);
            // Each entry is the expected redirect followed by the fields to post. GO with the
            // default report 0 and Home both lead to the valuation page while this page is not the
            // group's default.
            string[][] targets =
            {
                new[] { "/GainLossReport.aspx", "cmbReports=2", "btnGO.x=1", "btnGO.y=1" },
                new[] { "/PortfolioValuationReport.aspx", "btnGO.x=1", "btnGO.y=1" },
                new[] { "/PortfolioValuationReport.aspx", "btnHome.x=1", "btnHome.y=1" },
                new[] { "/GroupMembers.aspx", "btntech=Tech" }
            };
            foreach (string[] target in targets)
            {
                // Reloaded before each post so every button is pressed from this page, not from
                // the previous redirect's target.
                site.Get(Page);
                site.Post(Page, Fields(target.Skip(1).ToArray()));
                Assert.Equal(target[0], site.Location);
            }

            // Stores a group setting in the database; finally sets DefaView back to 0 even when an
            // assertion fails.
            try
            {
                site.Get(Page);
                site.Post(Page, Fields("__EVENTTARGET=chkDefaultPage", "chkDefaultPage=on"));
                // Ticking the box stores 1 as group 1's default view.
                Assert.Equal(1, Convert.ToInt32(Site.Query("SELECT DefaView FROM GrouMast WHERE GrouID = 1").Rows[0][0]));
                // Once this page is the default, the checkbox and Home disappear and the
                // change-login and change-password buttons replace them.
                Assert.DoesNotContain("id=\"chkDefaultPage\"", site.Html);
                Assert.DoesNotContain("id=\"btnHome\"", site.Html);
                site.Post(Page, Fields("btnChanLogi.x=1", "btnChanLogi.y=1"));
                Assert.Equal("/ChangeLogin.aspx", site.Location);
                site.Get(Page);
                site.Post(Page, Fields("btnChanPass.x=1", "btnChanPass.y=1"));
                Assert.Equal("/ChangePassword.aspx", site.Location);
                // A new session's sign-in now lands on this page.
                Assert.Equal("/" + Page, new Site().SignIn().Location);

                // Home from a page that is no longer the default goes to the one stored this session.
                Site.Query("UPDATE GrouMast SET DefaView = 0 WHERE GrouID = 1");
                site.Get(Page);
                site.Post(Page, Fields("btnHome.x=1", "btnHome.y=1"));
                Assert.Equal("/" + Page, site.Location);
            }
            finally
            {
                Site.Query("UPDATE GrouMast SET DefaView = 0 WHERE GrouID = 1");
            }

            site.Get(Page);
            site.Post(Page, Fields("btnLogOff.x=1", "btnLogOff.y=1"));
            Assert.Equal("/Login.aspx", site.Location);
            // After log off the page answers with a 302 redirect instead of content.
            site.Get(Page);
            Assert.Equal(HttpStatusCode.Found, site.Status);
            // A different user's sign-in does not get the Tech button.
            Assert.DoesNotContain("id=\"btntech\"", new Site().SignIn("mehta", "Mehta@123").Get(Page));
        }

        [Fact]
        public void FundLinkOpensItsSnapshotWhoseFramesShowItsReturnsAgainstABenchmark()
        {
            Site site = new Site().SignIn();
            site.Get(Page);
            // The fund's short name must link to its snapshot by FundID; the captured relative URL
            // is then followed.
            Match link = Regex.Match(site.Html, "<a href=\"(FundSnapShot.aspx\\?FundID=2)\">Harbour Emerging Equity-G</a>");
            Assert.True(link.Success);
            site.Get(link.Groups[1].Value);
            // Expected figures: latest NAV and date, its change from the NAV before it, the high
            // and low of NAVs strictly after 52 weeks before the latest, and the bonus record
            // date.
            DataRow fund = Site.Query("SELECT n.NAV, n.NAVDate, n.NAV - (SELECT p.NAV FROM NAVHist p WHERE p.FundID = 2 AND p.NAVDate < n.NAVDate ORDER BY p.NAVDate DESC LIMIT 1) AS Diff, " +
                "(SELECT MAX(NAV) FROM NAVHist WHERE FundID = 2 AND NAVDate > n.NAVDate - INTERVAL 52 WEEK) AS High, " +
                "(SELECT MIN(NAV) FROM NAVHist WHERE FundID = 2 AND NAVDate > n.NAVDate - INTERVAL 52 WEEK) AS Low, (SELECT RecoDate FROM BonuMast WHERE FundID = 2) AS Bonus " +
                "FROM NAVHist n WHERE n.FundID = 2 ORDER BY n.NAVDate DESC LIMIT 1").Rows[0];
            double diff = Convert.ToDouble(fund["Diff"]);
            Assert.Contains("Harbour Emerging Equity Fund - Growth NAV ( " + Convert.ToDateTime(fund["NAVDate"]).ToString("dd/MM/yy", CultureInfo.InvariantCulture) + " ): Rs." + Text(Convert.ToDouble(fund["NAV"])), site.Text);
            // The percent is relative to the previous NAV (NAV minus change): NAV 11 with change 1
            // gives 1 * 100 / 10 = 10%.
            Assert.Contains("Change: " + Text(diff) + " (" + Text(Math.Round(diff * 100 / (Convert.ToDouble(fund["NAV"]) - diff), 2)) + "%)", site.Text);
            // The arrow image follows the change's sign, with its own image for no change.
            Assert.Contains(diff > 0 ? "images\\up.jpg" : diff < 0 ? "images\\down.jpg" : "images\\both.jpg", site.Html);
            Assert.Contains("52 Week High NAV Rs. " + Text(Convert.ToDouble(fund["High"])) + " (", site.Text);
            Assert.Contains("52 Week Low NAV Rs. " + Text(Convert.ToDouble(fund["Low"])) + " (", site.Text);
            Assert.Contains("Last Bonus 1 : 10 (" + Convert.ToDateTime(fund["Bonus"]).ToString("dd/MM/yy", CultureInfo.InvariantCulture) + ")", site.Text);
            Assert.Equal(new[] { "Codeline", "9.36", "07.80", "Information Technology" }, Site.Rows(site.Html, "grdCompanyAllocation", true)[0].Skip(4));
            Assert.Equal(new[] { "Information Technology", "7.80" }, Site.Rows(site.Html, "grdSectorAllocation", true)[0].Skip(2).Take(2));
            // The percent is the sum of the fund's holdings on its latest holdings date.
            Assert.Contains("Top 5 Holdings: Rs. 31.2 crores (" + Text(Convert.ToDouble(Site.Query("SELECT SUM(PercHold) FROM FundHold WHERE FundID = 2 AND AsOnDate = (SELECT MAX(AsOnDate) FROM FundHold WHERE FundID = 2)").Rows[0][0])) + "%)", site.Text);
            foreach (string value in new[] { "Open Ended", "Growth", "Equity", "Suresh Iyer", "Harbour Centre, 5 Park Street", "service@harbourmf.example", "Anna Salai, Chennai 600002" })
                Assert.Contains("value=\"" + value + "\"", site.Html);
            // Both frames are then loaded by their own URLs, which carry no fund; the values
            // compared are fund 2's, the snapshot just opened.
            Assert.Contains("src=\"FundPerformance1.aspx\"", site.Html);
            Assert.Contains("src=\"BenchmarkSnap.aspx\"", site.Html);

            List<KeyValuePair<DateTime, double>> navs = Navs(2);
            site.Get("FundPerformance1.aspx");
            List<string[]> returns = Site.Rows(site.Html, "grdFundPerformance", true);
            // Row 5 of the returns frame is three years: label, absolute, annualised.
            Assert.Equal(new[] { "3 Years", Return(navs, d => d.AddYears(-3), false, 3), Return(navs, d => d.AddYears(-3), true, 3) }, returns[5].Select(Number));
            // Fund 2's NAVs do not reach five years back, so both figures are NaN, compared as raw
            // text.
            Assert.Equal(new[] { "5 Years", "NaN", "NaN" }, returns[6]);

            site.Get("BenchmarkSnap.aspx");
            Assert.Contains("<option selected=\"selected\" value=\"2\">Midcap 150</option>", site.Html);
            site.Post("BenchmarkSnap.aspx", "__EVENTTARGET=rdoAbs", "ReturnType=rdoAbs", "cmbBenchmark=2");
            List<KeyValuePair<DateTime, double>> index = History("SELECT ValuDate, BencValu FROM BencValu WHERE BencID = @ID ORDER BY ValuDate", 2);
            // Row 5 puts the fund's and the benchmark's absolute three-year returns side by side,
            // both worked out by the same rule.
            Assert.Equal(new[] { "3 yrs", Return(navs, d => d.AddYears(-3), false, 3), Return(index, d => d.AddYears(-3), false, 3) },
                Site.Rows(site.Html, "grdBenchmarkReturns", true)[5].Select(Number));

            // Fund 3 has dividends. The grid's first row must be the latest one, with rate and
            // amount padded to three integer and six decimal digits.
            site.Get("FundSnapShot.aspx?FundID=3");
            DataRow dividend = Site.Query("SELECT RecoDate, DiviRate, DiviAmou FROM DiviMast WHERE FundID = 3 ORDER BY RecoDate DESC LIMIT 1").Rows[0];
            Assert.Equal(new[] { Convert.ToDateTime(dividend[0]).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                Convert.ToDecimal(dividend[1]).ToString("000.000000", CultureInfo.InvariantCulture), Convert.ToDecimal(dividend[2]).ToString("000.000000", CultureInfo.InvariantCulture) },
                Site.Rows(site.Html, "grdDividendHistory", true)[0]);
        }

        [Fact]
        public void SnapshotAndItsFramesShowAFundWithoutRowPreviousNAVOrBenchmarkValues()
        {
            // No snapshot seen yet: the benchmark frame takes a change of benchmark.
            Site site = new Site().SignIn();
            site.Get("BenchmarkSnap.aspx");
            site.Post("BenchmarkSnap.aspx", "__EVENTTARGET=cmbBenchmark", "ReturnType=rdoCAGR", "cmbBenchmark=2");
            Assert.Equal(HttpStatusCode.OK, site.Status);
            // 999 matches no fund, yet the snapshot and both frames must still answer OK.
            foreach (string page in new[] { "FundSnapShot.aspx?FundID=999", "FundPerformance1.aspx", "BenchmarkSnap.aspx" })
            {
                site.Get(page);
                Assert.Equal(HttpStatusCode.OK, site.Status);
            }

            // Fund 99 takes fund 1's AMC and subcategory so joins on them find rows. It gets a
            // single NAV, and benchmark 9 gets no values.
            Site.Query("INSERT INTO FundMast (FundID, AMCID, FundShorName, FundName, FundSubCateID) SELECT 99, AMCID, 'One NAV', 'One NAV Fund', FundSubCateID FROM FundMast WHERE FundID = 1");
            Site.Query("INSERT INTO NAVHist (FundID, NAVDate, NAV) VALUES (99, '2026-12-11', 10)");
            Site.Query("INSERT INTO BencMast (BencID, BencShorName, BencName) VALUES (9, 'New Index', 'New Index')");
            try
            {
                // One NAV: unchanged. No benchmark: a blank one and no returns.
                site.Get("FundSnapShot.aspx?FundID=99");
                // With no previous NAV, both the change and its percent show 0.
                Assert.Contains("Rs.10 Change: 0 (0%)", site.Text);
                site.Get("BenchmarkSnap.aspx");
                // The fund has no benchmark, so the blank option is selected and no returns are
                // listed.
                Assert.Contains("<option selected=\"selected\" value=\"\"></option>", site.Html);
                Assert.Empty(Site.Rows(site.Html, "grdBenchmarkReturns"));
                site.Post("BenchmarkSnap.aspx", "__EVENTTARGET=cmbBenchmark", "ReturnType=rdoCAGR", "cmbBenchmark=1");
                Assert.Equal(7, Site.Rows(site.Html, "grdBenchmarkReturns").Count);
                // A benchmark with no values clears the returns shown before.
                site.Post("BenchmarkSnap.aspx", "__EVENTTARGET=cmbBenchmark", "ReturnType=rdoCAGR", "cmbBenchmark=9");
                Assert.Empty(Site.Rows(site.Html, "grdBenchmarkReturns"));
            }
            finally
            {
                // NAV rows are deleted before the fund row they refer to.
                Site.Query("DELETE FROM NAVHist WHERE FundID = 99");
                Site.Query("DELETE FROM FundMast WHERE FundID = 99");
                Site.Query("DELETE FROM BencMast WHERE BencID = 9");
            }
        }
    }
}
