// Stand-in for Android (Mono.Android): Android.Database and Android.Database.Sqlite, on a real SQLite file in the
// phone's storage (databases/NAME) through Microsoft.Data.Sqlite.
using System.Globalization;
using System.Text.RegularExpressions;
using Android.Content;
using Microsoft.Data.Sqlite;

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        int GetInt(int columnIndex);
        string GetString(int columnIndex);
        void Close();
    }

    // The rows of a query, read whole.
    internal class Cursor : ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows;
        int position = -1;

        internal Cursor(string[] columns, List<object[]> rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        public bool MoveToFirst() => (position = 0) < rows.Count;

        public bool MoveToNext() => ++position < rows.Count;

        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

        public int GetInt(int columnIndex) => Convert.ToInt32(rows[position][columnIndex]);

        public string GetString(int columnIndex) => rows[position][columnIndex] is DBNull ? null : Convert.ToString(rows[position][columnIndex], CultureInfo.InvariantCulture);

        public void Close()
        {
        }
    }
}

namespace Android.Database.Sqlite
{
    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        readonly string path;
        readonly int version;
        SQLiteDatabase database;

        public SQLiteOpenHelper(Context context, string name, object factory, int version)
        {
            path = Path.Combine(Device.DataDir, "databases", name);
            this.version = version;
        }

        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

        public SQLiteDatabase ReadableDatabase => WritableDatabase;

        // The file is opened once while it stays open, created by OnCreate or brought to the version by OnUpgrade first.
        public SQLiteDatabase WritableDatabase
        {
            get
            {
                if (database?.IsOpen == true)
                    return database;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                database = new SQLiteDatabase(path);
                int old = (int)database.Scalar("PRAGMA user_version");
                // A file whose version is newer than the helper's is left as it is in this stub,
                // unlike Android, whose OnDowngrade throws by default. Android also runs OnCreate
                // or OnUpgrade inside a transaction, which this stub does not.
                if (old < version)
                {
                    if (old == 0)
                        OnCreate(database);
                    else
                        OnUpgrade(database, old, version);
                    database.ExecSQL("PRAGMA user_version = " + version);
                }
                return database;
            }
        }
    }

    public class SQLiteDatabase : Java.Lang.Object
    {
        readonly SqliteConnection connection;

        internal SQLiteDatabase(string path)
        {
            connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
        }

        internal bool IsOpen => connection.State == System.Data.ConnectionState.Open;

        internal long Scalar(string sql) => (long)Command(sql, null).ExecuteScalar();

        public void ExecSQL(string sql) => Command(sql, null).ExecuteNonQuery();

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy) =>
            Query(table, columns, selection, selectionArgs, groupBy, having, orderBy, null);

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy, string limit) =>
            RawQuery($"SELECT {(columns == null ? "*" : string.Join(", ", columns))} FROM {table}" + Clause(" WHERE ", selection)
                + Clause(" GROUP BY ", groupBy) + Clause(" HAVING ", having) + Clause(" ORDER BY ", orderBy) + Clause(" LIMIT ", limit), selectionArgs);

        public ICursor RawQuery(string sql, string[] selectionArgs)
        {
            using var reader = Command(sql, selectionArgs).ExecuteReader();
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            return new Cursor(Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray(), rows);
        }

        public long Insert(string table, string nullColumnHack, ContentValues values)
        {
            // nullColumnHack is ignored in this stub, and a failing insert throws a
            // SqliteException, unlike Android, which returns -1.
            Command($"INSERT INTO {table} ({string.Join(", ", values.Map.Keys)}) VALUES ({string.Join(", ", values.Map.Keys.Select(_ => "?"))})", values.Map.Values).ExecuteNonQuery();
            return Scalar("SELECT last_insert_rowid()");
        }

        public int Update(string table, ContentValues values, string whereClause, string[] whereArgs) =>
            Command($"UPDATE {table} SET {string.Join(", ", values.Map.Keys.Select(key => key + " = ?"))}" + Clause(" WHERE ", whereClause),
                values.Map.Values.Concat(whereArgs ?? [])).ExecuteNonQuery();

        public int Delete(string table, string whereClause, string[] whereArgs) =>
            Command($"DELETE FROM {table}" + Clause(" WHERE ", whereClause), whereArgs).ExecuteNonQuery();

        public void Close() => connection.Close();

        static string Clause(string keyword, string text) => string.IsNullOrEmpty(text) ? "" : keyword + text;

        // Microsoft.Data.Sqlite binds no bare '?': each becomes @p0, @p1, … in order.
        SqliteCommand Command(string sql, IEnumerable<object> args)
        {
            var command = connection.CreateCommand();
            int n = 0;
            command.CommandText = Regex.Replace(sql, @"\?", _ => "@p" + n++);
            n = 0;
            foreach (var arg in args ?? [])
                command.Parameters.AddWithValue("@p" + n++, arg ?? DBNull.Value);
            return command;
        }
    }
}
