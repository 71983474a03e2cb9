// Stand-in for the Mono.Data.Sqlite provider the game was written against: thin wrappers handing every call on to
// the Microsoft.Data.Sqlite package.
using System;
using M = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteConnection : IDisposable
    {
        internal readonly M.SqliteConnection inner;

        public SqliteConnection(string connectionString) { inner = new M.SqliteConnection(connectionString); }

        public void Open() { inner.Open(); }

        public void Close() { inner.Close(); }

        public SqliteCommand CreateCommand() { return new SqliteCommand(inner.CreateCommand()); }

        public SqliteTransaction BeginTransaction() { return new SqliteTransaction(inner.BeginTransaction()); }

        public void Dispose() { inner.Dispose(); }
    }

    public sealed class SqliteTransaction : IDisposable
    {
        internal readonly M.SqliteTransaction inner;

        internal SqliteTransaction(M.SqliteTransaction inner) { this.inner = inner; }

        public void Commit() { inner.Commit(); }

        public void Dispose() { inner.Dispose(); }
    }

    /// <summary>
    /// Holds only AddWithValue; the real Mono parameter collection also supports indexing, Add,
    /// Clear and the other list operations.
    /// </summary>
    public sealed class SqliteParameterCollection
    {
        readonly M.SqliteParameterCollection inner;

        internal SqliteParameterCollection(M.SqliteParameterCollection inner) { this.inner = inner; }

        public void AddWithValue(string parameterName, object value) { inner.AddWithValue(parameterName, value ?? DBNull.Value); }
    }

    public sealed class SqliteCommand : IDisposable
    {
        readonly M.SqliteCommand inner;

        internal SqliteCommand(M.SqliteCommand inner)
        {
            this.inner = inner;
            Parameters = new SqliteParameterCollection(inner.Parameters);
        }

        public string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }

        public SqliteParameterCollection Parameters { get; }

        /// <summary>
        /// Transaction can only be set here; the real Mono SqliteCommand also lets it be read back.
        /// </summary>
        public SqliteTransaction Transaction { set { inner.Transaction = value?.inner; } }

        public SqliteDataReader ExecuteReader() { return new SqliteDataReader(inner.ExecuteReader()); }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }

        public void Dispose() { inner.Dispose(); }
    }

    public sealed class SqliteDataReader : IDisposable
    {
        readonly M.SqliteDataReader inner;

        internal SqliteDataReader(M.SqliteDataReader inner) { this.inner = inner; }

        public bool Read() { return inner.Read(); }

        public int GetInt32(int i) { return inner.GetInt32(i); }

        public string GetString(int i) { return inner.GetString(i); }

        public int GetOrdinal(string name) { return inner.GetOrdinal(name); }

        public void Close() { inner.Close(); }

        public void Dispose() { inner.Dispose(); }
    }
}
