/*
 * Hooks a table wrapper receives with the Database on creation and on a version upgrade, plus the
 * Type of its bean class.
 */
using System;

namespace Common.System.Base.Data.DB.Wrapper {
    public interface IDao {
        void OnCreate(Database db);

        void OnUpgrade(Database db, int oldVersion, int newVersion);

        Type GetBeanClass();
    }
}
