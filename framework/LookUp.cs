/*
 * Lookup bridges that return reference data as DataTables. Each factory hands out a private nested
 * bridge built on its own DataLib, so callers reach the bridges only through ILookUpBridge. The
 * first bridge always reads the members of a group from the database that CustMast names for the
 * sub-domain in DataLib.DBInUse. The second serves the MFLookUpType lookups, and only one of them
 * reads a parameter.
 */
using System;
using System.Data;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.MF;

namespace Bralerio.AppServices.IBridge.VMGold.LookUp
{
    public interface ILookUpBridge
    {
        /// <summary>
        /// Takes the lookUpType but does not read it; every call runs the group-members query.
        /// </summary>
        DataTable LookUpData(LookUpType lookUpType, DBParameters parameters);
    }
}

namespace Bralerio.AppServices.BridgeFactory.VMGold.LookUp
{
    using Bralerio.AppServices.IBridge.VMGold.LookUp;

    public class LookUpBridgeFactory
    {
        private readonly DataLib dataLib;

        public LookUpBridgeFactory(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public ILookUpBridge GetLookUpBridge()
        {
            return new LookUpBridge(dataLib);
        }

        /// <summary>
        /// Each bridge holds the DataLib of the factory that made it, so its queries run on that
        /// factory's connection.
        /// </summary>
        private class LookUpBridge : ILookUpBridge
        {
            private readonly DataLib dataLib;

            internal LookUpBridge(DataLib dataLib)
            {
                this.dataLib = dataLib;
            }

            /// <summary>
            /// GroupMembers: the members of @GrouID in the database of the distributor in use
            /// (DataLib.DBInUse); @Profile 0 gives their ids, 1 their whole profile.
            /// </summary>
            public DataTable LookUpData(LookUpType lookUpType, DBParameters parameters)
            {
                // The first of two round trips: it resolves the distributor's database from
                // CustMast before the member query can name it.
                string dbName = Convert.ToString(dataLib.ExecuteScalar("SELECT CustomerDatabase FROM CustMast WHERE SubDomainName = @SubDomainName",
                    new DBParameter("@SubDomainName", dataLib.DBInUse)));
                object groupID = parameters.Find(p => p.Name == "@GrouID").Value;
                // A @Profile of 0 gives the two-column id list; any other value gives the
                // 13-column profile.
                string columns = Convert.ToInt32(parameters.Find(p => p.Name == "@Profile").Value) == 0 ? "MembID, CreaOn"
                    : "MembID, GrouID, MembInde, ShorName, CreaOn, Salutation, FullName, BirtDate, PAN, PersMobi, BusiMobi, PersEmai, BusiEmai";
                // The database name becomes part of the SQL text, while the group id stays a bound
                // parameter.
                return dataLib.GetDataTable("SELECT " + columns + " FROM " + dbName + ".MembMast WHERE GrouID = @GrouID ORDER BY MembInde",
                    new DBParameter("@GrouID", groupID));
            }
        }
    }
}

namespace Bralerio.Shared.VMGold.MF
{
    public enum MFLookUpType
    {
        MFComparisionPeriod,
        GroupIDandGroupName,
        /// <summary>
        /// Also the lookup that LookUpData falls back to for any value it does not match.
        /// </summary>
        FinancialYear
    }
}

namespace Bralerio.AppServices.IBridge.VMGold.MF
{
    public interface ILookUpBridge
    {
        DataTable LookUpData(MFLookUpType lookUpType, DBParameters parameters);
        /// <summary>
        /// Runs the two-argument overload with an empty DBParameters. That suits only the lookups
        /// that read no parameter.
        /// </summary>
        DataTable LookUpData(MFLookUpType lookUpType);
    }
}

namespace Bralerio.AppServices.BridgeFactory.VMGold.MF
{
    using Bralerio.AppServices.IBridge.VMGold.MF;

    public class LookUpBridgeFactory
    {
        private readonly DataLib dataLib;

        public LookUpBridgeFactory(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public ILookUpBridge GetLookUpBridge()
        {
            return new LookUpBridge(dataLib);
        }

        private class LookUpBridge : ILookUpBridge
        {
            private readonly DataLib dataLib;

            internal LookUpBridge(DataLib dataLib)
            {
                this.dataLib = dataLib;
            }

            /// <summary>
            /// MFComparisionPeriod: the periods funds are ranked by; GroupIDandGroupName: the
            /// benchmarks of the AppDBName database (BencID, BencShorName); FinancialYear: the
            /// financial years, newest first.
            /// </summary>
            public DataTable LookUpData(MFLookUpType lookUpType, DBParameters parameters)
            {
                // Any value other than the first two, FinancialYear included, falls to the
                // financial-year query.
                switch (lookUpType)
                {
                    case MFLookUpType.MFComparisionPeriod:
                        return dataLib.GetDataTable("SELECT LookupID, LookupDescription FROM CompPeri ORDER BY Sequence");
                    case MFLookUpType.GroupIDandGroupName:
                        // The "AppDBName" parameter has no @ and is never bound. Its value becomes
                        // the database qualifier in the SQL text.
                        return dataLib.GetDataTable("SELECT BencID, BencShorName FROM " + parameters.Find(p => p.Name == "AppDBName").Value + ".BencMast ORDER BY BencShorName");
                    default:
                        return dataLib.GetDataTable("SELECT FinancialYear, StartDate, EndDate FROM FinaYear ORDER BY StartDate DESC");
                }
            }

            public DataTable LookUpData(MFLookUpType lookUpType)
            {
                return LookUpData(lookUpType, new DBParameters());
            }
        }
    }
}
