/*
 * Shared helpers for the mutual fund report pages: mapping report numbers to page files, reading
 * and storing a group's default report view, building member user IDs and spelling rupee amounts
 * in words. Each bridge-backed method creates a CreateDataConfig, gets a CommonLib bridge from
 * GetBridgeObject, makes one call and disposes the config in finally. The member lookups go
 * through GetDataConfigObject instead, which keeps the config in the dataconfig field so the
 * caller can dispose it after the query. FillCombo, GetPageName and GetPageIndex share one report
 * numbering from 0 to 8. GetAmountInWords fills the word tables before any recursive spelling
 * runs.
 */
#region :References

using System;
using System.Configuration;
using System.Web;
using System.Collections;
using System.Data;

//FRAMEWORK BRIDGE REFERENCE
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using Bralerio.AppServices.BridgeFactory.VMGold;
using Bralerio.AppServices.BridgeFactory.VMGold.LookUp;
using Bralerio.AppServices.IBridge.VMGold.LookUp;
using Bralerio.Shared;
using Bralerio.Web.UI.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MFWE;
using Bralerio.AppServices.IBridge.VMGold.MFWE;
//WEB ACCESSLAYER
using Bralerio.Shared.Web.VMGold;
using System.Runtime.CompilerServices;

#endregion :End References

namespace Bralerio.Web.UI.MF
{
    #region CommonFunction
    /// <summary>
    /// Provides Common methods 
    /// </summary>
    internal class CommonFunctions
    {
        /// <summary>
        /// Words for 1 to 19, keyed by the number; PopulateHashTables fills it, and
        /// ConvertAmountInWords reads it, so the tables must be filled first.
        /// </summary>
        private Hashtable oneTo19 = null;
        /// <summary>
        /// Tens words keyed by the tens digit 2 to 9, so 70 reads key 7; filled together with
        /// oneTo19.
        /// </summary>
        private Hashtable twentyTo90 = null;
        /// <summary>
        /// Holds the CreateDataConfig from the latest GetDataConfigObject call, so the member
        /// lookup methods can dispose it after their query.
        /// </summary>
        private CreateDataConfig dataconfig = null;

        #region Constructor
        internal CommonFunctions()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the bridge's last NAV date for the database as a string; the data config is
        /// created for this call and disposed in finally, whether the bridge call returns or
        /// throws.
        /// </summary>
        internal string GetLastNAV(String dbNAme)
        {
            CreateDataConfig objDataConfig = null;
            try
            {
                objDataConfig = new CreateDataConfig();
                ICommonLibBridge objICommonLibBridge = (ICommonLibBridge)GetBridgeObject(objDataConfig, BridgeFactoryClassList.CommonLibBridge);
                return Convert.ToString(objICommonLibBridge.GetLastNAVDate
                                              (Convert.ToString(dbNAme)));
            }
            catch
            {
                throw;
                
            }
            finally
            {
                if (objDataConfig != null)
                {
                    objDataConfig.DisposeDataConfigObject();
                }
            }
        }

        /// <summary>
        /// Builds the report list for a drop-down. Each ReportNo is the index that GetPageName
        /// turns into a page, e.g. 3 gives FolioLedgerReport.aspx, and 0 ("Other Reports") gives
        /// the valuation page.
        /// </summary>
        internal DataTable FillCombo()
        {
            DataTable oDt = new DataTable();
            DataRow oDr = null;
            oDt.Columns.Add("ReportNo", typeof(int));
            oDt.Columns.Add("ReportName", typeof(string));
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 0;
            oDr["ReportName"] = "Other Reports";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 1;
            oDr["ReportName"] = "Fund Performance";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 2;
            oDr["ReportName"] = "Portfolio Gain-Loss Report";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 3;
            oDr["ReportName"] = "Folio Ledger Report";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 4;
            oDr["ReportName"] = "Portfolio Asset Allocation";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 5;
            oDr["ReportName"] = "Portfolio Exposure";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 6;
            oDr["ReportName"] = "Portfolio Valuation";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 7;
            oDr["ReportName"] = "Portfolio Transaction Summary";
            oDt.Rows.Add(oDr);
            oDr = oDt.NewRow();
            oDr["ReportNo"] = 8;
            oDr["ReportName"] = "Long/Short term gain/loss report";
            oDt.Rows.Add(oDr);
            return oDt;

        }


