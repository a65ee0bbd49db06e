/*
 * Records sign-ins in the connection's own database: a login session row, the SQL connection
 * behind it, and each group's data accessed under it. The factory hands out a new private bridge
 * on each call, all sharing its DataLib. The session id from SaveLoggedInUserLoginDetails is kept
 * in that bridge object. SaveLoggedInUserDataAccess must therefore be called later on the same
 * object, or its rows carry session 0.
 */
using System;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.IBridge.VMGold;

namespace Bralerio.AppServices.IBridge.VMGold
{
    /// <summary>
    /// The sign-in records of the connection's own database.
    /// </summary>
    public interface ICommonLibBridge
    {
        void UpdateActiveUserSQLSessionID(int sessionID);
        int SaveLoggedInUserLoginDetails(int userID, int appID, int userType);
        void SaveLoggedInUserDataAccess(int groupID, int appID);
    }
}

namespace Bralerio.AppServices.BridgeFactory.VMGold
{
    public class CommonLibBridgeFactory
    {
        private readonly DataLib dataLib;

        public CommonLibBridgeFactory(DataLib dataLib)
        {
            this.dataLib = dataLib;
        }

        public ICommonLibBridge GetCommonLibBridge()
        {
            return new CommonLibBridge(dataLib);
        }

        private class CommonLibBridge : ICommonLibBridge
        {
            private readonly DataLib dataLib;
            /// <summary>
            /// Written only by SaveLoggedInUserLoginDetails, and 0 until it runs.
            /// </summary>
            private int sessionID;

            internal CommonLibBridge(DataLib dataLib)
            {
                this.dataLib = dataLib;
            }

            /// <summary>
            /// Records the id of the connection now open for the sign-in session.
            /// </summary>
            public void UpdateActiveUserSQLSessionID(int sessionID)
            {
                // CONNECTION_ID() is the server's id for the connection running this statement,
                // which is DataLib's open connection. The session updated is the argument, not the
                // stored field.
                dataLib.ExecuteNonQuery("UPDATE LoginSess SET SQLSessID = CONNECTION_ID() WHERE SessID = @SessID",
                    new DBParameter("@SessID", sessionID));
            }

            /// <summary>
            /// Starts a sign-in session and returns its id; the data access below is recorded under it.
            /// </summary>
            public int SaveLoggedInUserLoginDetails(int userID, int appID, int userType)
            {
                // Both statements run as one command on one connection, so LAST_INSERT_ID()
                // returns the id of the row just inserted. ExecuteScalar returns that SELECT's
                // value.
                sessionID = Convert.ToInt32(dataLib.ExecuteScalar("INSERT INTO LoginSess (UserID, AppID, UserType, LoginOn) VALUES (@UserID, @AppID, @UserType, NOW()); SELECT LAST_INSERT_ID()",
                    new DBParameter("@UserID", userID), new DBParameter("@AppID", appID), new DBParameter("@UserType", userType)));
                return sessionID;
            }

            public void SaveLoggedInUserDataAccess(int groupID, int appID)
            {
                // Uses the session kept from the last login call on this object.
                dataLib.ExecuteNonQuery("INSERT INTO LoginDataAcce (SessID, GrouID, AppID, AcceOn) VALUES (@SessID, @GrouID, @AppID, NOW())",
                    new DBParameter("@SessID", sessionID), new DBParameter("@GrouID", groupID), new DBParameter("@AppID", appID));
            }
        }
    }
}
