using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

namespace Bralerio.AppServices.Bridge.VMGold.MF
{
    /// <summary>
    /// A report process on the folios of the groups it is given.
    /// </summary>
    internal abstract class FolioReportProcess : ReportProcess
    {
        protected FolioReportProcess(DataLib dataLib) : base(dataLib)
        {
        }

        /// <summary>
        /// The XIRR in percent of the folios' cash flows together; DBNull when not asked for or
        /// when there is none.
        /// </summary>
        protected static object Xirr(bool calculate, IEnumerable<Folio> folios)
        {
            if (!calculate)
                return DBNull.Value;
            double? rate = Portfolio.Xirr(folios.SelectMany(f => f.CashFlows()).ToList());
            if (rate == null)
                return DBNull.Value;
            return Math.Round((decimal)rate.Value * 100, 4);
        }

        /// <summary>
        /// The money a folio's holder owes on its sales: the transaction tax.
        /// </summary>
        protected static decimal Payable(Folio folio)
        {
            return folio.Transactions.Sum(t => t.STT);
        }

        /// <summary>
        /// A table with these columns: names each followed by their type.
        /// </summary>
        protected static DataTable Table(params object[] columns)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i += 2)
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            return table;
        }
    }

    /// <summary>
    /// The valuation of each folio of the groups in "TempCustomers" (a view of LookUpID), by member:
    /// money invested, realised and paid as dividends, units held and their market value at the
    /// latest NAV, the folio's share of its group's value, its absolute return and, when
    /// "CalculateXIRR" is true, the XIRR of the folio, its member and its group.
    /// </summary>
    internal class PortfolioValuationProcess : FolioReportProcess
    {
        internal PortfolioValuationProcess(DataLib dataLib) : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            bool calculateXIRR = Convert.ToBoolean(parameters.Value("CalculateXIRR"));
            int showPartial = Convert.ToInt32(parameters.Value("ShowPartialFolioNo"));
            List<Folio> folios = Folios(parameters, "TempCustomers", 0).Where(f => f.Transactions.Count > 0).ToList();
            // The page places the first ten columns and takes the next one for the folio number.
            DataTable table = Table("GrouID", typeof(int), "GrouCode", typeof(string), "GrouName", typeof(string), "FoliID", typeof(int),
                "AMCID", typeof(int), "FundID", typeof(int), "FundShorName", typeof(string), "MembInde", typeof(short), "MembID", typeof(int),
                "Investor", typeof(string), "FoliNumb", typeof(string), "InvestedSince", typeof(DateTime), "TotalInvested", typeof(decimal),
                "UnitsInvested", typeof(decimal), "AmountRealized", typeof(decimal), "Dividend", typeof(decimal), "DiviRe", typeof(decimal),
                "BalanceUnits", typeof(decimal), "MembTotalMarketValue", typeof(decimal), "AvgCost", typeof(decimal), "NAV", typeof(decimal),
                "Change From Previous", typeof(decimal), "NavDate", typeof(DateTime), "PresentMarketValue", typeof(decimal),
                "PortFolioWeight", typeof(decimal), "AbsRet", typeof(decimal), "Xirr", typeof(decimal), "MembXirr", typeof(decimal),
                "GroupXirr", typeof(decimal), "AmountPayable", typeof(decimal), "Adjustdue", typeof(decimal), "ConsAddr", typeof(string),
                "DefaLandLine", typeof(string), "DefaMobi", typeof(string), "BusiEmai", typeof(string));
            foreach (Folio f in folios)
            {
                List<Folio> member = folios.Where(o => o.MembID == f.MembID).ToList();
                List<Folio> group = folios.Where(o => o.GrouID == f.GrouID).ToList();
                decimal groupValue = group.Sum(o => o.MarketValue);
                decimal invested = f.Invested, units = f.UnitsOf(Folio.InvestedTypes), value = f.MarketValue;
                DataRow row = table.NewRow();
                row["GrouID"] = f.GrouID;
                row["GrouCode"] = f.GrouCode;
                row["GrouName"] = f.GrouName;
                row["FoliID"] = f.FoliID;
                row["AMCID"] = f.AMCID;
                row["FundID"] = f.FundID;
                row["FundShorName"] = f.FundShorName;
                row["MembInde"] = f.MembInde;
                row["MembID"] = f.MembID;
                row["Investor"] = f.Investor;
                row["FoliNumb"] = f.FolioNumber(showPartial);
                row["InvestedSince"] = f.Transactions[0].TranDate;
                row["TotalInvested"] = invested;
                row["UnitsInvested"] = units;
                row["AmountRealized"] = f.Realised;
                row["Dividend"] = f.DividendPaid;
                row["DiviRe"] = f.DividendReinvested;
                row["BalanceUnits"] = f.Units;
                row["MembTotalMarketValue"] = Math.Round(member.Sum(o => o.MarketValue), 2);
                row["AvgCost"] = units == 0 ? 0 : Math.Round(invested / units, 4);
                row["NAV"] = f.NAV;
                row["Change From Previous"] = f.PrevNAV == 0 ? (object)DBNull.Value : f.NAV - f.PrevNAV;
                row["NavDate"] = f.NAVDate.HasValue ? (object)f.NAVDate.Value : DBNull.Value;
                row["PresentMarketValue"] = Math.Round(value, 2);
                row["PortFolioWeight"] = groupValue == 0 ? 0 : Math.Round(value * 100 / groupValue, 4);
                row["AbsRet"] = invested == 0 ? (object)DBNull.Value : Math.Round(((f.Realised + f.DividendPaid + value - Payable(f)) / invested - 1) * 100, 4);
                row["Xirr"] = Xirr(calculateXIRR, new[] { f });
                row["MembXirr"] = Xirr(calculateXIRR, member);
                row["GroupXirr"] = Xirr(calculateXIRR, group);
                row["AmountPayable"] = Payable(f);
                row["Adjustdue"] = group.Sum(o => Payable(o));
                row["ConsAddr"] = f.ConsAddr;
                row["DefaLandLine"] = f.LandLine;
                row["DefaMobi"] = f.Mobile;
                row["BusiEmai"] = f.BusiEmai;
                table.Rows.Add(row);
            }
            return Members(table);
        }
    }

    /// <summary>
    /// The gain or loss of each folio of the groups in "TempCustomers" (a view of LookUpID): the
    /// market value at the latest NAV, plus money realised and dividends paid, less money
    /// invested and the tax on sales; with the XIRR of folio, member and group when
    /// "CalculateXIRR" is true.
    /// </summary>
    internal class GainLossProcess : FolioReportProcess
    {
        internal GainLossProcess(DataLib dataLib) : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            bool calculateXIRR = Convert.ToBoolean(parameters.Value("CalculateXIRR"));
            int showPartial = Convert.ToInt32(parameters.Value("ShowPartialFolioNo"));
            List<Folio> folios = Folios(parameters, "TempCustomers", 0).Where(f => f.Transactions.Count > 0).ToList();
            // The page moves the first twelve columns (and Days) to the front; the rest keep this
            // order, the folio ID fourth of them.
            DataTable table = Table("Fund", typeof(string), "FoliNumb", typeof(string), "AmountInvested", typeof(decimal),
                "UnitsInvested", typeof(decimal), "AvgCost", typeof(decimal), "AmountRealized", typeof(decimal), "Dividend", typeof(decimal),
                "BalanceUnits", typeof(decimal), "CurrNav", typeof(decimal), "MarketValue", typeof(decimal), "NettGainLoss", typeof(decimal),
                "XIRR", typeof(decimal), "GrouID", typeof(int), "GrouCode", typeof(string), "Grouname", typeof(string), "FoliID", typeof(int),
                "AMCID", typeof(int), "FundID", typeof(int), "ShorName", typeof(string), "membInde", typeof(short), "membID", typeof(int),
                "landLine", typeof(string), "Mobile", typeof(string), "BusiEmai", typeof(string), "ConsAddr", typeof(string),
                "MembXirr", typeof(decimal), "GroupXirr", typeof(decimal), "CurrNavDate", typeof(DateTime), "InvestedSince", typeof(DateTime),
                "DiviRe", typeof(decimal));
            foreach (Folio f in folios)
            {
                decimal invested = f.Invested, units = f.UnitsOf(Folio.InvestedTypes), value = Math.Round(f.MarketValue, 2);
                DataRow row = table.NewRow();
                row["Fund"] = f.FundShorName;
                row["FoliNumb"] = f.FolioNumber(showPartial);
                row["AmountInvested"] = invested;
                row["UnitsInvested"] = units;
                row["AvgCost"] = units == 0 ? 0 : Math.Round(invested / units, 4);
                row["AmountRealized"] = f.Realised;
                row["Dividend"] = f.DividendPaid;
                row["BalanceUnits"] = f.Units;
                row["CurrNav"] = f.NAV;
                row["MarketValue"] = value;
                row["NettGainLoss"] = value + f.Realised + f.DividendPaid - invested - Payable(f);
                row["XIRR"] = Xirr(calculateXIRR, new[] { f });
                row["GrouID"] = f.GrouID;
                row["GrouCode"] = f.GrouCode;
                row["Grouname"] = f.GrouName;
                row["FoliID"] = f.FoliID;
                row["AMCID"] = f.AMCID;
                row["FundID"] = f.FundID;
                row["ShorName"] = f.Investor;
                row["membInde"] = f.MembInde;
                row["membID"] = f.MembID;
                row["landLine"] = f.LandLine;
                row["Mobile"] = f.Mobile;
                row["BusiEmai"] = f.BusiEmai;
                row["ConsAddr"] = f.ConsAddr;
                row["MembXirr"] = Xirr(calculateXIRR, folios.Where(o => o.MembID == f.MembID));
                row["GroupXirr"] = Xirr(calculateXIRR, folios.Where(o => o.GrouID == f.GrouID));
                row["CurrNavDate"] = f.NAVDate.HasValue ? (object)f.NAVDate.Value : DBNull.Value;
                row["InvestedSince"] = f.Transactions[0].TranDate;
                row["DiviRe"] = f.DividendReinvested;
                table.Rows.Add(row);
            }
            return Members(table);
        }
    }

    /// <summary>
    /// The transactions of the folios of the groups in "TempGroup" (a view of LookUpID), or of the
    /// one folio in "TempFolio" (a view of FoliID), by member, fund and folio, oldest first: each
    /// with its amount and units as a credit when it adds units and a debit when it removes them
    /// or pays money out, and the units held after it. When "tranPeriodCheck" is true only those
    /// from "StartDate" to "EndDate" are listed. Each row carries its folio's latest NAV and, when
    /// "CalculateXIRR" is true, its XIRR.
    /// </summary>
    internal class FolioLedgerProcess : FolioReportProcess
    {
        internal FolioLedgerProcess(DataLib dataLib) : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            bool calculateXIRR = Convert.ToBoolean(parameters.Value("CalculateXIRR"));
            int showPartial = Convert.ToInt32(parameters.Value("ShowPartialFolioNo"));
            bool period = Convert.ToBoolean(parameters.Value("tranPeriodCheck"));
            DateTime start = period ? DateLibrary.Parse(Convert.ToString(parameters.Value("StartDate"))) : DateTime.MinValue;
            DateTime end = period ? DateLibrary.Parse(Convert.ToString(parameters.Value("EndDate"))) : DateTime.MaxValue;
            int foliID = Ids(parameters, "TempFolio", "FoliID").FirstOrDefault();
            DataTable table = Table("trandate", typeof(DateTime), "TranTypeDesc", typeof(string), "TradPric", typeof(decimal),
                "DebitAmount", typeof(decimal), "DebitUnits", typeof(decimal), "CreditAmount", typeof(decimal), "CreditUnits", typeof(decimal),
                "cbunits", typeof(decimal), "AMCShorName", typeof(string), "FundName", typeof(string), "FundID", typeof(int),
                "FoliNumb", typeof(string), "FoliID", typeof(int), "AMCID", typeof(int), "GrouCode", typeof(string), "GrouName", typeof(string),
                "MembInde", typeof(short), "ShorName", typeof(string), "Nav", typeof(decimal), "NavDate", typeof(DateTime),
                "XIRR", typeof(decimal), "MembID", typeof(int));
            foreach (Folio f in Folios(parameters, "TempGroup", foliID))
            {
                object xirr = Xirr(calculateXIRR, new[] { f });
                decimal balance = 0;
                foreach (Transaction t in f.Transactions)
                {
                    balance += t.Units * t.UnitSign;
                    if (t.TranDate < start || t.TranDate > end)
                        continue;
                    DataRow row = table.NewRow();
                    row["trandate"] = t.TranDate;
                    row["TranTypeDesc"] = t.TranTypeDesc;
                    row["TradPric"] = t.TradPric;
                    row[t.UnitSign > 0 ? "CreditAmount" : "DebitAmount"] = t.Amount;
                    // A reinvested dividend is paid out and put back in: its amount stands on both sides.
                    if (t.TranType == "DVR")
                        row["DebitAmount"] = t.Amount;
                    row[t.UnitSign > 0 ? "CreditUnits" : "DebitUnits"] = t.Units;
                    row["cbunits"] = balance;
                    row["AMCShorName"] = f.AMCShorName;
                    row["FundName"] = f.FundName;
                    row["FundID"] = f.FundID;
                    row["FoliNumb"] = f.FolioNumber(showPartial);
                    row["FoliID"] = f.FoliID;
                    row["AMCID"] = f.AMCID;
                    row["GrouCode"] = f.GrouCode;
                    row["GrouName"] = f.GrouName;
                    row["MembInde"] = f.MembInde;
                    row["ShorName"] = f.Investor;
                    row["Nav"] = f.NAV;
                    row["NavDate"] = f.NAVDate.HasValue ? (object)f.NAVDate.Value : DBNull.Value;
                    row["XIRR"] = xirr;
                    row["MembID"] = f.MembID;
                    table.Rows.Add(row);
                }
            }
            return Members(table);
        }
    }
}
