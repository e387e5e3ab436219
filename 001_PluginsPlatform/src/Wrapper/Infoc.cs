/*
 * Builds report rows for one table from keyed values and sends them in one string to
 * InfocForAndroid. A subclass names the table and seeds fields in reset, and callers chain set
 * calls before report.
 */
using System.Collections.Generic;
using System.Text;
using Plugins.Platform.Android;
using Plugins.Platform.iOS;

namespace Plugins.Platform.Wrapper
{
    public abstract class Infoc
    {
        /// <summary>
        /// Used by set(string, bool): true is stored as 1 and false as 0.
        /// </summary>
        public const int TRUE = 1;
        public const int FALSE = 0;
        public const int DEFAULT = 0;
        public const int INVALID = -1;

        private string _tableName;
        private bool _isForce;
        private Dictionary<string, object> _data;

        protected Infoc()
        {
            _tableName = getTableName();
            _data = new Dictionary<string, object>();
            // Both abstract calls happen during base construction, ahead of any subclass
            // constructor code.
            reset();
        }

        protected abstract void reset();

        protected abstract string getTableName();

        protected void setTableName(string tableName)
        {
            _tableName = tableName;
        }

        public Infoc set(string key, int value)
        {
            // Indexer assignment overwrites a repeated key instead of throwing.
            _data[key] = value;
            return this;
        }

        public Infoc set(string key, short value)
        {
            _data[key] = value;
            return this;
        }

        public Infoc set(string key, byte value)
        {
            _data[key] = value;
            return this;
        }

        public Infoc set(string key, long value)
        {
            _data[key] = value;
            return this;
        }

        public Infoc set(string key, bool value)
        {
            _data[key] = value ? TRUE : FALSE;
            return this;
        }

        public Infoc set(string key, string value)
        {
            _data[key] = value;
            return this;
        }

        public void setForce(bool isForce)
        {
            _isForce = isForce;
        }

        public void report()
        {
            // isFirst keeps the & separator off the front, so fields x=5 and y=0 become x=5&y=0.
            // The fields are kept after sending, so a second report resends them.
            bool isFirst = true;
            var data = new StringBuilder();
            foreach (var kv in _data)
            {
                if (isFirst)
                {
                    data.Append(kv.Key).Append("=").Append(kv.Value);
                    isFirst = false;
                    continue;
                }

                data.Append("&").Append(kv.Key).Append("=").Append(kv.Value);
            }

            report(_tableName, data.ToString(), _isForce);
        }

        private static void report(string tableName, string data, bool isForce)
        {
            InfocForAndroid.report(tableName, data, isForce);
        }
    }
}
