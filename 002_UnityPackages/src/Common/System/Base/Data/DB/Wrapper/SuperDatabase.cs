/*
 * Manages DAOs for a database. registerDao records each DAO type under the schema version that
 * introduced it and creates one instance keyed by type name. onCreate builds tables for all
 * registered DAOs. onUpgrade builds tables only for versions after the old one, then lets every
 * DAO migrate. Table columns come from reflection over each DAO's bean class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.System.Base.Data.DB.Wrapper
{
    public abstract class SuperDatabase : Database
    {
        public const string ID = "_id";
        private readonly Dictionary<int, List<Type>> _daoTypes;
        private readonly Dictionary<string, IDao> _daoMap;

		protected SuperDatabase(string name, int version) : base(name, version)
		{
			_daoTypes = new Dictionary<int, List<Type>>();
			_daoMap = new Dictionary<string, IDao>();
		}

		/// <summary>
		/// The DAO type needs a constructor taking this database, since it is created with this as
		/// its only argument; two types with the same simple name leave only the later instance in
		/// the map.
		/// </summary>
		public void registerDao<T>(int version)
			where T : IDao
		{
			Type t = typeof(T);
			List<Type> daos;
			if (!_daoTypes.ContainsKey(version))
			{
				daos = new List<Type>();
				_daoTypes[version] = daos;
			}
			else
			{
				daos = _daoTypes[version];
			}
			daos.Add(t);

			_daoMap[t.Name] = Activator.CreateInstance(t, this) as IDao;
		}

		public T GetDao<T>()
			where T : IDao
		{
			return GetDao<T>(typeof(T).Name);
		}

		public T GetDao<T>(string daoName)
			where T : IDao
		{
			return (T)_daoMap[daoName];
		}

		protected override void onCreate()
		{
			foreach (IDao dao in _daoMap.Values)
			{
				createTable(this, dao.GetBeanClass());
				dao.OnCreate(this);
			}
		}

		protected override void onUpgrade(int oldVersion, int newVersion)
		{
			// For oldVersion 1 and newVersion 3, tables for DAOs registered at versions 2 and 3
			// are created, and those from version 1 are left alone.
			for (int ver = oldVersion + 1; ver <= newVersion; ver++)
			{
				List<Type> daos;
				if (_daoTypes.ContainsKey(ver))
				{
					daos = _daoTypes[ver];
					foreach (var t in daos)
					{
						IDao dao = _daoMap[t.Name];
						createTable(this, dao.GetBeanClass());
					}
				}
			}

			foreach (IDao dao in _daoMap.Values)
			{
				dao.OnUpgrade(this, oldVersion, newVersion);
			}
		}

        public static void createTable(Database database, Type beanType)
        {
            string sql = "CREATE TABLE IF NOT EXISTS " + beanType.Name + " (" + ID + " INTEGER PRIMARY KEY AUTOINCREMENT";
			// DeclaredOnly plus the walk up the base types picks up private fields of base
			// classes, which one GetFields call would miss; the derived class's columns come
			// first.
			while (beanType != null)
			{
				var fields = beanType.GetFields(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.DeclaredOnly);
				foreach (var field in fields)
				{
					if (field.IsStatic || field.IsLiteral)
					{
						continue;
					}
					sql += getSql(field);
				}
				beanType = beanType.BaseType;
				if (beanType == typeof(object))
				{
					break;
				}
			}
            sql += ")";
            database.Execute(sql);
        }

        /// <summary>
        /// Returns "" for the _id field, which is already the primary key, and for any type other
        /// than string, the listed integer types, double and float, so such fields get no column.
        /// </summary>
        private static string getSql(global::System.Reflection.FieldInfo field)
        {
            string sql = "";
            string fieldName = field.Name;
			if (ID.Equals(fieldName))
			{
				return sql;
			}
            Type fieldType = field.FieldType;
            if (fieldType == typeof(string))
            {
                sql = ", " + fieldName + " TEXT";
            }
            else if (fieldType == typeof(int) || fieldType == typeof(long) || fieldType == typeof(bool) || fieldType == typeof(short) || fieldType == typeof(byte))
            {
                sql = ", " + fieldName + " INTEGER";
            }
            else if (fieldType == typeof(double) || fieldType == typeof(float))
            {
                sql = ", " + fieldName + " REAL";
            }
            return sql;
        }
    }
}
