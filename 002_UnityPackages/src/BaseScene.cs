using UnityEngine;

// 场景脚本基类
public class BaseScene : MonoBehaviour
{
}
