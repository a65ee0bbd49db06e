/*
 * Turns each group's folios into two kinds of report tables. The first process weights each fund's
 * latest disclosed holdings by the group's market value in that fund, and totals the result by
 * company and by sector. The second spreads each member's market value over the fund
 * sub-categories, one column each. Both read the database name from "AppDBName" and take group ids
 * from a parameter table through Ids. Both load folios with Portfolio.Load, and each returns its
 * finished tables through Members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;

namespace Bralerio.AppServices.Bridge.VMGold.MF
{
    /// <summary>
    /// The groups' money by company and by sector: each fund's latest disclosed holdings, a
    /// holding of PercHold% counting for PercHold% of the group's market value in that fund.
    /// PERCHOLD is the share of the group's whole market value. Rows per group, largest first,
    /// the first "ShowTop" of each table (all of them when it is 0).
    /// </summary>
    internal class AssetAllocationProcess : ReportProcess
    {
        internal AssetAllocationProcess(DataLib dataLib) : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            string db = Convert.ToString(parameters.Value("AppDBName"));
            int showTop = Convert.ToInt32(parameters.Value("ShowTop"));
            DataTable companies = new DataTable("CompanyWise");
            companies.Columns.Add("CompName", typeof(string));
            companies.Columns.Add("PERCHOLD", typeof(decimal));
            companies.Columns.Add("MarketValue", typeof(decimal));
            companies.Columns.Add("COMPID", typeof(int));
            companies.Columns.Add("GrouCode", typeof(string));
            companies.Columns.Add("GroupName", typeof(string));
            DataTable sectors = new DataTable("SectorWise");
            sectors.Columns.Add("Sector", typeof(string));
            sectors.Columns.Add("PERCHOLD", typeof(decimal));
            sectors.Columns.Add("MarketValue", typeof(decimal));
            sectors.Columns.Add("INDUID", typeof(int));
            sectors.Columns.Add("GrouCode", typeof(string));
            // Read once, before the group loop, and shared by every group. The correlated subquery
            // keeps only the rows at each fund's own latest AsOnDate, so funds disclosed on
            // different dates are still included.
            DataTable holdings = dataLib.GetDataTable(
                "SELECT h.FundID, h.CompID, c.CompName, s.InduSectID, s.InduSect, h.PercHold FROM " + db + ".FundHold h " +
                "JOIN " + db + ".CompMast c ON c.CompID = h.CompID JOIN " + db + ".InduSect s ON s.InduSectID = c.InduSectID " +
                "WHERE h.AsOnDate = (SELECT MAX(AsOnDate) FROM " + db + ".FundHold WHERE FundID = h.FundID)");
            foreach (int groupID in Ids(parameters, "TempCustomers", "GrouID"))
            {
                // Folios with no market value are dropped, so a group holding nothing adds no
                // rows.
                List<Folio> folios = Portfolio.Load(dataLib, db, groupID, 0).Where(f => f.MarketValue != 0).ToList();
                if (folios.Count == 0)
                    continue;
                decimal total = folios.Sum(f => f.MarketValue);
                // Several folios in one fund are summed, so each fund's holdings are weighted once
                // by the group's whole value in it.
                Dictionary<int, decimal> inFund = folios.GroupBy(f => f.FundID).ToDictionary(g => g.Key, g => g.Sum(f => f.MarketValue));
                // Holdings of funds the group does not hold are skipped. Example: 200,000 in a
                // fund holding a company at PercHold 4 gives 200,000 × 4 / 100 = 8,000.
                var weighted = holdings.Rows.Cast<DataRow>().Where(h => inFund.ContainsKey(Convert.ToInt32(h["FundID"])))
                    .Select(h => new
                    {
                        CompID = Convert.ToInt32(h["CompID"]), CompName = Convert.ToString(h["CompName"]),
                        InduID = Convert.ToInt32(h["InduSectID"]), Sector = Convert.ToString(h["InduSect"]),
                        Value = inFund[Convert.ToInt32(h["FundID"])] * Convert.ToDecimal(h["PercHold"]) / 100
                    }).ToList();
                // A company held through several funds sums over them. PERCHOLD divides by the
                // market value of every folio, including funds with no disclosed holdings.
                // Continuing the example, 8,000 of a 400,000 total gives 2.00. The group's code
                // and name come from its first folio.
                foreach (var company in Top(weighted.GroupBy(w => new { w.CompID, w.CompName }, w => w.Value), showTop))
                    companies.Rows.Add(company.Key.CompName, Math.Round(company.Sum() * 100 / total, 2), Math.Round(company.Sum(), 2),
                        company.Key.CompID, folios[0].GrouCode, folios[0].GrouName);
                foreach (var sector in Top(weighted.GroupBy(w => new { w.InduID, w.Sector }, w => w.Value), showTop))
                    sectors.Rows.Add(sector.Key.Sector, Math.Round(sector.Sum() * 100 / total, 2), Math.Round(sector.Sum(), 2),
                        sector.Key.InduID, folios[0].GrouCode);
            }
            return Members(companies, sectors);
        }

        /// <summary>
        /// Orders the groupings by their summed value, largest first. ShowTop 0 or below keeps them
        /// all; otherwise the first ShowTop are kept.
        /// </summary>
        private static IEnumerable<IGrouping<T, decimal>> Top<T>(IEnumerable<IGrouping<T, decimal>> groups, int showTop)
        {
            IEnumerable<IGrouping<T, decimal>> largestFirst = groups.OrderByDescending(g => g.Sum());
            return showTop > 0 ? largestFirst.Take(showTop) : largestFirst;
        }
    }

    /// <summary>
    /// One row per member of the groups in "DataViewGroups" holding folios: the group and the
    /// member, then the member's market value in each fund sub-category, one column each in
    /// FundSubCateID order named after it, then the member's total.
    /// </summary>
    internal class PortfolioExposureProcess : ReportProcess
    {
        /// <summary>
        /// The row's string columns. Their count is the index where the sub-category columns start.
        /// </summary>
        private static readonly string[] Leading = { "GrouCode", "GrouName", "Investor", "ConsAddr", "BusiEmai" };

        internal PortfolioExposureProcess(DataLib dataLib) : base(dataLib)
        {
        }

        public override DataMembers ProcessData(ProcessParameters parameters)
        {
            string db = Convert.ToString(parameters.Value("AppDBName"));
            DataTable subCategories = dataLib.GetDataTable("SELECT FundSubCateID, FundSubCateDesc FROM " + db + ".FundSubCate ORDER BY FundSubCateID");
            DataTable exposure = new DataTable("Exposure");
            foreach (string column in Leading)
                exposure.Columns.Add(column, typeof(string));
            // Columns are named by description, so two equal descriptions, or one equal to a
            // leading column or "Total", make Columns.Add throw.
            foreach (DataRow subCategory in subCategories.Rows)
                exposure.Columns.Add(Convert.ToString(subCategory["FundSubCateDesc"]), typeof(decimal));
            exposure.Columns.Add("Total", typeof(decimal));
            // Zero-value folios are not filtered here, so a member holding only those still gets a
            // row of zeros.
            foreach (int groupID in Ids(parameters, "DataViewGroups", "GrouID"))
                foreach (IGrouping<int, Folio> member in Portfolio.Load(dataLib, db, groupID, 0).GroupBy(f => f.MembID))
                {
                    Folio folio = member.First();
                    DataRow row = exposure.Rows.Add(folio.GrouCode, folio.GrouName, folio.Investor, folio.ConsAddr, folio.BusiEmai);
                    decimal total = 0;
                    for (int i = 0; i < subCategories.Rows.Count; i++)
                    {
                        int subCategoryID = Convert.ToInt32(subCategories.Rows[i]["FundSubCateID"]);
                        // Each cell is rounded before it is added to the total, so Total equals
                        // the sum of the shown cells. A folio whose sub-category has no row counts
                        // nowhere.
                        decimal value = Math.Round(member.Where(f => f.FundSubCateID == subCategoryID).Sum(f => f.MarketValue), 2);
                        // Position-based, since the columns were added in the same order as the
                        // sub-category rows.
                        row[Leading.Length + i] = value;
                        total += value;
                    }
                    row["Total"] = total;
                }
            return Members(exposure);
        }
    }
}
