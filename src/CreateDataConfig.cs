/*
 * Creates one DataLib on first request, points it at the session's subdomain database when one is
 * stored, and opens its connection. When the connected event is handled, the logged-in user's
 * session ID is written back through the common bridge. Callers get the object, use it, then call
 * DisposeDataConfigObject to close it.
 */
using System;
using System.Configuration;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;
using System.Web;
using Bralerio.AppServices.BridgeFactory.VMGold;
using Bralerio.AppServices.IBridge.VMGold;

namespace Bralerio.Web.UI.MF
{
	internal class CreateDataConfig
	{

		#region private variables
		private DataLib  dataLib = null;
		private bool handleConnectionEvent = true;
		#endregion
		
		#region Constructor

		internal CreateDataConfig()
		{
			
		}


		#endregion

		#region public property(ies)
		internal bool HandleConnectionEvent
		{
			get
			{
				return handleConnectionEvent;
			}
			set
			{
				handleConnectionEvent = value;
			}
		}
		#endregion

		#region internal methods

		/// <summary>
		/// HandleConnectionEvent must be set before the first call, and the handler is attached
		/// before GetConnection so that it runs for this connection. Later calls return the same
		/// object until it is disposed.
		/// </summary>
		internal Bralerio.Shared.DataAccess.DataLib GetDataConfigObject()
		{
			if(dataLib == null)
			{
				dataLib = new Bralerio.Shared.DataAccess.DataLib(
					DBSettings.DBSourceKey,ConfigurationSettings.AppSettings["ConfigFilePath"]);


				object subDomain  = HttpContext.Current.Session[SessionVariables.SubDomain];	
				if(subDomain!= null)
				{
					dataLib.DBInUse = Convert.ToString(subDomain);

				}
							

				if(handleConnectionEvent == true)
				{
					dataLib.connected += new Connected(dataLib_connected);		
				}

				dataLib.GetConnection();

			}
			return dataLib;
		}

		private void dataLib_connected(object sender)
		{
			CommonLibBridgeFactory commonLibBridgeFactory = null;
			ICommonLibBridge commBridge = null;
			int sessionID = 0;

			try
			{
				sessionID = Convert.ToInt32(HttpContext.Current.Session[SessionVariables.LoginUserSessionID]);
					
				// A missing session value converts to 0, so nothing is recorded for requests
				// without a login session ID.
				if(sessionID > 0)
				{
				commonLibBridgeFactory = new CommonLibBridgeFactory((Bralerio.Shared.DataAccess.DataLib)sender);
				commBridge = commonLibBridgeFactory.GetCommonLibBridge();
				commBridge.UpdateActiveUserSQLSessionID(sessionID);
					}
			}
			catch
			{
				throw;
			}

		}

		internal void DisposeDataConfigObject()
		{
			if(dataLib != null)
			{
				dataLib.Close();
			}
			dataLib = null;
		}


		#endregion
	}
}
