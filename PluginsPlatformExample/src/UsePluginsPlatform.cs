/*
 * On Start, reads one value of each type (string, int, bool, double and long) from the example
 * section through Cube, passing a default with each call, and logs the results.
 */
using Plugins.Platform.Wrapper;
using UnityEngine;

namespace Plugins.Platform.Example
{
    public class UsePluginsPlatform : MonoBehaviour
    {
        const string SECTION = "example";

        void Start()
        {
            Debug.Log("text = " + Cube.getStringValue(SECTION, "text", "none"));
            Debug.Log("count = " + Cube.getIntValue(SECTION, "count", 0));
            Debug.Log("on = " + Cube.getBooleanValue(SECTION, "on", false));
            Debug.Log("rate = " + Cube.getDoubleValue(SECTION, "rate", 0.25));
            Debug.Log("size = " + Cube.getLongValue(SECTION, "size", 0L));
        }
    }
}
