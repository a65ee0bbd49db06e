using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MF;
using Bralerio.AppServices.Bridge.VMGold.MF;

namespace Bralerio.Shared.VMGold.MF
{
    public enum MFDashBoardType
    {
        FundPerformance
    }

    /// <summary>
    /// The report processes on funds rather than on a group's portfolio.
    /// </summary>
    public enum MFRECommon
    {
        FundSnapshotReport
    }
}

namespace Bralerio.AppServices.IBridge.VMGold.MF
{
    /// <summary>
    /// A dashboard's process: the data set of its detail query of that name.
    /// </summary>
    public interface IProcessReportDataEx
    {
        DataSet ProcessReportDataEx(ProcessParameters parameters, string detailQueryName);
    }
}

namespace Bralerio.AppServices.BridgeFactory.VMGold.MF
{
    public class MFDashBoardBridgeFactory
    {
        private readonly DataLib dataLib;

        public MFDashBoardBridgeFactory(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public IProcessReportDataEx GetDashBoardBridgeEx(MFDashBoardType dashBoardType)
        {
            switch (dashBoardType)
            {
                case MFDashBoardType.FundPerformance:
                    return new FundPerformanceDashBoard(dataLib);
                default:
                    throw new ArgumentException("No dashboard for " + dashBoardType);
            }
        }
    }

    public class MFRECommonBridgeFactory
    {
        private readonly DataLib dataLib;

        public MFRECommonBridgeFactory(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public IReportProcess GetMFRECommonBridge(MFRECommon report)
        {
            switch (report)
            {
                case MFRECommon.FundSnapshotReport:
                    return new FundSnapshotProcess(dataLib);
                default:
                    throw new ArgumentException("No report process for " + report);
            }
        }
    }
}

namespace Bralerio.AppServices.Bridge.VMGold.MF
{
    /// <summary>
    /// The values of a fund's NAV or of a benchmark by date, oldest first, and their returns over
    /// the periods of the MFComparisionPeriod look-up: W~n weeks, M~n months, Y~n years and I~0
    /// since the first value.
    /// </summary>
    internal class ValueHistory
    {
        internal static readonly string[] Periods = { "W~1", "M~1", "M~3", "M~6", "Y~1", "Y~3", "Y~5", "I~0" };

        private readonly List<DateTime> dates = new List<DateTime>();
        private readonly List<double> values = new List<double>();

        internal void Add(DateTime date, double value)
        {
            dates.Add(date);
            values.Add(value);
        }

        /// <summary>
        /// The return in percent, to two places, from the value on or before the period's start to
        /// the latest value; with annualised, a period longer than a year gives the yearly
        /// compounded rate. Null when the history does not reach back to the period's start.
        /// </summary>
        internal double? Return(string period, bool annualised)
        {
            int end = dates.Count - 1;
            if (end < 0)
                return null;
            int count = Convert.ToInt32(period.Substring(2));
            DateTime endDate = dates[end];
            int start;
            double years;
            switch (period[0])
            {
                case 'W':
                    start = IndexOn(endDate.AddDays(-7 * count));
                    years = 7.0 * count / 365;
                    break;
                case 'M':
                    start = IndexOn(endDate.AddMonths(-count));
                    years = count / 12.0;
                    break;
                case 'Y':
                    start = IndexOn(endDate.AddYears(-count));
                    years = count;
                    break;
                default:
                    start = 0;
                    years = (endDate - dates[0]).TotalDays / 365;
                    break;
            }
            if (start < 0)
                return null;
            double growth = values[end] / values[start];
            double rate = annualised && years > 1 ? Math.Pow(growth, 1 / years) - 1 : growth - 1;
            return Math.Round(rate * 100, 2);
        }

        /// <summary>
        /// The index of the last value on or before the date, or -1.
        /// </summary>
        private int IndexOn(DateTime date)
        {
            int i = dates.BinarySearch(date);
            return i >= 0 ? i : ~i - 1;
        }

