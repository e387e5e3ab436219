/*
 * Maps a Bean subclass T onto a SQLite table by reflection. The static constructor collects, once
 * per T, every primitive or string instance field of T and its base classes (including Bean's
 * private _id), keyed by name. Reads build SQL from the table name, bind values through Database's
 * $n parameters, and copy each non-null column into the field of the same name. Insert writes
 * every collected field except the id, then reads last_insert_rowid back into the bean. Subclasses
 * supply GetBeanClass and may override OnCreate and OnUpgrade.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Common.System.Base.Data.DB.DB;
using Common.System.Base.Data.DB.Wrapper;

namespace Common.System.Base.Data.DB
{
    // 表的读写：表名为Bean类名，列为Bean的字段（含私有字段与_id）
    public abstract class BaseDao<T> : IDao where T : Bean, new()
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own map. Derived types are walked
        /// first, so a base-class field with the same name overwrites the derived one.
        /// </summary>
        private static readonly Dictionary<string, FieldInfo> Fields = new Dictionary<string, FieldInfo>();

        protected readonly Database _database;

        static BaseDao()
        {
            for (var type = typeof(T); type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only primitive types and string become columns. Enums, decimal, DateTime and
                    // object fields are not mapped.
                    if (field.FieldType.IsPrimitive || field.FieldType == typeof(string))
                    {
                        Fields[field.Name] = field;
                    }
                }
            }
        }

        protected BaseDao(Database database)
        {
            _database = database;
        }

        public abstract Type GetBeanClass();

        public virtual void OnCreate(Database db)
        {
        }

        public virtual void OnUpgrade(Database db, int oldVersion, int newVersion)
        {
        }

        private string TableName
        {
            // The table name is the bean class's simple name with no namespace, so a class
            // PlayerRecord maps to table PlayerRecord.
            get { return GetBeanClass().Name; }
        }

        public List<T> GetAllData()
        {
            return Query("SELECT * FROM " + TableName);
        }

        public T GetItem(string column, long value)
        {
            // The column name is placed into the SQL text and only the value is bound as $0.
            // Returns null when no row matches.
            var list = Query("SELECT * FROM " + TableName + " WHERE " + column + " = $0 LIMIT 1", value);
            return list.Count > 0 ? list[0] : null;
        }

        public bool Exist(List<ConditionPair> pairs)
        {
            // Two pairs produce "SELECT COUNT(*) FROM T WHERE a = $0 AND b = $1". An empty list
            // counts every row, so the result is true for any non-empty table.
            var sql = "SELECT COUNT(*) FROM " + TableName;
            var args = new object[pairs.Count];
            for (int i = 0; i < pairs.Count; i++)
            {
                sql += (i == 0 ? " WHERE " : " AND ") + pairs[i].Column + " " + pairs[i].Operator + " $" + i;
                args[i] = pairs[i].Value;
            }

            using (var command = _database.CreateCommand(sql, args))
            {
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        // 返回新记录的_id，失败返回-1
        public long Insert(T bean)
        {
            var columns = new List<string>();
            var names = new List<string>();
            var args = new List<object>();
            foreach (var field in Fields.Values)
            {
                // The field named SuperDatabase.ID is left out so the database assigns the key.
                if (field.Name == SuperDatabase.ID)
                {
                    continue;
                }
                columns.Add(field.Name);
                // Placeholder numbers follow args.Count, so they match the indexes CreateCommand
                // binds: $0, $1 and so on.
                names.Add("$" + args.Count);
                args.Add(field.GetValue(bean));
            }

            var sql = "INSERT INTO " + TableName + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", names) + ")";
            if (_database.Execute(sql, args.ToArray()) <= 0)
            {
                return -1;
            }

            // last_insert_rowid is per connection. Database keeps a single connection, so this
            // reads the row just inserted.
            using (var command = _database.CreateCommand("SELECT last_insert_rowid()"))
            {
                long id = Convert.ToInt64(command.ExecuteScalar());
                // Requires a collected field named SuperDatabase.ID; Bean's _id fills this role.
                // The new key is written into the bean passed in.
                Fields[SuperDatabase.ID].SetValue(bean, id);
                return id;
            }
        }

        private List<T> Query(string sql, params object[] args)
        {
            var list = new List<T>();
            using (var command = _database.CreateCommand(sql, args))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var bean = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Columns that are NULL or have no matching field are skipped, and the
                        // field keeps its default. Convert.ChangeType turns SQLite's long, double
                        // or string into the field type; for example, an INTEGER 1 becomes true in
                        // a bool field.
                        if (!reader.IsDBNull(i) && Fields.TryGetValue(reader.GetName(i), out var field))
                        {
                            field.SetValue(bean, Convert.ChangeType(reader.GetValue(i), field.FieldType));
                        }
                    }
                    list.Add(bean);
                }
            }
            return list;
        }
    }
}
