/*
 * Builds an in-memory model of a group's mutual fund folios and measures them. Portfolio.Load runs
 * two queries: one for the folios with their member, group, fund, AMC, category and the fund's
 * latest two NAVs, and one for the transactions, which it attaches to their folios by FoliID.
 * Folio derives units, market value and money-in and money-out totals from its transactions on
 * every read. CashFlows turns these into dated flows that Portfolio.Xirr solves for an annual
 * rate. Nothing is cached, so any change to Transactions or NAV shows in the next read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralerio.Shared.DataAccess;

namespace Bralerio.AppServices.Bridge.VMGold.MF
{
    /// <summary>
    /// A transaction of a folio. UnitSign: +1 adds units, -1 removes them, 0 moves none.
    /// </summary>
    internal class Transaction
    {
        public int TranID;
        public DateTime TranDate;
        public string TranType;
        public string TranTypeDesc;
        public decimal Amount;
        /// <summary>
        /// Stored unsigned; UnitSign gives the direction.
        /// </summary>
        public decimal Units;
        public decimal TradPric;
        public decimal STT;
        public int UnitSign;
    }

    /// <summary>
    /// A folio of a group with its member, fund, the fund's latest two NAVs and its transactions,
    /// oldest first. Money in: purchases, SIPs, switches in and adjustments in; money out:
    /// redemptions, SWPs, switches out and adjustments out; dividends paid out are money out too,
    /// reinvested dividends buy units and are neither.
    /// </summary>
    internal class Folio
    {
        /// <summary>
        /// DVP and DVR are in neither list. CashFlows treats DVP as money out on its own, and DVR
        /// is left out of every cash total.
        /// </summary>
        internal static readonly string[] InvestedTypes = { "PUR", "ADD", "SIP", "SWI", "ADI" };
        internal static readonly string[] RealisedTypes = { "RED", "SWP", "SWO", "ADO" };

        public int FoliID, MembID, GrouID, FundID, AMCID, FundCateID, FundSubCateID;
        public short MembInde;
        public string FoliNumb, Investor, ConsAddr, LandLine, Mobile, BusiEmai, GrouCode, GrouName;
        public string FundShorName, FundName, AMCShorName, FundCateDesc, FundSubCateDesc;
        /// <summary>
        /// Both are 0 when the fund has no NAV, and PrevNAV is also 0 when there is only one NAV
        /// date.
        /// </summary>
        public decimal NAV, PrevNAV;
        public DateTime? NAVDate;
        public List<Transaction> Transactions = new List<Transaction>();

        /// <summary>
        /// The folio number, or with showPartial > 0 only its last showPartial characters after
        /// an X for each one left out.
        /// </summary>
        public string FolioNumber(int showPartial)
        {
            // A showPartial of 0 or less, or one covering the whole number, returns the number
            // unmasked. For example, "12345678" with 3 gives "XXXXX678".
            if (showPartial <= 0 || showPartial >= FoliNumb.Length)
                return FoliNumb;
            return new string('X', FoliNumb.Length - showPartial) + FoliNumb.Substring(FoliNumb.Length - showPartial);
        }

        public decimal Units
        {
            // For example, a purchase of 100 units (+1) and a redemption of 40 units (-1) leave
            // 60. Unit-neutral types, with a UnitSign of 0, add nothing.
            get { return Transactions.Sum(t => t.Units * t.UnitSign); }
        }

        public decimal MarketValue
        {
            // A fund without NAV has NAV 0, so it has no market value.
            get { return Units * NAV; }
        }

        public decimal Invested
        {
            get { return Amount(InvestedTypes); }
        }

        public decimal Realised
        {
            get { return Amount(RealisedTypes); }
        }

        public decimal DividendPaid
        {
            get { return Amount("DVP"); }
        }

        public decimal DividendReinvested
        {
            get { return Amount("DVR"); }
        }

        public decimal Amount(params string[] types)
        {
            // Sums Amount as stored, without UnitSign. Types not in the list, and duplicates in
            // it, change nothing.
            return Transactions.Where(t => types.Contains(t.TranType)).Sum(t => t.Amount);
        }

        public decimal UnitsOf(params string[] types)
        {
            // Unlike Units, this ignores UnitSign, so it measures volume rather than holding.
            return Transactions.Where(t => types.Contains(t.TranType)).Sum(t => t.Units);
        }

        /// <summary>
        /// The dated cash flows: money in negative, money out positive, and the market value on
        /// the NAV date as the last flow.
        /// </summary>
        public List<KeyValuePair<DateTime, double>> CashFlows()
        {
            List<KeyValuePair<DateTime, double>> flows = new List<KeyValuePair<DateTime, double>>();
            foreach (Transaction t in Transactions)
            {
                // Money in is paid by the investor, so it enters negative; the result of the test
                // is the sign the rate solver needs.
                if (InvestedTypes.Contains(t.TranType))
                    flows.Add(new KeyValuePair<DateTime, double>(t.TranDate, -(double)t.Amount));
                else if (RealisedTypes.Contains(t.TranType) || t.TranType == "DVP")
                    flows.Add(new KeyValuePair<DateTime, double>(t.TranDate, (double)t.Amount));
            }
            // The closing value is added only with a NAV date and non-zero holdings. A fully
            // redeemed folio therefore ends on its last outflow.
            if (NAVDate.HasValue && MarketValue != 0)
                flows.Add(new KeyValuePair<DateTime, double>(NAVDate.Value, (double)MarketValue));
            return flows;
        }
    }

    internal static class Portfolio
    {
        /// <summary>
        /// The folios of a group, or only the folio foliID when it is not 0, by member and fund.
        /// </summary>
        internal static List<Folio> Load(DataLib dataLib, string db, int groupID, int foliID)
        {
            // Both queries bind the same two parameters. A FoliID of 0 makes "@FoliID = 0 OR ..."
            // true for every folio, so the whole group loads.
            DBParameter[] keys = { new DBParameter("@GrouID", groupID), new DBParameter("@FoliID", foliID) };
            // The inner joins keep only folios whose member, group, fund, AMC and categories all
            // exist. The LEFT JOIN keeps funds that have no NAV, with a null NAVDate and NAV.
            // PrevNAV is the NAV on the latest date before the newest one.
            DataTable folios = dataLib.GetDataTable(
                "SELECT o.FoliID, o.FoliNumb, m.MembID, m.MembInde, m.ShorName, m.ConsAddr, m.LandLine, m.PersMobi, m.BusiEmai, g.GrouID, g.GrouCode, g.GrouName, " +
                "f.FundID, f.FundShorName, f.FundName, a.AMCID, a.AMCShorName, s.FundSubCateID, s.FundSubCateDesc, c.FundCateID, c.FundCateDesc, n.NAVDate, n.NAV, " +
                "(SELECT p.NAV FROM " + db + ".NAVHist p WHERE p.FundID = f.FundID AND p.NAVDate < n.NAVDate ORDER BY p.NAVDate DESC LIMIT 1) AS PrevNAV " +
                "FROM " + db + ".FoliMast o JOIN " + db + ".MembMast m ON m.MembID = o.MembID JOIN " + db + ".GrouMast g ON g.GrouID = m.GrouID " +
                "JOIN " + db + ".FundMast f ON f.FundID = o.FundID JOIN " + db + ".AMCMast a ON a.AMCID = f.AMCID " +
                "JOIN " + db + ".FundSubCate s ON s.FundSubCateID = f.FundSubCateID JOIN " + db + ".FundCate c ON c.FundCateID = s.FundCateID " +
                "LEFT JOIN " + db + ".NAVHist n ON n.FundID = f.FundID AND n.NAVDate = (SELECT MAX(NAVDate) FROM " + db + ".NAVHist WHERE FundID = f.FundID) " +
                "WHERE g.GrouID = @GrouID AND (@FoliID = 0 OR o.FoliID = @FoliID) ORDER BY m.MembInde, f.FundShorName, o.FoliNumb", keys);
            List<Folio> result = new List<Folio>();
            // Indexes the folios by FoliID so each transaction row can find its folio without a
            // search.
            Dictionary<int, Folio> byID = new Dictionary<int, Folio>();
            foreach (DataRow r in folios.Rows)
            {
                Folio f = new Folio
                {
                    FoliID = Convert.ToInt32(r["FoliID"]), FoliNumb = Convert.ToString(r["FoliNumb"]), MembID = Convert.ToInt32(r["MembID"]),
                    MembInde = Convert.ToInt16(r["MembInde"]), Investor = Convert.ToString(r["ShorName"]), ConsAddr = Convert.ToString(r["ConsAddr"]),
                    LandLine = Convert.ToString(r["LandLine"]), Mobile = Convert.ToString(r["PersMobi"]), BusiEmai = Convert.ToString(r["BusiEmai"]),
                    GrouID = Convert.ToInt32(r["GrouID"]), GrouCode = Convert.ToString(r["GrouCode"]), GrouName = Convert.ToString(r["GrouName"]),
                    FundID = Convert.ToInt32(r["FundID"]), FundShorName = Convert.ToString(r["FundShorName"]), FundName = Convert.ToString(r["FundName"]),
                    AMCID = Convert.ToInt32(r["AMCID"]), AMCShorName = Convert.ToString(r["AMCShorName"]),
                    FundSubCateID = Convert.ToInt32(r["FundSubCateID"]), FundSubCateDesc = Convert.ToString(r["FundSubCateDesc"]),
                    FundCateID = Convert.ToInt32(r["FundCateID"]), FundCateDesc = Convert.ToString(r["FundCateDesc"]),
                    NAVDate = r["NAVDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["NAVDate"]),
                    NAV = r["NAV"] == DBNull.Value ? 0 : Convert.ToDecimal(r["NAV"]),
                    PrevNAV = r["PrevNAV"] == DBNull.Value ? 0 : Convert.ToDecimal(r["PrevNAV"])
                };
                result.Add(f);
                byID[f.FoliID] = f;
            }
            // Ordering by date, then TranID, makes each folio's transaction list oldest first.
            // Same-day transactions fall in id order.
            DataTable transactions = dataLib.GetDataTable(
                "SELECT t.TranID, t.FoliID, t.TranDate, t.TranType, y.TranTypeDesc, t.Amount, t.Units, t.TradPric, t.STT, y.UnitSign " +
                "FROM " + db + ".TranDeta t JOIN " + db + ".TranType y ON y.TranType = t.TranType JOIN " + db + ".FoliMast o ON o.FoliID = t.FoliID " +
                "JOIN " + db + ".MembMast m ON m.MembID = o.MembID WHERE m.GrouID = @GrouID AND (@FoliID = 0 OR o.FoliID = @FoliID) " +
                "ORDER BY t.TranDate, t.TranID", keys);
            foreach (DataRow r in transactions.Rows)
                byID[Convert.ToInt32(r["FoliID"])].Transactions.Add(new Transaction
                {
                    TranID = Convert.ToInt32(r["TranID"]), TranDate = Convert.ToDateTime(r["TranDate"]), TranType = Convert.ToString(r["TranType"]),
                    TranTypeDesc = Convert.ToString(r["TranTypeDesc"]), Amount = Convert.ToDecimal(r["Amount"]), Units = Convert.ToDecimal(r["Units"]),
                    TradPric = Convert.ToDecimal(r["TradPric"]), STT = Convert.ToDecimal(r["STT"]), UnitSign = Convert.ToInt32(r["UnitSign"])
                });
            return result;
        }

        /// <summary>
        /// The annual rate r (0.12 for 12%) at which the flows' present value is nil, found by
        /// Newton's method from 10%; null when the flows do not both pay and receive or no rate is
        /// found.
        /// </summary>
        internal static double? Xirr(IList<KeyValuePair<DateTime, double>> flows)
        {
            // A rate solves the equation only when the flows both pay and receive money, so flows
            // all of one sign return null at once.
            if (!flows.Any(f => f.Value < 0) || !flows.Any(f => f.Value > 0))
                return null;
            // Each flow is discounted by its years since the earliest flow, so the list needs no
            // ordering.
            DateTime first = flows.Min(f => f.Key);
            // Newton's method starts at 10% and gives up after 100 steps.
            double rate = 0.1;
            for (int i = 0; i < 100; i++)
            {
                double value = 0, slope = 0;
                foreach (KeyValuePair<DateTime, double> f in flows)
                {
                    // Years count 365 days each, with no leap-year adjustment.
                    double years = (f.Key - first).TotalDays / 365.0;
                    value += f.Value / Math.Pow(1 + rate, years);
                    // The slope is the derivative of the present value: -t·F/(1+r)^(t+1) for each
                    // flow F at t years.
                    slope -= years * f.Value / Math.Pow(1 + rate, years + 1);
                }
                // A flat slope would divide by zero, so no rate is returned.
                if (slope == 0)
                    return null;
                double next = rate - value / slope;
                // A rate at or below -1 makes 1+rate non-positive, so the step stops halfway
                // between the current rate and -1. For example, from 0.1 the next rate becomes
                // -0.45.
                if (next <= -1)
                    next = (rate - 1) / 2;
                // Worked example: paying 1000 and receiving 1100 365 days later gives a present
                // value of 0 at 0.1. The first step therefore stays at 0.1, and 0.1 is returned.
                if (Math.Abs(next - rate) < 1e-9)
                    return next;
                rate = next;
            }
            return null;
        }
    }
}