        /// <summary>
        /// The histories of the rows (id, date, value) of the SQL, in id and date order.
        /// </summary>
        internal static Dictionary<int, ValueHistory> Load(DataLib dataLib, string sql, params DBParameter[] parameters)
        {
            Dictionary<int, ValueHistory> histories = new Dictionary<int, ValueHistory>();
            foreach (DataRow row in dataLib.GetDataTable(sql, parameters).Rows)
            {
                int id = Convert.ToInt32(row[0]);
                if (!histories.ContainsKey(id))
                    histories[id] = new ValueHistory();
                histories[id].Add(Convert.ToDateTime(row[1]), Convert.ToDouble(row[2]));
            }
            return histories;
        }

        /// <summary>
        /// Adds a double column for each period's return, named by names in the order of Periods.
        /// </summary>
        internal static void AddColumns(DataTable table, params string[] names)
        {
            foreach (string name in names)
                table.Columns.Add(name, typeof(double));
        }

        /// <summary>
        /// Sets the columns of AddColumns to the history's returns, and to none where there is no
        /// return.
        /// </summary>
        internal void SetReturns(DataRow row, bool annualised, object none, params string[] names)
        {
            for (int i = 0; i < names.Length; i++)
            {
                double? rate = Return(Periods[i], annualised);
                row[names[i]] = rate.HasValue ? rate.Value : none;
            }
        }
    }

    /// <summary>
    /// The fund performance dashboard: the group's funds with their NAV and their returns over each
    /// period, ranked by the return over the chosen period.
    /// </summary>
    internal class FundPerformanceDashBoard : IProcessReportDataEx
    {
        /// <summary>
        /// The return columns, in the order of ValueHistory.Periods.
        /// </summary>
        private static readonly string[] ReturnColumns = { "1 Week", "1 Mth", "3 Mth", "6 Mth", "1 Year", "3 Yrs", "5 Yrs", "Ince." };

        private readonly DataLib dataLib;

