/*
 * Outfit codes spaced 15 apart, running from -30 to 30 with Yellow at zero.
 */
namespace Models.Skins
{ 
    //不同的皮肤装扮
    public static class ModelSkinConstants
    {
        public const int Normal = -30;
        public const int Jack = -15;
        public const int Yellow =  0;
        public const int Noble=  15;
        public const int CollegeStyle=  30;
    }
}
