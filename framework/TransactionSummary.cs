using System;
using System.Data;
using System.Linq;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

namespace Bralerio.AppServices.Bridge.VMGold.MF
{
    /// <summary>
    /// REClient.Revml, the portfolio transaction summary: a row per folio of the "TempCustomers"
    /// groups with its amounts summed by kind of transaction, its net current investment, units,
    /// latest NAV and market value.
    /// </summary>
    internal class TransactionSummaryProcess : ReportProcess
    {
        internal TransactionSummaryProcess(DataLib dataLib)
            : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            int showPartial = Convert.ToInt32(parameters.Value("ShowPartialFolioNo"));
            DataTable table = NewTable();
            foreach (Folio folio in Folios(parameters, "TempCustomers", 0))
                AddRow(table, folio, showPartial);
            return Members(table);
        }

        internal static DataTable NewTable()
        {
            DataTable table = new DataTable("TransactionSummary");
            table.Columns.Add("GrouID", typeof(int));
            table.Columns.Add("GrouCode", typeof(string));
            table.Columns.Add("GrouName", typeof(string));
            table.Columns.Add("MembInde", typeof(short));
            table.Columns.Add("MembID", typeof(int));
            table.Columns.Add("Investor", typeof(string));
            table.Columns.Add("FoliID", typeof(int));
            table.Columns.Add("AMCID", typeof(int));
            table.Columns.Add("FundID", typeof(int));
            table.Columns.Add("FundShorName", typeof(string));
            table.Columns.Add("FoliNumb", typeof(string));
            table.Columns.Add("ConsAddr", typeof(string));
            table.Columns.Add("DefaLandLine", typeof(string));
            table.Columns.Add("DefaMobi", typeof(string));
            table.Columns.Add("BusiEmai", typeof(string));
            foreach (string amount in new[] { "IAAmount", "SIPAmount", "InAdjAmount", "RedempAmount", "SWPAmount", "OutAdjAmount",
                "SInAmount", "SOutAmount", "DiviReinAmount", "DiviPayAmount", "NetCurrInv", "Units", "Nav", "MarVal" })
                table.Columns.Add(amount, typeof(decimal));
            table.Columns.Add("TranDate", typeof(DateTime));
            table.Columns.Add("Fund Name", typeof(string));
            table.Columns.Add("Folio Numb", typeof(string));
            return table;
        }

        /// <summary>
        /// The folio's row. Initial/additional purchases are PUR and ADD; the net current investment
        /// is the money put in less the money taken out (Folio.Invested - Folio.Realised);
        /// TranDate, shown as "invested since", is the folio's first transaction date.
        /// </summary>
        internal static void AddRow(DataTable table, Folio folio, int showPartial)
        {
            table.Rows.Add(folio.GrouID, folio.GrouCode, folio.GrouName, folio.MembInde, folio.MembID, folio.Investor, folio.FoliID, folio.AMCID,
                folio.FundID, folio.FundShorName, folio.FolioNumber(showPartial), folio.ConsAddr, folio.LandLine, folio.Mobile, folio.BusiEmai,
                folio.Amount("PUR", "ADD"), folio.Amount("SIP"), folio.Amount("ADI"), folio.Amount("RED"), folio.Amount("SWP"), folio.Amount("ADO"),
                folio.Amount("SWI"), folio.Amount("SWO"), folio.DividendReinvested, folio.DividendPaid, folio.Invested - folio.Realised,
                folio.Units, folio.NAV, folio.MarketValue,
                folio.Transactions.Count == 0 ? (object)DBNull.Value : folio.Transactions.First().TranDate, folio.FundName, folio.FoliNumb);
        }
    }
}
