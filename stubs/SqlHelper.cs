// Stand-in for Microsoft.ApplicationBlocks.Data.SqlHelper, which no registry here serves, and
// SQL Server, which can't be had: only the member the site calls, handing on to MariaDB through
// MySqlConnector.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using MySqlConnector;
namespace Microsoft.ApplicationBlocks.Data
{
	public class SqlHelper
	{
		/// <summary>
		/// Runs the command with the given parameters and copies output values back into them, as
		/// SqlClient does.
		/// </summary>
		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
		{
			using (MySqlConnection connection = new MySqlConnection(connectionString))
			using (MySqlCommand command = new MySqlCommand(commandText, connection))
			{
				command.CommandType = commandType;
				foreach (SqlParameter p in commandParameters)
				{
					object value = p.Value;
					// SqlClient converts a value to its parameter's type when it sends it.
					if (p.SqlDbType == SqlDbType.DateTime && value is string)
						value = DateTime.Parse((string) value, CultureInfo.CurrentCulture);
					MySqlParameter m = new MySqlParameter(p.ParameterName, value);
					m.Direction = p.Direction;
					command.Parameters.Add(m);
				}
				connection.Open();
				int rows = command.ExecuteNonQuery();
				for (int i = 0; i < commandParameters.Length; i++)
					if (commandParameters[i].Direction != ParameterDirection.Input)
						commandParameters[i].Value = command.Parameters[i].Value;
				return rows;
			}
		}
	}
}