        internal FundPerformanceDashBoard(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        /// <summary>
        /// GetFundPerformanceDetailData: the funds of "GroupID" in the sub-category "Fund Performance
        /// Default Subcategory" (-1: all) and of the fund option "Fund Performance Default
        /// FundOption" (its first letter, B: both), with their returns, absolute or ("Fund
        /// Performance Default FundReturn" Anu) annualised beyond a year, the best "Top X Performing
        /// Funds" over the period "Fund Perfomance Default Period" first.
        /// </summary>
        public DataSet ProcessReportDataEx(ProcessParameters parameters, string detailQueryName)
        {
            if (detailQueryName != "GetFundPerformanceDetailData")
                throw new ArgumentException("No detail query " + detailQueryName);
            string db = Convert.ToString(parameters.Value("AppDBName"));
            DBParameter[] keys =
            {
                new DBParameter("@GrouID", parameters.Value("GroupID")),
                new DBParameter("@FundSubCateID", parameters.Value("Fund Performance Default Subcategory")),
                new DBParameter("@FundOption", parameters.Value("Fund Performance Default FundOption"))
            };
            string funds = "SELECT f.FundID FROM " + db + ".FundMast f WHERE f.FundID IN (SELECT o.FundID FROM " + db + ".FoliMast o JOIN " + db + ".MembMast m ON m.MembID = o.MembID WHERE m.GrouID = @GrouID) " +
                "AND (@FundSubCateID = -1 OR f.FundSubCateID = @FundSubCateID) AND (@FundOption = 'B' OR LEFT(f.FundOption, 1) = @FundOption)";
            DataTable rows = dataLib.GetDataTable(
                "SELECT a.AMCShorName, f.FundShorName, n.NAV, n.NAVDate, s.FundSubCateDesc, f.FundType, f.FundOption, f.FundClass, f.FundID, f.FundName, c.FundCateDesc " +
                "FROM " + db + ".FundMast f JOIN " + db + ".AMCMast a ON a.AMCID = f.AMCID JOIN " + db + ".FundSubCate s ON s.FundSubCateID = f.FundSubCateID " +
                "JOIN " + db + ".FundCate c ON c.FundCateID = s.FundCateID " +
                "LEFT JOIN " + db + ".NAVHist n ON n.FundID = f.FundID AND n.NAVDate = (SELECT MAX(NAVDate) FROM " + db + ".NAVHist WHERE FundID = f.FundID) " +
                "WHERE f.FundID IN (" + funds + ")", keys);
            Dictionary<int, ValueHistory> navs = ValueHistory.Load(dataLib,
                "SELECT FundID, NAVDate, NAV FROM " + db + ".NAVHist WHERE FundID IN (" + funds + ") ORDER BY FundID, NAVDate", keys);
            bool annualised = Convert.ToString(parameters.Value("Fund Performance Default FundReturn")) == "Anu";

            DataTable table = new DataTable();
            table.Columns.Add("AMC", typeof(string));
            table.Columns.Add("FundName", typeof(string));
            table.Columns.Add("NAV", typeof(decimal));
            table.Columns.Add("NAVDate", typeof(DateTime));
            table.Columns.Add("AsOnDate", typeof(DateTime));
            table.Columns.Add("Fund Sub Category", typeof(string));
            ValueHistory.AddColumns(table, ReturnColumns);
            table.Columns.Add("FundType", typeof(string));
            table.Columns.Add("InvestmentOption", typeof(string));
            table.Columns.Add("Class", typeof(string));
            table.Columns.Add("FundID", typeof(int));
            table.Columns.Add("FundFullName", typeof(string));
            table.Columns.Add("Category", typeof(string));
            foreach (DataRow fund in rows.Rows)
            {
                DataRow row = table.NewRow();
                row["AMC"] = fund["AMCShorName"];
                row["FundName"] = fund["FundShorName"];
                row["NAV"] = fund["NAV"];
                row["NAVDate"] = fund["NAVDate"];
                row["AsOnDate"] = fund["NAVDate"];
                row["Fund Sub Category"] = fund["FundSubCateDesc"];
                row["FundType"] = fund["FundType"];
                row["InvestmentOption"] = fund["FundOption"];
                row["Class"] = fund["FundClass"];
                row["FundID"] = fund["FundID"];
                row["FundFullName"] = fund["FundName"];
                row["Category"] = fund["FundCateDesc"];
                ValueHistory history;
                if (navs.TryGetValue(Convert.ToInt32(fund["FundID"]), out history))
                    history.SetReturns(row, annualised, DBNull.Value, ReturnColumns);
                table.Rows.Add(row);
            }

            // DBNull sorts lowest, so funds without a return over the period come last.
            string rankColumn = ReturnColumns[Array.IndexOf(ValueHistory.Periods, Convert.ToString(parameters.Value("Fund Perfomance Default Period")))];
            table.DefaultView.Sort = "[" + rankColumn + "] DESC, FundName";
            DataTable ranked = table.DefaultView.ToTable();
            int top = Convert.ToInt32(parameters.Value("Top X Performing Funds"));
            while (ranked.Rows.Count > top)
                ranked.Rows.RemoveAt(top);
            DataSet result = new DataSet();
            result.Tables.Add(ranked);
            return result;
        }
    }

    /// <summary>
    /// The fact sheet of the funds of "TempFundTable" (LookupID) in "AppDBName": the fund, its AMC
    /// and registrar, latest NAV and its change, 52-week high and low, last dividend and bonus,
    /// returns; its month-end NAVs over the last year, dividends, latest holdings by company and by
    /// sector; and every benchmark's returns. A return the history is too short for is NaN, as the
    /// pages that chart the returns take each one as a number.
    /// </summary>
    internal class FundSnapshotProcess : ReportProcess
    {
        private static readonly string[] AbsoluteColumns = { "Abs1Week", "Abs1Month", "Abs3Month", "Abs6Month", "Abs1Year", "Abs3Year", "Abs5Year", "AbsoInce" };
        private static readonly string[] AnnualisedColumns = { "Anu1Week", "Anu1Month", "Anu3Month", "Anu6Month", "Anu1Year", "Anu3Year", "Anu5Year", "AnnuInce" };
        private static readonly string[] BenchmarkAbsoluteColumns = { "Abso1Week", "Abso1Mont", "Abso3Mont", "Abso6Mont", "Abso1Year", "Abso3Year", "Abso5Year" };
        private static readonly string[] BenchmarkAnnualisedColumns = { "Annu1Week", "Annu1Mont", "Annu3Mont", "Annu6Mont", "Annu1Year", "Annu3Year", "Annu5Year" };

