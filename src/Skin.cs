/*
 * Swaps sprites on a list of Images according to a SkinType. Init must run first: it fills each
 * SkinObject's m_SkinDic from m_SkinInfos, with a later entry for the same type overwriting an
 * earlier one, and UseSkin reads only that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SkinItem
{
    public Sprite m_Icon = null;
    public SkinType m_Type = SkinType.DAY;
}

[System.Serializable]
public class SkinObject
{
    public Image m_Texture = null;
    public List<SkinItem> m_SkinInfos = new List<SkinItem>();
    /// <summary>
    /// Unity does not serialize dictionaries, so this stays empty until Init fills it.
    /// </summary>
    public Dictionary<SkinType, Sprite> m_SkinDic = new Dictionary<SkinType, Sprite>();
}

public class SkinComponent : MonoBehaviour
{
    SkinType m_Type = SkinType.DAY;

    [SerializeField]
    List<SkinObject> m_List = new List<SkinObject>();

    public virtual void Init()
    {
        foreach (var obj in m_List)
        {
            foreach (var skin in obj.m_SkinInfos)
            {
                if (!obj.m_SkinDic.ContainsKey(skin.m_Type))
                {
                    obj.m_SkinDic.Add(skin.m_Type, null);
                }

                obj.m_SkinDic[skin.m_Type] = skin.m_Icon;
            }
        }
    }

    /// <summary>
    /// m_Type starts as DAY, so UseSkin(DAY) before any other type does nothing. A type with no
    /// sprite falls back to DAY, which throws KeyNotFoundException if DAY is also missing.
    /// </summary>
    public virtual void UseSkin(SkinType type)
    {
        if (m_Type == type)
        {
            return;
        }

        m_Type = type;

        foreach (var obj in m_List)
        {
            if (obj.m_Texture != null)
            {
                if (obj.m_SkinDic.ContainsKey(m_Type))
                {
                    obj.m_Texture.sprite = obj.m_SkinDic[m_Type];
                }
                else
                {
                    obj.m_Texture.sprite = obj.m_SkinDic[SkinType.DAY];
                }
            }
        }
    }
}
