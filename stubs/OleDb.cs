// Stand-in for System.Data.OleDb (Mono throws NotImplementedException and there is no Jet here):
// the members norlavio.cs calls, handing on to Mono.Data.Sqlite on the file named by "Data Source".
// Compiled into the client so that these types win over System.Data's own (warning CS0436).
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal class OleDbConnection
	{
		public OleDbConnection(string connectionString)
		{
			Match m = Regex.Match(connectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase);
			if (!m.Success)
				throw new ArgumentException("Data Source", "connectionString");
			Sqlite = new SqliteConnection("Data Source=" + m.Groups[1].Value.Replace('\\', '/'));
		}
		internal SqliteConnection Sqlite { get; private set; }
	}

	internal class OleDbParameterCollection
	{
		internal SqliteCommand Command = new SqliteCommand();
		// OleDb binds by position ("?"), so the name is not passed on.
		public void AddWithValue(string parameterName, object value)
		{
			Command.Parameters.Add(new SqliteParameter { Value = value });
		}
	}

	internal class OleDbCommand
	{
		private OleDbParameterCollection parameters = new OleDbParameterCollection();
		public string CommandText { get; set; }
		public OleDbConnection Connection { get; set; }
		public CommandType CommandType { get; set; }
		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}
		internal SqliteCommand ToSqlite()
		{
			SqliteCommand cmd = parameters.Command;
			cmd.CommandText = CommandText;
			cmd.CommandType = CommandType;
			cmd.Connection = Connection.Sqlite;
			return cmd;
		}
	}

	internal class OleDbDataAdapter
	{
		private OleDbCommand command;
		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			command = selectCommand;
		}
		public int Fill(DataSet dataSet, string srcTable)
		{
			return new SqliteDataAdapter(command.ToSqlite()).Fill(dataSet, srcTable);
		}
	}
}