        internal FundSnapshotProcess(DataLib dataLib) : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            string db = Convert.ToString(parameters.Value("AppDBName"));
            DBParameter[] keys = Ids(parameters, "TempFundTable", "LookupID").Select((id, i) => new DBParameter("@FundID" + i, id)).ToArray();
            string funds = keys.Length == 0 ? "NULL" : string.Join(", ", keys.Select(k => k.Name));
            string latestNAV = "(SELECT MAX(NAVDate) FROM " + db + ".NAVHist WHERE FundID = f.FundID)";
            string yearNAVs = "FROM " + db + ".NAVHist x WHERE x.FundID = f.FundID AND x.NAVDate > " + latestNAV + " - INTERVAL 52 WEEK";

            DataTable snapshot = dataLib.GetDataTable(
                "SELECT f.FundID, f.FundName AS Fund, f.FundType, f.FundOption, c.FundCateDesc AS FundCategory, f.OpenDate, f.CloseDate, f.InceptionDate, " +
                "f.MinimumInvestment, f.FundMana, f.EntrLoad, f.ExitLoad, f.Objective, f.BencID, " +
                "a.Addr1 AS AMCAddr1, a.Addr2 AS AMCAddr2, a.Addr3 AS AMCAddr3, a.Telephone AS AMCTelephone, a.Fax AS AMCFax, a.Mail AS AMCMail, a.WebSite AS AMCWebSite, " +
                "r.RegiShorName AS RegishorName, r.Addr1, r.Addr2, r.Addr3, r.Addr4, r.TeleNo, r.EmaiID, " +
                "n.NAV, n.NAVDate AS CurrentNAVDate, n.NAVDate AS ReturnAsOnDate, " +
                "n.NAV - (SELECT p.NAV FROM " + db + ".NAVHist p WHERE p.FundID = f.FundID AND p.NAVDate < n.NAVDate ORDER BY p.NAVDate DESC LIMIT 1) AS NAvDiff, " +
                "d.DiviAmou, d.RecoDate AS RecordDate, b.BonuRatiFirsValu, b.BonuRatiSecoValu, b.RecoDate AS lbRecordDate, " +
                "lo.NAV AS MinNAV, lo.NAVDate AS wlNavDate, hi.NAV AS MaxNAV, hi.NAVDate AS NAVDate " +
                "FROM " + db + ".FundMast f JOIN " + db + ".AMCMast a ON a.AMCID = f.AMCID JOIN " + db + ".RegiMast r ON r.RegiID = a.RegiID " +
                "JOIN " + db + ".FundSubCate s ON s.FundSubCateID = f.FundSubCateID JOIN " + db + ".FundCate c ON c.FundCateID = s.FundCateID " +
                "LEFT JOIN " + db + ".NAVHist n ON n.FundID = f.FundID AND n.NAVDate = " + latestNAV + " " +
                "LEFT JOIN " + db + ".DiviMast d ON d.FundID = f.FundID AND d.RecoDate = (SELECT MAX(RecoDate) FROM " + db + ".DiviMast WHERE FundID = f.FundID) " +
                "LEFT JOIN " + db + ".BonuMast b ON b.FundID = f.FundID AND b.RecoDate = (SELECT MAX(RecoDate) FROM " + db + ".BonuMast WHERE FundID = f.FundID) " +
                "LEFT JOIN " + db + ".NAVHist lo ON lo.FundID = f.FundID AND lo.NAVDate = (SELECT x.NAVDate " + yearNAVs + " ORDER BY x.NAV, x.NAVDate DESC LIMIT 1) " +
                "LEFT JOIN " + db + ".NAVHist hi ON hi.FundID = f.FundID AND hi.NAVDate = (SELECT x.NAVDate " + yearNAVs + " ORDER BY x.NAV DESC, x.NAVDate DESC LIMIT 1) " +
                "WHERE f.FundID IN (" + funds + ") ORDER BY f.FundID", keys);
            snapshot.TableName = "REFundSnapShotTable";
            Dictionary<int, ValueHistory> navs = ValueHistory.Load(dataLib,
                "SELECT FundID, NAVDate, NAV FROM " + db + ".NAVHist WHERE FundID IN (" + funds + ") ORDER BY FundID, NAVDate", keys);
            ValueHistory.AddColumns(snapshot, AbsoluteColumns);
            ValueHistory.AddColumns(snapshot, AnnualisedColumns);
            foreach (DataRow row in snapshot.Rows)
            {
                ValueHistory history;
                if (!navs.TryGetValue(Convert.ToInt32(row["FundID"]), out history))
                    history = new ValueHistory();
                history.SetReturns(row, false, double.NaN, AbsoluteColumns);
                history.SetReturns(row, true, double.NaN, AnnualisedColumns);
            }

