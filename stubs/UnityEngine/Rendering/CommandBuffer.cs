// Stand-in for Unity's UnityEngine.Rendering.CommandBuffer: named by the Live2D copies only.
namespace UnityEngine.Rendering
{
    public class CommandBuffer { }
}
