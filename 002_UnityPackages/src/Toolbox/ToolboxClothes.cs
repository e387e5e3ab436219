/*
 * A toolbox tile that, when clicked, reports event 3 and loads "ClothesScene" through
 * TransitionManager with the assigned camera.
 */
using Business.Report;
using UnityEngine;
using UnityEngine.UI;
using Common.Application;

namespace Toolbox
{
    public class ToolboxClothes : MonoBehaviour
    {
        public Camera camera;
    
        public Image _item;

        void Start()
        {
            _item.GetComponent<Button>().onClick.AddListener(() =>
            {
                mate_cn_toolbox.DoReport(3);
                TransitionManager.GetInstance().LoadSceneWithTransition("ClothesScene", camera, null);
            });
        }
    }
}