            DataTable navTable = dataLib.GetDataTable(
                "SELECT f.FundID, f.NAVDate, f.NAV FROM " + db + ".NAVHist f WHERE f.FundID IN (" + funds + ") AND f.NAVDate IN " +
                "(SELECT MAX(x.NAVDate) " + yearNAVs + " GROUP BY YEAR(x.NAVDate), MONTH(x.NAVDate)) ORDER BY f.FundID, f.NAVDate", keys);
            navTable.TableName = "REFundSnapNavTable";

            DataTable dividends = dataLib.GetDataTable(
                "SELECT RecoDate, DiviRate, DiviAmou FROM " + db + ".DiviMast WHERE FundID IN (" + funds + ") ORDER BY RecoDate DESC", keys);
            dividends.TableName = "DividendHistoryTable";

            // The holdings disclosed last; market values in crore (FundHold keeps lakh).
            string holdings = "FROM " + db + ".FundHold h JOIN " + db + ".CompMast m ON m.CompID = h.CompID JOIN " + db + ".InduSect i ON i.InduSectID = m.InduSectID " +
                "WHERE h.FundID IN (" + funds + ") AND h.AsOnDate = (SELECT MAX(AsOnDate) FROM " + db + ".FundHold WHERE FundID = h.FundID) ";
            DataTable companies = dataLib.GetDataTable(
                "SELECT h.FundID, h.CompID, m.InduSectID, h.AsOnDate, m.CompShorName, ROUND(h.MarkValu / 100, 2) AS MarkValu, h.PercHold, i.InduSect " +
                holdings + "ORDER BY h.FundID, h.PercHold DESC, m.CompShorName", keys);
            companies.TableName = "REFundCompanyWiseTable";
            DataTable sectors = dataLib.GetDataTable(
                "SELECT h.FundID, m.InduSectID, i.InduSect, SUM(h.PercHold) AS PercHold, h.AsOnDate " +
                holdings + "GROUP BY h.FundID, m.InduSectID, i.InduSect, h.AsOnDate ORDER BY h.FundID, PercHold DESC, i.InduSect", keys);
            sectors.TableName = "REFundSnapSectorTable";

            DataTable benchmarks = new DataTable("REBenchmarkReturnsTable");
            benchmarks.Columns.Add("BencID", typeof(int));
            ValueHistory.AddColumns(benchmarks, BenchmarkAbsoluteColumns);
            ValueHistory.AddColumns(benchmarks, BenchmarkAnnualisedColumns);
            foreach (KeyValuePair<int, ValueHistory> benchmark in ValueHistory.Load(dataLib, "SELECT BencID, ValuDate, BencValu FROM " + db + ".BencValu ORDER BY BencID, ValuDate"))
            {
                DataRow row = benchmarks.NewRow();
                row["BencID"] = benchmark.Key;
                benchmark.Value.SetReturns(row, false, double.NaN, BenchmarkAbsoluteColumns);
                benchmark.Value.SetReturns(row, true, double.NaN, BenchmarkAnnualisedColumns);
                benchmarks.Rows.Add(row);
            }

            return Members(snapshot, navTable, dividends, companies, sectors, benchmarks);
        }
    }
}
