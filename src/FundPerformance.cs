/*
 * Fetches fund performance rows for one group from the mutual fund dashboard bridge.
 * GetReportDataTable stores its arguments in fields, then GetReportData opens a DataLib through
 * CreateDataConfig. GetReportData sends a fixed parameter set plus the stored values to the
 * bridge's GetFundPerformanceDetailData processing, and closes the connection before the result is
 * used.
 */
using System;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using Bralerio.Shared.Report;
using System.Data;
using System.Data.SqlClient;

namespace Bralerio.Web.UI.MF
{

	public class FundPerformance
	{
		#region constants

		/// <summary>
		/// Passed to the bridge as the DashID parameter.
		/// </summary>
		private const int DASHID=4;

		#endregion
		#region private variables

		private string appDBName;
		private int groupID;
		private System.Data.DataTable reportTable=null;
		private string defaRankPeriod="";
		private string retType = "";
		#endregion


		#region constructor 

		public FundPerformance()
		{
			
		}



		#endregion

		#region Private Methods


		private DataSet GetReportData()
		{
			
			IProcessReportDataEx mfReportClientsDashBoardBridge = null;
			CreateDataConfig dataConfig=null;
			MFDashBoardBridgeFactory mfReportClientsDashBoardBridgeFactory =null;
			
			
			

			try
			{
				dataConfig = new CreateDataConfig();
				mfReportClientsDashBoardBridgeFactory = new MFDashBoardBridgeFactory(dataConfig.GetDataConfigObject());
				mfReportClientsDashBoardBridge = mfReportClientsDashBoardBridgeFactory.GetDashBoardBridgeEx(MFDashBoardType.FundPerformance);
				//Set Internal parameters
				
				ProcessParameters processGuiParemeters = new ProcessParameters();
				// Apart from AppDBName, GroupID, period and return type, every value here is
				// fixed: user 1, application VMGoldMF, top 100 funds, subcategory -1 and fund
				// option B.
				processGuiParemeters.Add(new ProcessParameter("AppDBName",appDBName));
				processGuiParemeters.Add(new ProcessParameter("GroupID",groupID));
				processGuiParemeters.Add(new ProcessParameter("IsAddedDefaultParameter",true)); 
                processGuiParemeters.Add(new ProcessParameter("UserID", 1));
                processGuiParemeters.Add(new ProcessParameter("AppID", ApplicationName.VMGoldMF));
                processGuiParemeters.Add(new ProcessParameter("DashID", DASHID));
				processGuiParemeters.Add(new ProcessParameter("Top X Performing Funds",100)); 
				processGuiParemeters.Add(new ProcessParameter("Fund Performance Default Subcategory",-1));
				processGuiParemeters.Add(new ProcessParameter("Fund Perfomance Default Period",defaRankPeriod));
				processGuiParemeters.Add(new ProcessParameter("Fund Performance Default FundOption","B"));
				processGuiParemeters.Add(new ProcessParameter("Fund Performance Default FundReturn",retType));
               // The result is returned from inside try, so the finally block below closes the
               // connection after the data set is produced.
               return mfReportClientsDashBoardBridge.ProcessReportDataEx(processGuiParemeters, "GetFundPerformanceDetailData");
			}


			catch(SystemException err)
			{
				throw err;
			}
			finally
			{
				// Runs whether or not the bridge call throws, so the DataLib is closed in both
				// cases.
				if(dataConfig != null)
				{
					dataConfig.DisposeDataConfigObject();
					dataConfig=null;
				}

				mfReportClientsDashBoardBridge = null;
				mfReportClientsDashBoardBridgeFactory = null;
			}
			
		}


		#endregion
		#region Publicmethod 

		/// <summary>
		/// Returns the first table of the result, or null when the bridge returns no data set or
		/// one without tables; the table is also kept in reportTable.
		/// </summary>
		public DataTable GetReportDataTable(string appDBName,int groupID,string defaRankPeriod,string retType)
		{
			
			this.appDBName = appDBName;
			this.groupID=groupID;
			this.defaRankPeriod=defaRankPeriod;
			this.retType=retType;
			DataSet ds=GetReportData();
			if(ds!=null && ds.Tables.Count>0)
				reportTable=ds.Tables[0];
			else
				return null;		

			
			return reportTable;

		}

		#endregion
	}

}
