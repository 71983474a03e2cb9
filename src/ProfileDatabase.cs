using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

/// <summary>
/// One SQLite connection to the profile database, opened in the constructor and kept open.
/// Table and column names come from the game's own code; every value goes in as a parameter.
/// Callers dispose the returned readers.
/// </summary>
public class ProfileDatabase
{
	private SqliteConnection dbConnection;

	public ProfileDatabase(string connectionString)
	{
		dbConnection = new SqliteConnection(connectionString);
		dbConnection.Open();
	}

	/// <summary>
	/// whereClause is a ready SQL fragment such as "where userid='0'", whose values the caller
	/// has already quoted.
	/// </summary>
	public SqliteDataReader ReadFullTable(string tableName, string whereClause)
	{
		SqliteCommand command = dbConnection.CreateCommand();
		command.CommandText = "SELECT * FROM " + tableName + " " + whereClause;
		return command.ExecuteReader();
	}

	public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values)
	{
		SqliteCommand command = dbConnection.CreateCommand();
		string[] names = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			names[i] = "@p" + i;
			command.Parameters.AddWithValue(names[i], SqlValue(values[i]));
		}
		command.CommandText = "INSERT INTO " + tableName + " (" + string.Join(", ", cols) + ") VALUES (" + string.Join(", ", names) + ")";
		return command.ExecuteReader();
	}

	public SqliteDataReader UpdateInto(string tableName, string[] cols, int[] values, string selectKey, string selectValue)
	{
		SqliteCommand command = dbConnection.CreateCommand();
		string[] sets = new string[cols.Length];
		for (int i = 0; i < cols.Length; i++)
		{
			sets[i] = cols[i] + "=@p" + i;
			command.Parameters.AddWithValue("@p" + i, values[i]);
		}
		string keyName = "@p" + cols.Length;
		command.Parameters.AddWithValue(keyName, SqlValue(selectValue));
		command.CommandText = "UPDATE " + tableName + " SET " + string.Join(", ", sets) + " WHERE " + selectKey + "=" + keyName;
		return command.ExecuteReader();
	}

	/// <summary>
	/// Writes values[i] into the "count" column of the row with aid = i for the selected user,
	/// all in one transaction.
	/// </summary>
	public void TransactionUpdateInto(string tableName, List<int> values, string selectKey, string selectValue)
	{
		using (SqliteTransaction transaction = dbConnection.BeginTransaction())
		{
			for (int i = 0; i < values.Count; i++)
			{
				using (SqliteCommand command = dbConnection.CreateCommand())
				{
					command.Transaction = transaction;
					command.CommandText = "UPDATE " + tableName + " SET count=@p0 WHERE aid=@p1 AND " + selectKey + "=@p2";
					command.Parameters.AddWithValue("@p0", values[i]);
					command.Parameters.AddWithValue("@p1", i);
					command.Parameters.AddWithValue("@p2", SqlValue(selectValue));
					command.ExecuteNonQuery();
				}
			}
			transaction.Commit();
		}
	}

	// A null id (a profile that was never found) becomes SQL NULL, which matches no row.
	private static object SqlValue(string value)
	{
		return (object)value ?? DBNull.Value;
	}
}
