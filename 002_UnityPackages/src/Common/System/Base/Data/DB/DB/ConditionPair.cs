/*
 * Describes one term of a WHERE clause for BaseDao.Exist: a column, a value to bind, and a
 * comparison mapped to its SQL operator text.
 */
namespace Common.System.Base.Data.DB.DB
{
    public enum Condition
    {
        EQUAL_TO
    }

    // 查询条件：列 运算符 值
    public class ConditionPair
    {
        /// <summary>
        /// Indexed by the Condition enum's integer value, so its order must match the enum's order.
        /// </summary>
        private static readonly string[] Operators = {"="};

        public string Column { get; }
        public string Value { get; }
        public Condition Op { get; }

        public ConditionPair(string column, string value, Condition op)
        {
            Column = column;
            Value = value;
            Op = op;
        }

        public string Operator
        {
            get { return Operators[(int) Op]; }
        }
    }
}
