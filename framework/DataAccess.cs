using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using MySqlConnector;

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Raised by DataLib each time it opens its connection; the sender is the DataLib.
    /// </summary>
    public delegate void Connected(object sender);

    /// <summary>
    /// One database connection, described by an entry of the DBConfig.xml file in a folder:
    /// &lt;DataSource Name=".." Server=".." Port=".." Database=".." UserID=".." Password=".."/&gt;.
    /// </summary>
    public class DataLib
    {
        private readonly XmlDocument config = new XmlDocument();
        private XmlElement source;
        private string dbInUse;
        private MySqlConnection connection;

        public event Connected connected;

        public DataLib(string dbSourceKey, string configFilePath)
        {
            config.Load(configFilePath + "DBConfig.xml");
            source = FindSource(dbSourceKey);
            if (source == null)
                throw new ArgumentException("No data source named " + dbSourceKey + " in " + configFilePath + "DBConfig.xml");
        }

        /// <summary>
        /// The name of the database in use (the distributor's sub-domain). An entry of that name
        /// in the file replaces the default entry; without one the default entry stays.
        /// </summary>
        public string DBInUse
        {
            get { return dbInUse; }
            set
            {
                dbInUse = value;
                XmlElement named = FindSource(value);
                if (named != null)
                    source = named;
            }
        }

        public void GetConnection()
        {
            if (connection != null && connection.State == ConnectionState.Open)
                return;
            connection = new MySqlConnection(string.Format("Server={0};Port={1};Database={2};User ID={3};Password={4};Character Set=utf8mb4",
                source.GetAttribute("Server"), source.GetAttribute("Port"), source.GetAttribute("Database"),
                source.GetAttribute("UserID"), source.GetAttribute("Password")));
            connection.Open();
            if (connected != null)
                connected(this);
        }

        public void Close()
        {
            if (connection != null)
                connection.Close();
            connection = null;
        }

        /// <summary>
        /// The rows of a query. Filled by an adapter: DataTable.Load would make a key column the
        /// reader reports (e.g. the GrouID of a join) the table's primary key and merge the rows
        /// that share it.
        /// </summary>
        internal DataTable GetDataTable(string sql, params DBParameter[] parameters)
        {
            DataTable table = new DataTable();
            new MySqlDataAdapter(Command(sql, parameters)).Fill(table);
            return table;
        }

        internal object ExecuteScalar(string sql, params DBParameter[] parameters)
        {
            return Command(sql, parameters).ExecuteScalar();
        }

        internal int ExecuteNonQuery(string sql, params DBParameter[] parameters)
        {
            return Command(sql, parameters).ExecuteNonQuery();
        }

        private MySqlCommand Command(string sql, DBParameter[] parameters)
        {
            GetConnection();
            MySqlCommand command = new MySqlCommand(sql, connection);
            foreach (DBParameter parameter in parameters)
                command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
            return command;
        }

        private XmlElement FindSource(string name)
        {
            foreach (XmlElement element in config.GetElementsByTagName("DataSource"))
                if (string.Equals(element.GetAttribute("Name"), name, StringComparison.OrdinalIgnoreCase))
                    return element;
            return null;
        }
    }

    public class DBParameters : List<DBParameter>
    {
    }

    public class DBParameter
    {
        public DBParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }
}
