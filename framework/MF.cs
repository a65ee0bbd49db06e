using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.Bridge.VMGold.MF;

namespace Bralerio.Shared.VMGold.MF
{
    /// <summary>
    /// The report processes of the investor reports.
    /// </summary>
    public enum REClient
    {
        PortfolioValWeb,
        GainLoss,
        FolioLedger,
        Revml,
        ShortTermGainLoss,
        AssetAllocation,
        PortfolioExposure
    }
}

namespace Bralerio.AppServices.BridgeFactory.VMGold.MF
{
    public class MFREClientBridgeFactory
    {
        private readonly DataLib dataLib;

        public MFREClientBridgeFactory(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public IReportProcess GetMFREClientBridge(Bralerio.Shared.VMGold.MF.REClient client)
        {
            switch (client)
            {
                case Bralerio.Shared.VMGold.MF.REClient.Revml:
                    return new TransactionSummaryProcess(dataLib);
                case Bralerio.Shared.VMGold.MF.REClient.ShortTermGainLoss:
                    return new ShortTermGainLossProcess(dataLib);
                case Bralerio.Shared.VMGold.MF.REClient.PortfolioValWeb:
                    return new PortfolioValuationProcess(dataLib);
                case Bralerio.Shared.VMGold.MF.REClient.GainLoss:
                    return new GainLossProcess(dataLib);
                case Bralerio.Shared.VMGold.MF.REClient.FolioLedger:
                    return new FolioLedgerProcess(dataLib);
                case Bralerio.Shared.VMGold.MF.REClient.AssetAllocation:
                    return new AssetAllocationProcess(dataLib);
                case Bralerio.Shared.VMGold.MF.REClient.PortfolioExposure:
                    return new PortfolioExposureProcess(dataLib);
                default:
                    throw new ArgumentException("No report process for " + client);
            }
        }
    }
}

namespace Bralerio.AppServices.Bridge.VMGold.MF
{
    /// <summary>
    /// A report process on the DataLib's connection, with the parameter readings they share.
    /// </summary>
    internal abstract class ReportProcess : IReportProcess
    {
        protected readonly DataLib dataLib;

        protected ReportProcess(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public abstract DataMembers ProcessData(ProcessParameters parameters);

        /// <summary>
        /// The ids in a column of a DataView parameter (e.g. the groups of "TempCustomers").
        /// </summary>
        protected static List<int> Ids(ProcessParameters parameters, string name, string column)
        {
            List<int> ids = new List<int>();
            DataView view = parameters.Value(name) as DataView;
            if (view != null)
                foreach (DataRowView row in view)
                    ids.Add(Convert.ToInt32(row[column]));
            return ids;
        }

        /// <summary>
        /// The folios of the groups in the LookUpID column of the DataView parameter groups, or
        /// only the folio foliID when it is not 0.
        /// </summary>
        protected List<Folio> Folios(ProcessParameters parameters, string groups, int foliID)
        {
            string db = Convert.ToString(parameters.Value("AppDBName"));
            List<Folio> folios = new List<Folio>();
            foreach (int groupID in Ids(parameters, groups, "LookUpID"))
                folios.AddRange(Portfolio.Load(dataLib, db, groupID, foliID));
            return folios;
        }

        /// <summary>
        /// The tables as the one data member of the result; no data member when they hold no row.
        /// </summary>
        protected static DataMembers Members(params DataTable[] tables)
        {
            DataSet set = new DataSet();
            foreach (DataTable table in tables)
                set.Tables.Add(table);
            DataMembers members = new DataMembers();
            if (tables.Any(t => t.Rows.Count > 0))
                members.Add(new DataMember(set));
            return members;
        }
    }
}
