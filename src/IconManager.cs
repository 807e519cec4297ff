using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the UI sprites by name from Resources/UI and keeps them. Item and weapon icons are named
/// after their ids (UI/Item/&lt;id&gt;, UI/Weapon/&lt;id&gt;); the frame behind a reward icon is chosen by
/// the kind of object (UI/Board/&lt;kind&gt;).
/// </summary>
public class IconManager
{
    private const string ROOT = "UI/";

    private static IconManager m_instance;

    private Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

    public static IconManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new IconManager();
            }
            return m_instance;
        }
    }

    public Sprite GetSpriteByImgName(string imgName)
    {
        if (string.IsNullOrEmpty(imgName))
        {
            return null;
        }
        Sprite sprite;
        if (!m_sprites.TryGetValue(imgName, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(ROOT + imgName);
            m_sprites[imgName] = sprite;
        }
        return sprite;
    }

    public Sprite GetSpriteOfItemByItemId(int itemId)
    {
        return GetSpriteByImgName("Item/" + itemId);
    }

    public Sprite GetSpriteOfWeaponByWeaponID(int weaponId)
    {
        return GetSpriteByImgName("Weapon/" + weaponId);
    }

    public Sprite GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType type, int id)
    {
        return GetSpriteByImgName("Board/" + type);
    }

    /// <summary>
    /// The frame behind a reward given as a shop good type.
    /// </summary>
    public Sprite GetSpriteOfBoardByTypeAndId(GameDefine.EN_GoodType type, int id)
    {
        return GetSpriteByImgName("Board/" + type);
    }
}
