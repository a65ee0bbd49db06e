/*
 * Reads snapshot data for a single fund, and the group list, each through its own bridge. Both
 * methods open a DataLib with CreateDataConfig, make one bridge call, and close the connection in
 * finally before the caller receives the result.
 */
using System;
using Bralerio.Shared;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;
using System.Data;

namespace Bralerio.Web.UI.MF
{
	/// <summary>
	/// Summary description for FundsSnapShot.
	/// </summary>
	public class FundSnapshotView
	{
		#region private variables
		/// <summary>
		/// Instance fields are left null after GetFundSnapshotData runs; each call builds its own
		/// funds table.
		/// </summary>
		private DataView dvFunds = null;
		private DataTable funds = new DataTable();
		private DataRow newRow = null;
		private ProcessParameters processGuiParemeters = null;
		private DataMembers dataMemebers = null;
		#endregion

		#region Constructors
		public FundSnapshotView()
		{

		}
		#endregion

		#region public methods
		/// <summary>
		/// Wraps the fund ID in a one-row table marked Select true and passes its view as
		/// TempFundTable, returning the data set of the first data member.
		/// </summary>
		public DataSet GetFundSnapshotData(int fundID, string dbName)
		{
			DataSet dsetReturn = null;
			CreateDataConfig dataConfig=null;
			IReportProcess mfReportClientsDashBoardBridge = null;
			MFRECommonBridgeFactory mfReportClientsDashBoardBridgeFactory =null;


			try
			{
				processGuiParemeters = new ProcessParameters();
				dataConfig = new CreateDataConfig();
				mfReportClientsDashBoardBridgeFactory = new MFRECommonBridgeFactory(dataConfig.GetDataConfigObject());
				mfReportClientsDashBoardBridge = mfReportClientsDashBoardBridgeFactory.GetMFRECommonBridge(MFRECommon.FundSnapshotReport);

				funds = new DataTable();
				funds.Columns.Add("Select",typeof(bool));
				funds.Columns.Add("LookupID",typeof(int));

				
					newRow = funds.NewRow();
					newRow["Select"] = true;
					newRow["LookupID"] = fundID;
					funds.Rows.Add(newRow);
				

				dvFunds = funds.DefaultView;

				processGuiParemeters.Add(new ProcessParameter("TempFundTable",dvFunds));
				processGuiParemeters.Add(new ProcessParameter("AppDBName",dbName));
				
				dataMemebers = new DataMembers();
				dataMemebers = mfReportClientsDashBoardBridge.ProcessData(processGuiParemeters);
				// Item(0) requires the bridge to return at least one data member for the fund.
				dsetReturn = dataMemebers.Item(0).DataSource;


				return dsetReturn;


			}
			catch(SystemException err)
			{
				throw err;
			}
			finally
			{
				if(dataConfig != null)
				{
					dataConfig.DisposeDataConfigObject();
					dataConfig=null;
				}
				mfReportClientsDashBoardBridgeFactory = null;
				mfReportClientsDashBoardBridge = null;
				processGuiParemeters = null;
				// The funds field is cleared after each call, so the table it was initialised with
				// is not reused.
				funds = null ;

			}
		}


		/// <summary>
		/// Returns the group ID and group name lookup table for the given application database,
		/// fetched through the lookup bridge.
		/// </summary>
		public DataTable SetComboData(string dbName)
		{
			ILookUpBridge lookUpBridge = null;
			CreateDataConfig dataConfig =null;
			LookUpBridgeFactory lookUpBridgeFactory = null;

			try
			{
				dataConfig = new CreateDataConfig();
				lookUpBridgeFactory = new LookUpBridgeFactory(dataConfig.GetDataConfigObject());
				lookUpBridge = lookUpBridgeFactory.GetLookUpBridge();
				DBParameters dbParameters = new DBParameters();
				// Only the database name is passed; the lookup type chooses which data is
				// returned.
				dbParameters.Add(new DBParameter("AppDBName",dbName));
		
				
				return lookUpBridge.LookUpData(MFLookUpType.GroupIDandGroupName,dbParameters);
			}
			catch(SystemException err)
			{
				throw err;
			}
			finally
			{
				// The connection is closed after the lookup call has produced the table being
				// returned.
				if(dataConfig != null)
				{
					dataConfig.DisposeDataConfigObject();
					dataConfig=null;
				}
				lookUpBridge = null;
				lookUpBridgeFactory = null;
			}
		
		}



		#endregion

	}
}
