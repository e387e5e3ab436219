using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Common.System.Base.Data.DB
{
    // SQLite数据库：文件位于persistentDataPath/name，版本号存于user_version；首次使用时建表或升级
    public abstract class Database
    {
        private readonly string _name;
        private readonly int _version;
        private SqliteConnection _connection;

        protected Database(string name, int version)
        {
            _name = name;
            _version = version;
        }

        protected virtual void onCreate()
        {
        }

        protected virtual void onUpgrade(int oldVersion, int newVersion)
        {
        }

        private SqliteConnection GetConnection()
        {
            if (_connection != null)
            {
                return _connection;
            }

            // The field is assigned before the version checks. This lets the CreateCommand and
            // Execute calls made here, and any made from onCreate or onUpgrade, reuse this
            // connection instead of recursing into GetConnection.
            _connection = new SqliteConnection("Data Source=" + Path.Combine(UnityEngine.Application.persistentDataPath, _name));
            _connection.Open();
            int oldVersion;
            using (var command = CreateCommand("PRAGMA user_version"))
            {
                oldVersion = Convert.ToInt32(command.ExecuteScalar());
            }
            // Example: a new file reads 0, so onCreate runs. A stored 1 with _version 2 calls
            // onUpgrade(1, 2). An equal or higher stored value runs neither.
            if (oldVersion == 0)
            {
                onCreate();
            }
            else if (oldVersion < _version)
            {
                onUpgrade(oldVersion, _version);
            }
            // Written on every open, so a stored version higher than _version is also set back to
            // _version.
            Execute("PRAGMA user_version = " + _version);
            return _connection;
        }

        // 参数依次绑定到 $0, $1 ...
        public SqliteCommand CreateCommand(string sql, params object[] args)
        {
            var command = GetConnection().CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                // Null arguments are bound as DBNull so they become SQL NULL.
                command.Parameters.AddWithValue("$" + i, args[i] ?? DBNull.Value);
            }
            return command;
        }

        public int Execute(string sql, params object[] args)
        {
            using (var command = CreateCommand(sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
