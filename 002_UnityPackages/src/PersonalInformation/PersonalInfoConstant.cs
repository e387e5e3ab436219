/*
 * Profile fallbacks: a January 1 birthday, and occupation code 1, shown by default.
 */
namespace PersonalInformation
{
    public static class PersonalInfoConstant
    {
        /// <summary>
        /// 用于默认显示生日
        /// </summary>
        public const int DEFAULT_BIRTH_MONTH = 1;
        public const int DEFAULT_BIRTH_DAY = 1;

        public const int DEFAULT_OCCUPATION = 1;
    }
}
