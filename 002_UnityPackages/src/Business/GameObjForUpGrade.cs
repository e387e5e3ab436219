/*
 * On Start, subscribes to the gift animation finish event of the scene's GiftScript. When the
 * event fires, it instantiates the GetRewardPanel prefab under this object's grandparent. A
 * GiftScript must exist when Start runs.
 */
using UnityEngine;
using Main;

namespace Business
{
    public class GameObjForUpGrade : MonoBehaviour
    {
        private void Start()
        {
            RegisterEvent();
        }

        void RegisterEvent()
        {
            UnityEngine.Object.FindObjectOfType<GiftScript>()._OnGiftAnimFinish += LoadDialog;
        }

        void LoadDialog()
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Business/GetRewardPanel");
            Instantiate(prefab, transform.parent.parent, false);
        }
    }
}
