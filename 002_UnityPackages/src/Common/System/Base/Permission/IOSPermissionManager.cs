namespace Common.System.Base.Permission
{
    /// <summary>
    /// ios端，暂时不需要，占空
    /// </summary>
    abstract class IOSPermissionManager : PermissionManager
    {
    }
}
