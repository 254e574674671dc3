// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which this machine lacks (Mono has no OleDb).
// Not the real provider: it hands the program's SQL on to SQLite (Mono.Data.Sqlite) over the file that the
// connection string's "Data Source" names (relative to the program's folder), and does what Jet did for this code:
// "?" parameters bind in order, "SELECT @@Identity" gives the id of the row just inserted on that connection,
// prices and dates written as text in the user's culture read back as decimal and DateTime, True/False as bool.
using System;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection sqlite;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)builder["Data Source"]);
			sqlite = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
		}

		public void Open()
		{
			sqlite.Open();
		}

		public void Close()
		{
			sqlite.Close();
		}

		public OleDbTransaction BeginTransaction()
		{
			return new OleDbTransaction(sqlite.BeginTransaction());
		}
	}

	public class OleDbTransaction
	{
		internal SqliteTransaction sqlite;

		internal OleDbTransaction(SqliteTransaction transaction)
		{
			sqlite = transaction;
		}

		public void Commit()
		{
			sqlite.Commit();
		}

		public void Rollback()
		{
			sqlite.Rollback();
		}
	}

	public class OleDbParameterCollection
	{
		private SqliteCommand command;

		internal OleDbParameterCollection(SqliteCommand command)
		{
			this.command = command;
		}

		// Jet binds "?" by position; the name is not used
		public void AddWithValue(string parameterName, object value)
		{
			SqliteParameter parameter = new SqliteParameter();
			parameter.Value = value;
			command.Parameters.Add(parameter);
		}
	}

	public class OleDbCommand
	{
		private SqliteCommand sqlite;
		private OleDbTransaction transaction;
		public OleDbParameterCollection Parameters;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			sqlite = new SqliteCommand(commandText.Replace("@@Identity", "last_insert_rowid()"), connection.sqlite);
			Parameters = new OleDbParameterCollection(sqlite);
		}

		public OleDbTransaction Transaction
		{
			get { return transaction; }
			set { transaction = value; sqlite.Transaction = value == null ? null : value.sqlite; }
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(sqlite.ExecuteReader());
		}

		public int ExecuteNonQuery()
		{
			return sqlite.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			return sqlite.ExecuteScalar();
		}
	}

	public class OleDbDataReader
	{
		private SqliteDataReader sqlite;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			sqlite = reader;
		}

		public bool Read()
		{
			return sqlite.Read();
		}

		public void Close()
		{
			sqlite.Close();
		}

		public bool IsDBNull(int i)
		{
			return sqlite.IsDBNull(i);
		}

		public int GetInt32(int i)
		{
			return Convert.ToInt32(sqlite.GetValue(i));
		}

		public string GetString(int i)
		{
			return Convert.ToString(sqlite.GetValue(i));
		}

		public bool GetBoolean(int i)
		{
			object value = sqlite.GetValue(i);
			if (value is string)
			{
				return Convert.ToBoolean(value);
			}
			return Convert.ToInt64(value) != 0;
		}

		public decimal GetDecimal(int i)
		{
			return Convert.ToDecimal(sqlite.GetValue(i), CultureInfo.CurrentCulture);
		}

		public DateTime GetDateTime(int i)
		{
			return Convert.ToDateTime(sqlite.GetValue(i), CultureInfo.CurrentCulture);
		}
	}
}
