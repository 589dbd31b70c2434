// Stand-in for the database server (SQL Server / Access), which can't be had here: the shared part
// of the System.Data.OleDb and System.Data.SqlClient stand-ins in this folder. It hands on to SQLite
// through Mono.Data.Sqlite and does what SQLite lacks: SELECT TOP n, date literals in the server's
// culture, positional ? parameters, the stored procedures the shop calls (listpagetext,
// Pr_BackupDataBase), RESTORE DATABASE ... FROM DISK, and the value types the code unboxes (Int32, Decimal).
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.StandIn
{
	public abstract class StandInConnection : IDisposable
	{
		string folder, file;
		internal SqliteConnection Sqlite;

		// Data Source= a file, or SERVER=/Data Source= a folder with DATABASE=/Initial Catalog= the file's name in it.
		protected StandInConnection(string connectionString)
		{
			foreach (string part in (connectionString ?? "").Split(';'))
			{
				int eq = part.IndexOf('=');
				string key = eq < 0 ? "" : part.Substring(0, eq).Trim().ToLowerInvariant(), value = eq < 0 ? "" : part.Substring(eq + 1).Trim();
				if (key == "data source" || key == "server")
					folder = value;
				else if (key == "database" || key == "initial catalog")
					file = value;
			}
		}

		internal string FileName
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.IsNullOrEmpty(file) ? folder : Path.Combine(folder ?? "", file)); }
		}

		/// <summary>
		/// Opening again replaces the SQLite connection without complaint, where SqlConnection.Open
		/// throws InvalidOperationException on a connection that is already open.
		/// </summary>
		public void Open()
		{
			Sqlite = new SqliteConnection("Data Source=" + FileName);
			Sqlite.Open();
		}

		/// <summary>
		/// This works on a closed connection too and leaves it open, whereas
		/// SqlConnection.ChangeDatabase throws unless the connection is open.
		/// </summary>
		public void ChangeDatabase(string database)
		{
			Close();
			file = database;
			Open();
		}

		public void Close()
		{
			if (Sqlite != null)
				Sqlite.Dispose();
			Sqlite = null;
		}

		public void Dispose()
		{
			Close();
		}
	}

	public abstract class StandInParameter
	{
		public string ParameterName;
		public object Value;
		public ParameterDirection Direction = ParameterDirection.Input;
	}

	public class StandInParameterCollection<TParameter> : List<TParameter> where TParameter : StandInParameter, new()
	{
		/// <summary>
		/// A name that is not in the collection gives null here, where SqlParameterCollection
		/// throws IndexOutOfRangeException.
		/// </summary>
		public TParameter this[string name]
		{
			get { return Find(p => p.ParameterName == name); }
		}

		public new TParameter Add(TParameter parameter)
		{
			base.Add(parameter);
			return parameter;
		}

		public TParameter AddWithValue(string name, object value)
		{
			return Add(new TParameter { ParameterName = name, Value = value });
		}
	}

	public abstract class StandInCommand<TConnection, TReader, TParameter> : IDisposable
		where TConnection : StandInConnection where TReader : StandInReader, new() where TParameter : StandInParameter, new()
	{
		public string CommandText;
		public CommandType CommandType = CommandType.Text;
		public TConnection Connection;
		public readonly StandInParameterCollection<TParameter> Parameters = new StandInParameterCollection<TParameter>();

		public int ExecuteNonQuery()
		{
			if (CommandType == CommandType.StoredProcedure)
			{
				Procedure();
				return -1;
			}
			Match restore = restoreDisk.Match(CommandText);
			if (restore.Success)
			{
				// RESTORE DATABASE ... FROM DISK = @path: the backup file takes the database file's place.
				Connection.Close();
				File.Copy((string)Parameters[restore.Groups[1].Value].Value, Connection.FileName, true);
				Connection.Open();
				return -1;
			}
			using (SqliteCommand command = Prepare(CommandText))
				return command.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			DataTable table = Query();
			return table.Rows.Count == 0 ? null : table.Rows[0][0];
		}

		public TReader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		/// <summary>
		/// Every row is read before the reader is returned, so CloseConnection closes the
		/// connection at once, not when the reader closes as in ADO.NET.
		/// </summary>
		public TReader ExecuteReader(CommandBehavior behavior)
		{
			TReader reader = new TReader();
			reader.Inner = Query().CreateDataReader();
			if ((behavior & CommandBehavior.CloseConnection) != 0)
				Connection.Close();
			return reader;
		}

		public void Dispose()
		{
		}

		// A data adapter's fill: as in ADO.NET, a closed connection is opened for it and closed again.
		internal DataTable Fill()
		{
			if (Connection.Sqlite != null)
				return Query();
			Connection.Open();
			try
			{
				return Query();
			}
			finally
			{
				Connection.Close();
			}
		}

		internal DataTable Query()
		{
			if (CommandType == CommandType.StoredProcedure)
				return Procedure();
			using (SqliteCommand command = Prepare(CommandText))
			using (SqliteDataReader reader = command.ExecuteReader())
				return Materialize(reader);
		}

		SqliteCommand Prepare(string sql)
		{
			SqliteCommand command = new SqliteCommand(Translate(sql), Connection.Sqlite);
			// Output parameters are never sent to SQLite; only the emulated procedures set them,
			// while ADO.NET also fills them after plain SQL.
			foreach (TParameter p in Parameters)
				if (p.Direction != ParameterDirection.Output)
					command.Parameters.Add(p.ParameterName == "?" || string.IsNullOrEmpty(p.ParameterName) ? new SqliteParameter { Value = p.Value } : new SqliteParameter(p.ParameterName, p.Value));
			return command;
		}

		// listpagetext: page @pageindex of @pagerows rows of @tab where @total, ordered by @sort, columns @kid;
		// @rows = the count. Pr_BackupDataBase: a copy of the database file to @path.
		DataTable Procedure()
		{
			if (CommandText == "Pr_BackupDataBase")
			{
				File.Copy(Connection.FileName, (string)Parameters["@path"].Value);
				Parameters["@flag"].Value = "1";
				return null;
			}
			// An unknown procedure throws InvalidOperationException here, where SqlClient reports
			// a SqlException from the server.
			if (CommandText != "listpagetext")
				throw new InvalidOperationException("no stored procedure " + CommandText);
			string total = Convert.ToString(Parameters["@total"].Value).Trim();
			string from = " FROM " + Parameters["@tab"].Value + (total == "" ? "" : " WHERE " + total);
			int rows = Convert.ToInt32(Parameters["@pagerows"].Value), page = Math.Max(1, Convert.ToInt32(Parameters["@pageindex"].Value));
			using (SqliteCommand count = new SqliteCommand(Translate("SELECT COUNT(*)" + from), Connection.Sqlite))
				Parameters["@rows"].Value = Convert.ToInt32(count.ExecuteScalar());
			using (SqliteCommand command = new SqliteCommand(Translate("SELECT " + Parameters["@kid"].Value + from + " " + Parameters["@sort"].Value + " LIMIT " + rows + " OFFSET " + (page - 1) * rows), Connection.Sqlite))
			using (SqliteDataReader reader = command.ExecuteReader())
				return Materialize(reader);
		}

		static readonly Regex restoreDisk = new Regex(@"^\s*RESTORE\s+DATABASE\b.*\bFROM\s+DISK\s*=\s*(@\w+)", RegexOptions.IgnoreCase);
		static readonly Regex top = new Regex(@"\bselect\s+(distinct\s+)?top\s+(\d+)\s+", RegexOptions.IgnoreCase);
		static readonly Regex date = new Regex(@"'(\d{1,4}[/-]\d{1,2}[/-]\d{1,4}(?: \d{1,2}:\d{2}(?::\d{2})?(?: ?[AP]M)?)?)'", RegexOptions.IgnoreCase);

		// SELECT TOP n ... becomes SELECT ... LIMIT n at the end of the same (sub)query; date literals
		// in the server's culture become ISO dates, which SQLite keeps and reads back as DateTime.
		internal static string Translate(string sql)
		{
			sql = date.Replace(sql, m => { DateTime d; return DateTime.TryParse(m.Groups[1].Value, out d) ? "'" + d.ToString("yyyy-MM-dd HH:mm:ss") + "'" : m.Value; });
			MatchCollection matches = top.Matches(sql);
			for (int m = matches.Count - 1; m >= 0; m--)
			{
				Match match = matches[m];
				int end = match.Index + match.Length, depth = 0;
				bool quoted = false;
				for (; end < sql.Length; end++)
				{
					char c = sql[end];
					if (c == '\'')
						quoted = !quoted;
					else if (!quoted && c == '(')
						depth++;
					else if (!quoted && c == ')' && depth-- == 0)
						break;
				}
				sql = sql.Substring(0, match.Index) + "SELECT " + match.Groups[1].Value + sql.Substring(match.Index + match.Length, end - match.Index - match.Length).TrimEnd() + " LIMIT " + match.Groups[2].Value + sql.Substring(end);
			}
			return sql;
		}

		// Reads every row, with integers as Int32 and reals as Decimal; a column takes its values' type.
		static DataTable Materialize(SqliteDataReader reader)
		{
			List<object[]> rows = new List<object[]>();
			while (reader.Read())
			{
				object[] row = new object[reader.FieldCount];
				for (int i = 0; i < row.Length; i++)
				{
					Type type = reader.IsDBNull(i) ? null : reader.GetFieldType(i);
					object value = type == null ? DBNull.Value : type == typeof(float) || type == typeof(double) ? (object)Convert.ToDecimal(reader.GetDouble(i)) : reader.GetValue(i);
					row[i] = value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue ? (int)(long)value : value;
				}
				rows.Add(row);
			}
			DataTable table = new DataTable();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				// SqlClient types a column from its schema, but here the values decide: 5 and
				// 3000000000 arrive as Int32 and Int64, so that column becomes object.
				Type type = null;
				foreach (object[] row in rows)
					if (row[i] != DBNull.Value)
						type = type == null || type == row[i].GetType() ? row[i].GetType() : typeof(object);
				string name = reader.GetName(i);
				while (table.Columns.Contains(name))
					name += "1";
				table.Columns.Add(name, type ?? Map(reader.GetFieldType(i)));
			}
			foreach (object[] row in rows)
				table.Rows.Add(row);
			return table;
		}

		static Type Map(Type type)
		{
			return type == typeof(long) ? typeof(int) : type == typeof(float) || type == typeof(double) ? typeof(decimal) : type;
		}
	}

	public abstract class StandInDataAdapter<TCommand> where TCommand : class
	{
		public TCommand SelectCommand;

		public int Fill(DataSet dataSet)
		{
			return Fill(dataSet, "Table");
		}

		public int Fill(DataSet dataSet, string tableName)
		{
			DataTable table = Fill();
			if (dataSet.Tables.Contains(tableName))
				dataSet.Tables[tableName].Merge(table);
			else
			{
				table.TableName = tableName;
				dataSet.Tables.Add(table);
			}
			return table.Rows.Count;
		}

		public int Fill(DataTable dataTable)
		{
			DataTable table = Fill();
			dataTable.Merge(table);
			return table.Rows.Count;
		}

		protected abstract DataTable Fill();
	}

	public abstract class StandInReader : DbDataReader
	{
		internal DataTableReader Inner;

		public override int Depth { get { return Inner.Depth; } }
		public override int FieldCount { get { return Inner.FieldCount; } }
		public override bool HasRows { get { return Inner.HasRows; } }
		public override bool IsClosed { get { return Inner.IsClosed; } }
		public override int RecordsAffected { get { return Inner.RecordsAffected; } }
		public override object this[int ordinal] { get { return Inner[ordinal]; } }
		public override object this[string name] { get { return Inner[name]; } }
		public override void Close() { Inner.Close(); }
		public override bool GetBoolean(int ordinal) { return Inner.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return Inner.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return Inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return Inner.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return Inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return Inner.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return Inner.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return Inner.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return Inner.GetDouble(ordinal); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this, false); }
		public override Type GetFieldType(int ordinal) { return Inner.GetFieldType(ordinal); }
		public override float GetFloat(int ordinal) { return Inner.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return Inner.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return Inner.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return Inner.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return Inner.GetInt64(ordinal); }
		public override string GetName(int ordinal) { return Inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return Inner.GetOrdinal(name); }
		public override DataTable GetSchemaTable() { return Inner.GetSchemaTable(); }
		public override string GetString(int ordinal) { return Inner.GetString(ordinal); }
		public override object GetValue(int ordinal) { return Inner.GetValue(ordinal); }
		public override int GetValues(object[] values) { return Inner.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return Inner.IsDBNull(ordinal); }
		public override bool NextResult() { return Inner.NextResult(); }
		public override bool Read() { return Inner.Read(); }
	}
}
