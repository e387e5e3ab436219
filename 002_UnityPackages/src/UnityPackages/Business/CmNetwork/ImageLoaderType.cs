/*
 * The same jpg, png and wav tags as ImageType, in the network namespace.
 */
namespace UnityPackages.Business.CmNetwork
{
    public enum ImageLoaderType { jpg, png, wav}
}
