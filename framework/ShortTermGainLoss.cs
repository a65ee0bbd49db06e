using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

[assembly: InternalsVisibleTo("Tests")]

namespace Bralerio.AppServices.Bridge.VMGold.MF
{
    /// <summary>
    /// REClient.ShortTermGainLoss: the capital gains of the "TempCustomers" groups' redemptions,
    /// SWPs and switches out from "StartDate" to "EndDate" (dd/MM/yyyy). The units each sale takes
    /// out are matched first in, first out against the purchase lots still held; each match is a
    /// row whose gain is long term when the units were held more than 365 days.
    /// </summary>
    internal class ShortTermGainLossProcess : ReportProcess
    {
        internal static readonly string[] SaleTypes = { "RED", "SWP", "SWO" };

        internal ShortTermGainLossProcess(DataLib dataLib)
            : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            DateTime start = DateLibrary.Parse(Convert.ToString(parameters.Value("StartDate")));
            DateTime end = DateLibrary.Parse(Convert.ToString(parameters.Value("EndDate")));
            int showPartial = Convert.ToInt32(parameters.Value("ShowPartialFolioNo"));
            DataTable table = NewTable();
            foreach (Folio folio in Folios(parameters, "TempCustomers", 0))
                AddRows(table, folio, start, end, showPartial);
            return Members(table);
        }

        internal static DataTable NewTable()
        {
            DataTable table = new DataTable("ShortTermGainLoss");
            table.Columns.Add("MembID", typeof(int));
            table.Columns.Add("MembInde", typeof(short));
            table.Columns.Add("ShorName", typeof(string));
            table.Columns.Add("GrouCode", typeof(string));
            table.Columns.Add("GrouName", typeof(string));
            table.Columns.Add("FoliNumb", typeof(string));
            table.Columns.Add("FundID", typeof(int));
            table.Columns.Add("Fund", typeof(string));
            table.Columns.Add("RedemDate", typeof(DateTime));
            table.Columns.Add("TranID", typeof(int));
            table.Columns.Add("RedemAmount", typeof(decimal));
            table.Columns.Add("RedemUnits", typeof(decimal));
            table.Columns.Add("SaleRate", typeof(decimal));
            table.Columns.Add("PurcDate", typeof(DateTime));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("PurcUnit", typeof(decimal));
            table.Columns.Add("PurcRate", typeof(decimal));
            table.Columns.Add("LongTerm", typeof(int));
            table.Columns.Add("ShortTerm", typeof(int));
            table.Columns.Add("landLine", typeof(string));
            table.Columns.Add("Mobile", typeof(string));
            table.Columns.Add("ConsAddr", typeof(string));
            table.Columns.Add("BusiEmai", typeof(string));
            table.Columns.Add("FoliID", typeof(int));
            table.Columns.Add("STT", typeof(decimal));
            table.Columns.Add("Days", typeof(int));
            table.Columns.Add("GrouID", typeof(int));
            return table;
        }

        /// <summary>
        /// Walks the folio's transactions oldest first: units coming in open a lot, units going out
        /// use up the oldest lots. A sale dated from start to end adds a row per lot it uses, with
        /// that part's share of the sale's amount and STT and of the lot's amount; the gain (sale
        /// share less purchase share, in whole rupees) goes to LongTerm when the lot was held more
        /// than 365 days, else to ShortTerm.
        /// </summary>
        internal static void AddRows(DataTable table, Folio folio, DateTime start, DateTime end, int showPartial)
        {
            Queue<Transaction> lots = new Queue<Transaction>();
            // The units of the oldest lot not sold yet.
            decimal held = 0;
            foreach (Transaction t in folio.Transactions)
            {
                if (t.UnitSign > 0)
                {
                    if (lots.Count == 0)
                        held = t.Units;
                    lots.Enqueue(t);
                    continue;
                }
                if (t.UnitSign == 0)
                    continue;
                bool reported = Array.IndexOf(SaleTypes, t.TranType) >= 0 && t.TranDate >= start && t.TranDate <= end;
                decimal left = t.Units;
                while (left > 0 && lots.Count > 0)
                {
                    Transaction lot = lots.Peek();
                    decimal units = Math.Min(left, held);
                    left -= units;
                    held -= units;
                    if (held == 0)
                    {
                        lots.Dequeue();
                        if (lots.Count > 0)
                            held = lots.Peek().Units;
                    }
                    if (!reported)
                        continue;
                    decimal sale = Math.Round(t.Amount * units / t.Units, 2);
                    decimal cost = Math.Round(lot.Amount * units / lot.Units, 2);
                    int days = (t.TranDate - lot.TranDate).Days;
                    int gain = (int)Math.Round(sale - cost, 0);
                    table.Rows.Add(folio.MembID, folio.MembInde, folio.Investor, folio.GrouCode, folio.GrouName, folio.FolioNumber(showPartial),
                        folio.FundID, folio.FundShorName, t.TranDate, t.TranID, sale, units, t.TradPric, lot.TranDate, cost, units,
                        lot.TradPric, days > 365 ? (object)gain : DBNull.Value, days > 365 ? DBNull.Value : (object)gain,
                        folio.LandLine, folio.Mobile, folio.ConsAddr, folio.BusiEmai, folio.FoliID, Math.Round(t.STT * units / t.Units, 2),
                        days, folio.GrouID);
                }
            }
        }
    }
}
