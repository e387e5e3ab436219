/*
 * A serializable pair of card colours, normal and checked, edited in the Inspector and exposed
 * read-only. Both default to white.
 */
using System;
using UnityEngine;

// 卡牌颜色配置
[Serializable]
public class Colors
{
    [SerializeField] private Color m_NormalColor = Color.white;

    [SerializeField] private Color m_CheckedColor = Color.white;

    public Color NormalColor
    {
        get { return m_NormalColor; }
    }

    public Color CheckedColor
    {
        get { return m_CheckedColor; }
    }
}
