/// <summary>
/// Gives the player one reward or purchase entry (diamonds, gold, weapon, item, energy, ...);
/// a negative number takes it away. The source is the reason code the analytics report carries.
/// </summary>
public class AddObjectManager
{
    private static AddObjectManager m_instance;

    public static AddObjectManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AddObjectManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Source 0 is reported when the caller gives none.
    /// </summary>
    public void AddObjectByObjectInfo(GameDefine.ObjectInfo info)
    {
        AddObjectByObjectInfo(info, 0);
    }

    public void AddObjectByObjectInfo(GameDefine.ObjectInfo info, UmaEnvir.UmaResourceDecType source)
    {
        AddObjectByObjectInfo(info, (int)source);
    }

    /// <summary>
    /// num is applied as given: positive adds and negative removes, e.g. objectNum -1 with
    /// ObjectItem takes one item away. Types with no case below change nothing but still raise
    /// PLAYERDATACHANGE at the end.
    /// </summary>
    public void AddObjectByObjectInfo(GameDefine.ObjectInfo info, int source)
    {
        int num = info.objectNum;
        switch (info.objectType)
        {
            case GameDefine.EN_ObjectType.ObjectDiamond:
                PlayerDataManager.GetInstance().DiamondsChange(num);
                break;
            case GameDefine.EN_ObjectType.ObjectGold:
                PlayerDataManager.GetInstance().MoneyChange(num);
                // MoneyChange runs first, so the report carries the total after the change.
                // Diamonds, items and the other types are not reported from here.
                DataReportManager.instance.getGoldNew(source, num, PlayerDataManager.GetInstance().GoldMoney);
                break;
            case GameDefine.EN_ObjectType.ObjectItem:
                // A weapon fragment (5 + weapon id, WeapoCompositionData.AddDebris/WeaponsToDebris)
                // goes to the fragment store that crafting reads.
                if (WeapoCompositionData.Instance.DebrisDict.ContainsKey(info.objectId))
                {
                    WeapoCompositionData.Instance.save(info.objectId, num);
                }
                else
                {
                    ItemManager.instance.AddItem(info.objectId, num);
                }
                break;
            case GameDefine.EN_ObjectType.ObjectEnergy:
                EnergyMgr.Instance.AddEnergy(num);
                break;
            case GameDefine.EN_ObjectType.ObjectWeapen:
                // The weapon is unlocked whatever num is, so a negative entry does not lock it
                // again.
                WeaponDataManager.instance.weaponUnLock(info.objectId);
                break;
            case GameDefine.EN_ObjectType.ObjectVip:
                // Vip, EquipUpMax, Model and Drone act only on a positive num; zero or negative
                // entries leave them untouched.
                if (num > 0)
                {
                    SaveManager.saveVIPPresent();
                }
                break;
            case GameDefine.EN_ObjectType.ObjectEquipUpMax:
                if (num > 0)
                {
                    EquipDataManager.Instance.OnceUpgradeAllMax();
                }
                break;
            case GameDefine.EN_ObjectType.ObjectHonor:
                // Honor is the only type besides gold whose handler receives the source code.
                CurrencyManager.Instance.AddHonor(num, source);
                break;
            case GameDefine.EN_ObjectType.ObjectModel:
                if (num > 0)
                {
                    SaveManager.Instance.SaveRoleData(2);
                }
                break;
            case GameDefine.EN_ObjectType.ObjectDrone:
                if (num > 0)
                {
                    SaveManager.Instance.IntializeDrone(info.objectId);
                }
                break;
        }
        // Sent once per call whatever the type, so listeners such as the HP button's count label
        // refresh after every grant or removal.
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
}