        /// <summary>
        /// Same create, call and dispose pattern as GetLastNAV, passing the group ID through to the
        /// bridge's ticker lookup.
        /// </summary>
        internal string GetNAVTicker(string dbName, int groupID)
        {
            CreateDataConfig objDataConfig = null;
            try
            {
                objDataConfig = new CreateDataConfig();
                ICommonLibBridge objICommonLibBridge = (ICommonLibBridge)GetBridgeObject(objDataConfig, BridgeFactoryClassList.CommonLibBridge);
                return objICommonLibBridge.GetNAVTicker(dbName, groupID);
            }
            catch
            {
                throw;

            }
            finally
            {
                if (objDataConfig != null)
                {
                    objDataConfig.DisposeDataConfigObject();
                }
            }
        }


        internal string GetDataLastUpdatedOn(string dbName)
        {
            return "";
        }
        
        /// <summary>
        /// Reads the group's stored default view index from the bridge and turns it into a page
        /// file name through GetPageName; an index outside 0 to 8 gives an empty string.
        /// </summary>
        internal string GetDefualtViewPage(string dbName, int grouID)
        {
            CreateDataConfig objDataConfig = null;
            try
            {
                objDataConfig = new CreateDataConfig();
                ICommonLibBridge objICommonLibBridge = (ICommonLibBridge)GetBridgeObject(objDataConfig, BridgeFactoryClassList.CommonLibBridge);
                int pageIndex = objICommonLibBridge.GetDefaultView(dbName, grouID);
                return GetPageName(pageIndex);
            }
            catch
            {
                throw;

            }
            finally
            {
                if (objDataConfig != null)
                {
                    objDataConfig.DisposeDataConfigObject();
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Indexes 0 and 6 both give the valuation page; any other index not listed leaves the
        /// empty default.
        /// </summary>
        internal string GetPageName(int pageIndex)
        {
            string StrPageName = "";

            switch (pageIndex)
            {
                case 1:
                    {
                        StrPageName = "FundPerformanceReport.aspx";
                        break;
                    }
                case 2:
                    {
                        StrPageName = "GainLossReport.aspx";
                        break;
                    }
                case 3:
                    {
                        StrPageName = "FolioLedgerReport.aspx";
                        break;
                    }
                case 4:
                    {
                        StrPageName = "PortfolioAssetAllocationReport.aspx";
                        break;
                    }
                case 5:
                    {
                        StrPageName = "PortfolioExposureReport.aspx";
                        break;
                    }
                case 0:
                case 6:
                    {
                        StrPageName = "PortfolioValuationReport.aspx";
                        break;
                    }
                case 7:
                    {
                        StrPageName = "PortfolioTransactionSummaryReport.aspx";
                        break;
                    }
                case 8:
                    {
                        StrPageName = "ShortTermGainLoss.aspx";
                        break;
                    }
            }
            return StrPageName;
        }

        /// <summary>
        /// Reverse of GetPageName, keyed by short page names rather than file names; an unknown
        /// name returns 0. Example: "PortfolioSummary" gives 6, which GetPageName maps to
        /// PortfolioValuationReport.aspx.
        /// </summary>
        internal int GetPageIndex(string pageName)
        {
            int pageIndex = 0;
            switch (pageName)
            {
                case "FundPerformance":
                    {
                        pageIndex = 1;
                        break;
                    }
                case "GainLoss":
                    {
                        pageIndex = 2;
                        break;
                    }
                case "FolioLedger":
                    {
                        pageIndex = 3;
                        break;
                    }
                case "PortfolioAssetAllocation":
                    {
                        pageIndex = 4;
                        break;
                    }
                case "PortfolioExposure":
                    {
                        pageIndex = 5;
                        break;
                    }
                case "PortfolioSummary":
                    {
                        pageIndex = 6;
                        break;
                    }
                case "PortfolioTransactionSummary":
                    {
                        pageIndex = 7;
                        break;
                    }
                case "ShortTermGainLoss":
                    {
                        pageIndex = 8;
                        break;
                    }
            }
            return pageIndex;
        }
       
        /// <summary>
        /// The page name becomes an index first, so a name GetPageIndex does not know is checked
        /// against the store as index 0.
        /// </summary>
        internal bool isCurrentPageDefault(string pageName, string dbName, int grouID)
        {
            CreateDataConfig objDataConfig = null;
            try
            {
                objDataConfig = new CreateDataConfig();
                int pageIndex = GetPageIndex(pageName);
                ICommonLibBridge objICommonLibBridge = (ICommonLibBridge)GetBridgeObject(objDataConfig, BridgeFactoryClassList.CommonLibBridge);
                return objICommonLibBridge.CheckDefaultPage(dbName, grouID, pageIndex);
            }
            catch
            {
                throw;

            }
            finally
            {
                if (objDataConfig != null)
                {
                    objDataConfig.DisposeDataConfigObject();
                }
            }
        }

        /// <summary>
        /// defaView goes to the bridge unchanged; GetDefualtViewPage later maps the stored value
        /// back to a page through GetPageName.
        /// </summary>
        internal bool UpdateDefaultViewPage(string dbName, int grouID, int defaView)
        {
            CreateDataConfig objDataConfig = null;
            try
            {
                objDataConfig = new CreateDataConfig();
                ICommonLibBridge objICommonLibBridge = (ICommonLibBridge)GetBridgeObject(objDataConfig, BridgeFactoryClassList.CommonLibBridge);
                return objICommonLibBridge.UpdateDefaultPage(dbName, grouID, defaView);
            }
            catch
            {
                throw;

            }
            finally
            {
                if (objDataConfig != null)
                {
                    objDataConfig.DisposeDataConfigObject();
                }
            }
        }

        /// <summary>
        /// Wraps the config's data object in an MFWE bridge factory and returns the requested
        /// bridge as object, which callers cast (every caller here asks for CommonLibBridge and
        /// casts to ICommonLibBridge). Only the factory reference is dropped here; disposing the
        /// config is left to the caller.
        /// </summary>
        internal object GetBridgeObject(CreateDataConfig createDataConfig, BridgeFactoryClassList factoryClassList)
        {
            MFWEBridgeFactory mFWEBridgeFactory = null;
            try
            {
                mFWEBridgeFactory = new MFWEBridgeFactory(createDataConfig.GetDataConfigObject());
                return mFWEBridgeFactory.GetBridgeObject(factoryClassList);
            }
            catch
            {
                throw;
            }
            finally { mFWEBridgeFactory = null; }
        }

        /// <summary>
        /// Each call replaces the dataconfig field; its callers dispose it once the lookup is done.
        /// </summary>
        private DataLib GetDataConfigObject()
        {
            dataconfig = new CreateDataConfig();
            return dataconfig.GetDataConfigObject();
        }
        #endregion

        #region RNA Changes

        /// <summary>
        /// Looks up the session group's members with profile 0 and builds the user ID from the
        /// first row only, so the lookup must return at least one row. It returns the user ID and
        /// the decrypted distributor code; the second slot stays null when the DistributorCode
        /// setting is empty.
        /// </summary>
        internal System.String[] GetMembDetail()
        {
            string StrGroupID = "";
            string StrDisID = "";
            string StrMembID = "";
            WebLibrary objWebLibrary = null;
            DateTime dtCreatedDt;
            string[] strArr = new string[2];
            objWebLibrary = new WebLibrary();
            StrGroupID = System.Convert.ToString(System.Web.HttpContext.Current.Session[SessionVariables.GroupID]);
            DataTable dtLookUpdata = new DataTable();
            DBParameters objDBParameters = new DBParameters();
            objDBParameters.Add(new DBParameter("@GrouID", StrGroupID));
            objDBParameters.Add(new DBParameter("@Profile", 0));
            ILookUpBridge objLookUpBridge = null;
            // GetDataConfigObject stores the new config in dataconfig, which is disposed just
            // after the lookup below.
            LookUpBridgeFactory objLookUpBridgeFactory = new LookUpBridgeFactory(GetDataConfigObject());
            objLookUpBridge = objLookUpBridgeFactory.GetLookUpBridge();
            dtLookUpdata = objLookUpBridge.LookUpData(LookUpType.GroupMembers, objDBParameters);
            dataconfig.DisposeDataConfigObject();
            StrMembID = dtLookUpdata.Rows[0]["MembID"].ToString();
            dtCreatedDt = Convert.ToDateTime(dtLookUpdata.Rows[0]["CreaOn"]);
            // The user ID is "PG", then the four-digit year and two-digit month of CreaOn, then
            // the member ID padded to seven digits; e.g. month 3 and member 42 give "PG" + year +
            // "03" + "0000042".
            strArr[0] = "PG" + dtCreatedDt.Year + dtCreatedDt.Month.ToString("00") + Convert.ToInt32(StrMembID).ToString("0000000");
            System.Web.HttpContext.Current.Session.Add("MembID", StrMembID);
            StrDisID = System.Configuration.ConfigurationSettings.AppSettings["DistributorCode"];
            if (!String.IsNullOrEmpty(StrDisID))
            {
                strArr[1] = objWebLibrary.Decrypt(StrDisID);
            }
            // The session receives the distributor code as read from config, not the decrypted
            // value returned in the array.
            System.Web.HttpContext.Current.Session.Add("DistributorCode", StrDisID);
            return strArr;
        }

        /// <summary>
        /// Runs the same lookup with profile 1 and returns every member row with an added UserID
        /// column, built by the rule in GetMembDetail. dataconfig is disposed in finally even when
        /// the lookup or a row conversion throws.
        /// </summary>
        internal DataTable GetGroupMembersDetail()
        {
            string StrGroupID = "";
            DataTable dtLookUpdata = null;
            DataColumn dcUserID = null;

            try
            {
                StrGroupID = System.Convert.ToString(System.Web.HttpContext.Current.Session[SessionVariables.GroupID]);
                DBParameters objDBParameters = new DBParameters();
                objDBParameters.Add(new DBParameter("@GrouID", StrGroupID));
                objDBParameters.Add(new DBParameter("@Profile", 1));

                ILookUpBridge objLookUpBridge = null;
                LookUpBridgeFactory objLookUpBridgeFactory = new LookUpBridgeFactory(GetDataConfigObject());
                objLookUpBridge = objLookUpBridgeFactory.GetLookUpBridge();
                dtLookUpdata = objLookUpBridge.LookUpData(LookUpType.GroupMembers, objDBParameters);

                dcUserID = new DataColumn("UserID", typeof(string));
                dtLookUpdata.Columns.Add(dcUserID);
                DateTime dtCreatedDt;
                foreach (DataRow row in dtLookUpdata.Rows)
                {
                    dtCreatedDt = Convert.ToDateTime(row["CreaOn"]);
                    row["UserID"] = "PG" + dtCreatedDt.Year + dtCreatedDt.Month.ToString("00") + Convert.ToInt32(row["MembId"]).ToString("0000000");
                }

            }
            catch
            {
                throw;
            }
            finally
            {
                // dataconfig can still be null here on a fresh instance if the session read or
                // parameter setup threw before GetDataConfigObject ran.
                if (dataconfig != null)
                {
                    dataconfig.DisposeDataConfigObject();
                }
            }
            return dtLookUpdata;

        }
        #endregion
        /// <summary>
        /// Reads the encrypted ShowPartialFolioNo setting, decrypts it and converts it to a
        /// character count; a missing or empty setting gives 0.
        /// </summary>
        internal int ShowPartialFolioNo()
        {
            int NumChars = 0;
            WebLibrary objWebLibrary = null;
            objWebLibrary = new WebLibrary();
            if (ConfigurationSettings.AppSettings["ShowPartialFolioNo"] != null && ConfigurationSettings.AppSettings["ShowPartialFolioNo"] != "")
            {
                NumChars = Convert.ToInt16(DBLibrary.IsNull(objWebLibrary.Decrypt(ConfigurationSettings.AppSettings["ShowPartialFolioNo"].Trim()), typeof(System.Int16), 0));
            }
            return NumChars;
        }

        #region Convert Numbers to Words

        /// <summary>
        /// Rounds to paise, spells the whole rupees and, if there is a fraction, the paise after "
        /// and ", then wraps the words in "Rupees ... only". Example: 12.5 gives iAmount 12 and
        /// decAmount 0.5, so the words for 12, " and ", the words for 50 and "paise".
        /// </summary>
        internal string  GetAmountInWords(double amountToConvert)
        {
            int iAmount = 0, iStart = 0;
            double decAmount = 0;
            string Result = "";
            try
            {
                amountToConvert = Math.Round(amountToConvert, 2);
                // The tables are rebuilt on every call, and ConvertAmountInWords depends on them.
                PopulateHashTables();

                if (amountToConvert != Math.Floor(amountToConvert))
                {
                    // Convert.ToInt32 throws OverflowException for amounts above int.MaxValue, so
                    // only amounts that fit an int can be spelled.
                    iAmount = Convert.ToInt32(Math.Floor(amountToConvert));
                    iStart = amountToConvert.ToString().Trim().IndexOf(".");
                    decAmount = amountToConvert - iAmount;
                    Result = ConvertAmountInWords(iAmount);

                    if (decAmount > 0)
                    {
                        // Convert.ToInt32 rounds to the nearest integer, so subtraction residue
                        // such as 6.9999... for seven paise still becomes 7.
                        Result = Result + " and " + ConvertAmountInWords(Convert.ToInt32(decAmount * 100)) + "paise";
                    }
                }
                else
                {
                    // A whole amount has no paise part; 0 yields no number words between "Rupees"
                    // and "only".
                    iAmount = Convert.ToInt32(amountToConvert);
                    Result = ConvertAmountInWords(iAmount);
                }

                return "Rupees " + Result.Trim() +" only";
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Spells in Indian grouping by recursion: it splits off the highest group (hundred,
        /// thousand, lakh, crore) and spells the quotient and the remainder separately. 0,
        /// negatives and values above 999999999 match no range and return "", which is also how a
        /// zero remainder adds nothing. Example: 250000 gives quotient 2, "lakhs", then remainder
        /// 50000 as fifty thousand.
        /// </summary>
        private string ConvertAmountInWords(int amount)
        {
            int Rem = 0;
            string Result = "";

            try
            {
                if (amount >= 1 && amount <= 19)
                {
                    return oneTo19[amount].ToString();
                }
                else if (amount >= 20 && amount <= 99)
                {
                    Math.DivRem(amount, 10, out Rem);
                    // The tens word comes from the tens digit, then the units; e.g. 47 gives
                    // twentyTo90[4] "forty" followed by oneTo19[7] "seven".
                    return twentyTo90[amount / 10].ToString() + ConvertAmountInWords(Rem);
                }
                else if (amount >= 100 && amount <= 999)
                {
                    Math.DivRem(amount, 100, out Rem);
                    return ConvertAmountInWords(amount / 100) + " hundred " + ConvertAmountInWords(Rem);
                }
                else if (amount >= 1000 && amount <= 99999)
                {
                    Math.DivRem(amount, 1000, out Rem);
                    // The thousands range stops at 99999, so the quotient is 1 to 99 before lakhs
                    // take over, following Indian grouping.
                    return ConvertAmountInWords(amount / 1000) + " thousand " + ConvertAmountInWords(Rem);
                }
                else if (amount >= 100000 && amount <= 9999999)
                {
                    Math.DivRem(amount, 100000, out Rem);
                    // "lakhs" is plural only when the quotient is above 1; no space is added
                    // before the remainder because its words carry their own leading space.
                    return ConvertAmountInWords(amount / 100000) + " lakh" + ((amount / 100000) > 1 ? "s" : "") + ConvertAmountInWords(Rem);
                }
                else if (amount >= 10000000 && amount <= 999999999)
                {
                    Math.DivRem(amount, 10000000, out Rem);
                    // Crores follow the same rule as lakhs, with a quotient of 1 to 99 within the
                    // upper limit.
                    return ConvertAmountInWords(amount / 10000000) + " crore" + ((amount / 10000000) > 1 ? "s" : "") + ConvertAmountInWords(Rem);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Makes new tables on each call, replacing earlier ones. Every word carries a leading and
        /// a trailing space, so joined words can be separated by more than one space, and
        /// GetAmountInWords trims only the ends.
        /// </summary>
        private void PopulateHashTables()
        {
            try
            {
                oneTo19 = new System.Collections.Hashtable();
                oneTo19.Add(1, " one ");
                oneTo19.Add(2, " two ");
                oneTo19.Add(3, " three ");
                oneTo19.Add(4, " four ");
                oneTo19.Add(5, " five ");
                oneTo19.Add(6, " six ");
                oneTo19.Add(7, " seven ");
                oneTo19.Add(8, " eight ");
                oneTo19.Add(9, " nine ");
                oneTo19.Add(10, " ten ");
                oneTo19.Add(11, " eleven ");
                oneTo19.Add(12, " twelve ");
                oneTo19.Add(13, " thirteen ");
                oneTo19.Add(14, " fourteen ");
                oneTo19.Add(15, " fifteen ");
                oneTo19.Add(16, " sixteen ");
                oneTo19.Add(17, " seventeen ");
                oneTo19.Add(18, " eighteen ");
                oneTo19.Add(19, " nineteen ");

                twentyTo90 = new System.Collections.Hashtable();
                twentyTo90.Add(2, " twenty ");
                twentyTo90.Add(3, " thirty ");
                twentyTo90.Add(4, " forty ");
                twentyTo90.Add(5, " fifty ");
                twentyTo90.Add(6, " sixty ");
                twentyTo90.Add(7, " seventy ");
                twentyTo90.Add(8, " eighty ");
                twentyTo90.Add(9, " ninety ");
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Returns the InvestorLoginAppName setting and falls back to a fixed name when the setting
        /// is missing or empty.
        /// </summary>
        internal string GetApplicationName()
        {
            return (ConfigurationSettings.AppSettings["InvestorLoginAppName"] == null) || (Convert.ToString(ConfigurationSettings.AppSettings["InvestorLoginAppName"]).Equals(""))?"Online Mutual Fund Portfolio Reporting System":Convert.ToString(ConfigurationSettings.AppSettings["InvestorLoginAppName"]);
        }

        /// <summary>
        /// Same fallback rule as GetApplicationName, applied to the TitleName setting.
        /// </summary>
        internal string GetTitleName()
        {
            return (ConfigurationSettings.AppSettings["TitleName"] == null) || (Convert.ToString(ConfigurationSettings.AppSettings["TitleName"]).Equals("")) ? "FundzMagic" : Convert.ToString(ConfigurationSettings.AppSettings["TitleName"]);
        }
        
    }
    #endregion
 
}
