using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh database made from Install/MeltaRo.sql, named by App.config's SQLConnString; data test classes make one per test.
public static class TestDatabase
{
	public static void Create()
	{
		string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.db");
		File.Delete(file);
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
		{
			connection.Open();
			new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../quasalin/src/Install/MeltaRo.sql")), connection).ExecuteNonQuery();
		}
	}

	// Rows for tables, and columns, the data classes only read; file names another database, such as the shop's.
	public static void Seed(string sql, string file = "test.db")
	{
		using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)))
		{
			connection.Open();
			new SqliteCommand(sql, connection).ExecuteNonQuery();
		}
	}
}
