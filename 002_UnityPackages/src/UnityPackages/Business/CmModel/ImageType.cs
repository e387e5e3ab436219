/*
 * Format tags jpg, png and wav, numbered 0, 1 and 2 in that order.
 */
namespace UnityPackages.Business.CmModel
{
    public enum ImageType
    {
        jpg, png, wav
    }
}
