/*
 * Marks the chosen Graphic's vertices dirty every frame, so its mesh effects rebuild continuously.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetDirty : MonoBehaviour
{
    public Graphic m_graphic;

    void Reset()
    {
        m_graphic = GetComponent<Graphic>();
    }

    void Update()
    {
        // 使Mesh重新算并赋值给CanvasRenderer
        m_graphic.SetVerticesDirty();
    }
}
