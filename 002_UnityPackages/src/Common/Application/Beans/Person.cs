/*
 * A plain data bean for a person record with one property per primitive type: string, int, bool,
 * float, double, short and byte. Each property passes straight through to a private field with no
 * checks, and PersonDao uses the class as its bean type.
 */
using Common.System.Base.Data.DB.Wrapper;

namespace Common.Application.Beans
{
    public class Person : Bean
    {
        private string _name;

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Unset fields keep C# defaults: a null name, 0 for the numbers and false for gender.
        /// </summary>
        private int age;

        public int Age
        {
            get => age;
            set => age = value;
        }

        private bool gender;

        public bool Gender
        {
            get => gender;
            set => gender = value;
        }

        private float floatData;

        public float FloatData
        {
            get => floatData;
            set => floatData = value;
        }

        private double doubleData;

        public double DoubleData
        {
            get => doubleData;
            set => doubleData = value;
        }

        private short shortData;

        public short ShortData
        {
            get => shortData;
            set => shortData = value;
        }

        private byte byteData;

        public byte ByteData
        {
            get => byteData;
            set => byteData = value;
        }

    }
}
