/*
 * Tests the transaction summary and the long/short-term gain/loss report in two layers. The pages
 * are compared cell by cell with SQL over the sample data of group 1. Hand-built Folio objects are
 * fed to TransactionSummaryProcess.AddRow and ShortTermGainLossProcess.AddRows. NewFolio and Add
 * build those folios, with each transaction dated by a day offset from a fixed base day and priced
 * at amount over units, so every expected figure can be worked out by hand. AssertSums checks a
 * total row against the detail rows it covers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Bralerio.AppServices.Bridge.VMGold.MF;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The portfolio transaction summary and the long/short-term gain/loss report.
    /// </summary>
    public class TransactionSummaryGainsTests
    {
        [Fact]
        public void TransactionSummaryShowsEachFolioWithMemberAndGroupTotals()
        {
            Site site = new Site().SignIn();
            // Without headers, only td cells are kept, so every row is data or a total.
            List<string[]> rows = Site.Rows(site.Get("PortfolioTransactionSummaryReport.aspx"), "grdPortfolioReport");
            Assert.Equal(HttpStatusCode.OK, site.Status);

            // The query works per folio: IA sums PUR and ADD, RED sums redemptions, and MarVal is
            // signed units times the fund's latest NAV. The inner join leaves out folios that have
            // no transactions.
            DataTable folios = Site.Query("SELECT o.FoliID, o.FoliNumb, SUM(IF(t.TranType IN ('PUR','ADD'), t.Amount, 0)) AS IA, SUM(IF(t.TranType = 'RED', t.Amount, 0)) AS RED, " +
                "SUM(t.Units * y.UnitSign) * (SELECT n.NAV FROM NAVHist n WHERE n.FundID = o.FundID ORDER BY n.NAVDate DESC LIMIT 1) AS MarVal " +
                "FROM FoliMast o JOIN MembMast m ON m.MembID = o.MembID JOIN TranDeta t ON t.FoliID = o.FoliID JOIN TranType y ON y.TranType = t.TranType WHERE m.GrouID = 1 GROUP BY o.FoliID");
            foreach (DataRow folio in folios.Rows)
            {
                // Column 3 holds IA, column 6 redemptions and column 16 market value, each rounded
                // to a whole number.
                string[] row = rows.Single(r => r.Length > 1 && r[1] == (string)folio["FoliNumb"]);
                Assert.Equal(Convert.ToDecimal(folio["IA"]).ToString("0"), row[3]);
                Assert.Equal(Convert.ToDecimal(folio["RED"]).ToString("0"), row[6]);
                Assert.Equal(Convert.ToDecimal(folio["MarVal"]).ToString("0"), row[16]);
                Assert.Contains("<a href=\"FolioLedgerReport.aspx?Folio=" + folio["FoliID"] + "\">" + folio["FoliNumb"] + "</a>", site.Html);
            }
            Assert.Equal(3, rows.Count(r => r[0] == "Total"));
            string[] group = rows.Last();
            Assert.Equal("Grand Total", group[0]);
            Assert.Equal(folios.Rows.Cast<DataRow>().Sum(f => Convert.ToDecimal(f["IA"])).ToString("0"), group[3]);
            Assert.Equal(folios.Rows.Cast<DataRow>().Sum(f => Convert.ToDecimal(f["RED"])).ToString("0"), group[6]);
        }

        [Fact]
        public void GainLossMatchesEachYearsSalesToPurchasesAndTotalsEachMember()
        {
            Site site = new Site().SignIn();
            site.Get("ShortTermGainLoss.aspx");
            Assert.Equal(HttpStatusCode.OK, site.Status);
            // The sample redemption of folio 1001 sells all units of its purchase and some of its
            // additional purchase.
            DataTable folio = Site.Query("SELECT TranDate, TranType, Units FROM TranDeta WHERE FoliID = 1001 AND TranType IN ('PUR', 'ADD', 'RED') ORDER BY TranDate");
            // Rows are ordered by date, so row 2 is the redemption that follows the purchase and
            // the additional purchase.
            DateTime sold = (DateTime)folio.Rows[2]["TranDate"];
            // The financial-year label comes from shifting the sale date back three months. A sale
            // in February of year Y gives "Y-1-Y", and a sale in May of year Y gives "Y-Y+1".
            string redemptionYear = sold.AddMonths(-3).Year + "-" + (sold.AddMonths(-3).Year + 1);
            bool emptyYearSeen = false;
            // Every year offered in the filter is posted in turn.
            foreach (Match option in Regex.Matches(Regex.Match(site.Html, "<select name=\"filterYear1\".*?</select>", RegexOptions.Singleline).Value, "<option[^>]*value=\"([^\"]*)\">([^<]*)<"))
            {
                site.Post("ShortTermGainLoss.aspx", "filterYear1=" + option.Groups[1].Value, "btnGoData.x=1", "btnGoData.y=1");
                Assert.Equal(HttpStatusCode.OK, site.Status);
                List<string[]> rows = Site.Rows(site.Html, "UgShortTermGainData");
                List<string[]> details = rows.Where(r => r.Length > 1 && r[0] != "Total" && r[0] != "Grand Total").ToList();
                // A year with no detail rows must say so, and at least one such year must occur.
                if (details.Count == 0)
                {
                    Assert.Contains("No Record(s) Found.", site.Text);
                    emptyYearSeen = true;
                }
                // Each member total sums that member's rows only; the grand total sums them all.
                List<string[]> member = new List<string[]>();
                // A one-cell row starts a new member. "Total" is checked against that member's
                // rows, and "Grand Total" against all detail rows.
                foreach (string[] row in rows)
                {
                    if (row.Length == 1)
                        member.Clear();
                    else if (row[0] == "Total")
                        AssertSums(member, row);
                    else if (row[0] == "Grand Total")
                        AssertSums(details, row);
                    else
                        member.Add(row);
                }
                // The lots of the sale are checked only in the year of the redemption.
                if (option.Groups[2].Value != redemptionYear)
                    continue;
                string[][] sale = details.Where(r => r[1] == "1234567/89").ToArray();
                Assert.Equal(2, sale.Length);
                for (int lot = 0; lot < 2; lot++)
                {
                    // The first lot is every unit of the purchase. The second is the rest of the
                    // redemption, taken from the additional purchase.
                    decimal units = lot == 0 ? Convert.ToDecimal(folio.Rows[0]["Units"]) : Convert.ToDecimal(folio.Rows[2]["Units"]) - Convert.ToDecimal(folio.Rows[0]["Units"]);
                    Assert.Equal(sold.ToString("dd/MM/yy"), sale[lot][2]);
                    Assert.Equal(units.ToString("0.000"), sale[lot][5]);
                    Assert.Equal(((DateTime)folio.Rows[lot]["TranDate"]).ToString("dd/MM/yy"), sale[lot][7]);
                    Assert.Equal(units.ToString("0.000"), sale[lot][9]);
                    // The redemption amount minus the purchase amount equals the short-term gain
                    // in column 12, within ±1 for rounding. The long-term column 13 stays empty.
                    Assert.InRange(Convert.ToInt32(sale[lot][3]) - Convert.ToInt32(sale[lot][8]) - Convert.ToInt32(sale[lot][12]), -1, 1);
                    Assert.Equal("", sale[lot][13]);
                }
            }
            Assert.True(emptyYearSeen);
        }

        [Fact]
        public void TransactionSummarySumsEachKindOfTransaction()
        {
            Folio folio = NewFolio(12.5m);
            string[] types = { "PUR", "ADD", "SIP", "ADI", "RED", "SWP", "ADO", "SWI", "SWO", "DVR", "DVP" };
            // Each sign goes with the type at the same index. DVP has sign 0 and is given 0 units.
            int[] signs = { 1, 1, 1, 1, -1, -1, -1, 1, -1, 1, 0 };
            // Amounts 1, 2, 4, ... so each sum shows which kinds it took.
            for (int i = 0; i < types.Length; i++)
                Add(folio, i, types[i], 1 << i, signs[i] == 0 ? 0 : i + 1, signs[i]);
            DataTable table = TransactionSummaryProcess.NewTable();
            // With 3 passed, the expected FoliNumb keeps only the last three characters of the
            // folio number, while "Folio Numb" keeps all of it.
            TransactionSummaryProcess.AddRow(table, folio, 3);
            DataRow row = table.Rows[0];

            // IA combines PUR and ADD, the amounts 1 and 2.
            Assert.Equal(1m + 2, row["IAAmount"]);
            Assert.Equal(4m, row["SIPAmount"]);
            Assert.Equal(8m, row["InAdjAmount"]);
            Assert.Equal(16m, row["RedempAmount"]);
            Assert.Equal(32m, row["SWPAmount"]);
            Assert.Equal(64m, row["OutAdjAmount"]);
            Assert.Equal(128m, row["SInAmount"]);
            Assert.Equal(256m, row["SOutAmount"]);
            Assert.Equal(512m, row["DiviReinAmount"]);
            Assert.Equal(1024m, row["DiviPayAmount"]);
            // Net investment adds PUR, ADD, SIP, ADI and SWI and subtracts RED, SWP, ADO and SWO.
            // Neither kind of dividend counts.
            Assert.Equal(1m + 2 + 4 + 8 + 128 - 16 - 32 - 64 - 256, row["NetCurrInv"]);
            // Units are i+1 times the sign of each type. DVR adds its 10 units, and DVP adds none.
            decimal units = 1 + 2 + 3 + 4 - 5 - 6 - 7 + 8 - 9 + 10;
            Assert.Equal(units, row["Units"]);
            // The market value is units times the folio's NAV of 12.5.
            Assert.Equal(units * 12.5m, row["MarVal"]);
            // TranDate is expected to be the date of the day-0 transaction.
            Assert.Equal(new DateTime(2020, 1, 1), row["TranDate"]);
            Assert.Equal("XXXXXX789", row["FoliNumb"]);
            Assert.Equal("F12345789", row["Folio Numb"]);
        }

        [Fact]
        public void GainLossSellsTheOldestUnitsFirstAcrossPurchases()
        {
            Folio folio = NewFolio(0);
            // The purchase buys 10 units at 10 and the additional purchase 10 units at 20. The
            // day-20 switch out comes before the period, which starts on day 30. The day-40
            // redemption sells 12 units at 30 with 3.6 STT.
            Add(folio, 0, "PUR", 100, 10, 1);
            Add(folio, 10, "ADD", 200, 10, 1);
            Add(folio, 20, "SWO", 120, 4, -1);
            Add(folio, 30, "DVP", 7, 0, 0);
            Add(folio, 40, "RED", 360, 12, -1, 3.6m);
            DataTable table = ShortTermGainLossProcess.NewTable();
            ShortTermGainLossProcess.AddRows(table, folio, new DateTime(2020, 1, 31), new DateTime(2020, 3, 31), 0);

            // The switch out before the year takes 4 units of the purchase, so the redemption
            // sells its other 6 and 6 of the additional purchase.
            Assert.Equal(2, table.Rows.Count);
            // Each lot sells 6 units for 180 and bears 1.8 STT (3.6 × 6 / 12). Its cost is 60 or
            // 120, so its short-term gain is 120 or 60.
            foreach (int lot in new[] { 0, 1 })
            {
                DataRow row = table.Rows[lot];
                Assert.Equal(new DateTime(2020, 2, 10), row["RedemDate"]);
                Assert.Equal(6m, row["RedemUnits"]);
                Assert.Equal(6m, row["PurcUnit"]);
                Assert.Equal(180m, row["RedemAmount"]);
                Assert.Equal(1.8m, row["STT"]);
                Assert.Equal(new DateTime(2020, 1, 1).AddDays(10 * lot), row["PurcDate"]);
                Assert.Equal(lot == 0 ? 60m : 120m, row["Amount"]);
                Assert.Equal(lot == 0 ? 120 : 60, row["ShortTerm"]);
            }
        }

        [Fact]
        public void GainLossIsLongTermOnlyAfterMoreThan365Days()
        {
            Folio folio = NewFolio(0);
            // The purchase on day 0 and the SIP on day 1 are both sold by the day-366 redemption
            // at 15 a unit.
            Add(folio, 0, "PUR", 100, 10, 1);
            Add(folio, 1, "SIP", 100, 10, 1);
            Add(folio, 366, "RED", 300, 20, -1);
            DataTable table = ShortTermGainLossProcess.NewTable();
            ShortTermGainLossProcess.AddRows(table, folio, new DateTime(2020, 4, 1), new DateTime(2021, 3, 31), 0);

            // The first lot, held 366 days, is long-term with a gain of 150 − 100 = 50. The
            // second, held 365 days, is still short-term. Each row leaves the other column null.
            Assert.Equal(366, table.Rows[0]["Days"]);
            Assert.Equal(50, table.Rows[0]["LongTerm"]);
            Assert.Equal(DBNull.Value, table.Rows[0]["ShortTerm"]);
            Assert.Equal(365, table.Rows[1]["Days"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["LongTerm"]);
            Assert.Equal(50, table.Rows[1]["ShortTerm"]);
        }

        private static void AssertSums(List<string[]> rows, string[] total)
        {
            // A total row is never checked against an empty set of rows.
            Assert.NotEmpty(rows);
            // Column 3 may drift by up to one per row through rounding. The whole-number gain
            // columns 12 and 13 must add up exactly, with empty cells counted as 0.
            Assert.InRange(Convert.ToDecimal(total[3]) - rows.Sum(r => Convert.ToDecimal(r[3])), -rows.Count, rows.Count);
            Assert.Equal(rows.Sum(r => r[12] == "" ? 0 : Convert.ToInt32(r[12])), Convert.ToInt32(total[12]));
            Assert.Equal(rows.Sum(r => r[13] == "" ? 0 : Convert.ToInt32(r[13])), Convert.ToInt32(total[13]));
        }

        private static Folio NewFolio(decimal nav)
        {
            // A nine-character folio number gives the masking test six characters to hide.
            return new Folio { FoliID = 1, FoliNumb = "F12345789", MembID = 1, MembInde = 1, GrouID = 1, FundShorName = "Fund", NAV = nav };
        }

        /// <summary>
        /// A transaction the given days after 1 Jan 2020, at the amount's price a unit.
        /// </summary>
        private static void Add(Folio folio, int days, string type, decimal amount, decimal units, int sign, decimal stt = 0)
        {
            // TranID numbers transactions from 1 in the order they are added. The price is amount
            // over units, or 0 when there are no units, which avoids division by zero.
            folio.Transactions.Add(new Transaction { TranID = folio.Transactions.Count + 1, TranDate = new DateTime(2020, 1, 1).AddDays(days), TranType = type,
                Amount = amount, Units = units, TradPric = units == 0 ? 0 : amount / units, STT = stt, UnitSign = sign });
        }
    }
}
