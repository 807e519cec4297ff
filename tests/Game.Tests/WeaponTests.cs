using UnityEngine;
using Xunit;

// Jobs 17-19: weapons (equip, upgrade with gold and materials), gear upgrade and hero HP, drone perk reroll.
public class WeaponTests
{
    private static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    // As the weapon page's gold upgrade button does (WeaponProperties.GoldUpgrade).
    private static bool GoldUpgrade(string wpnStarID)
    {
        ST_GUNLEVEL levelData = GunLevelManager.Instance.GetGunLevelData(wpnStarID);
        if (!GunLevelManager.Instance.IsMaterEnough(levelData) || !GunLevelManager.Instance.IsGoldEnough(levelData.NeedGold))
        {
            return false;
        }
        GunLevelManager.Instance.CostMater(levelData);
        GunLevelManager.Instance.SetGunLevel(wpnStarID, levelData.Level + 1);
        Player.initWeapenData();
        return true;
    }

    [Fact]
    public void NewGunIsEquippedAndUpgradedAndBothAreKeptAfterARestart()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectWeapen, 1104, 1);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 1000);

        GunDataManager.Instance.UseGun(GunDataManager.Instance.GetGunDataByWeaponID(1104));
        string wpnStarID = "1104_" + (int)GunDataManager.Instance.GetGunDataByWeaponID(1104).WeaponStar;
        int attackBefore = (int)WeaponDataManager.instance.GetWeaponData(wpnStarID).Attack;
        Assert.True(GoldUpgrade(wpnStarID));

        Assert.Equal(1104001, Player.GetFirstWeaponIDs());
        Assert.Equal(900, Player.GoldMoney);
        Assert.Equal(2, GunLevelManager.Instance.GetGunLevelData(wpnStarID).Level);
        Assert.True(WeaponDataManager.instance.GetWeaponData(wpnStarID).Attack > attackBefore);

        FreshGame.Restart();
        Assert.Equal(1104001, Player.GetFirstWeaponIDs());
        Assert.Equal(2, GunLevelManager.Instance.GetGunLevelData(wpnStarID).Level);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void FragmentsFromTheHonorShopCraftTheGun()
    {
        FreshGame.Start();
        int debrisID = WeapoCompositionData.Instance.GetDebrisID(1204);
        // The honor shop grants fragments (UIHonorGoods), twice 5.
        Assert.True(WeapoCompositionData.Instance.AddDebris(debrisID, 5, 0));
        Assert.True(WeapoCompositionData.Instance.AddDebris(debrisID, 5, 0));

        WeaponInif gun = new WeaponInif();
        gun.initWeaponInif("1204_1");
        Assert.Equal(10, (int)gun.m_curDebNum);
        Assert.True(gun.m_IsHold && gun.m_NeedDebNum <= gun.m_curDebNum);

        // As the weapon page's craft button does (WeaponCanvasUI.Synthetic).
        WeapoCompositionData.Instance.AddDebris(debrisID, -(int)gun.m_NeedDebNum, 59);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectWeapen, 1204, 1);

        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1204));
        Assert.Equal(0, (int)WeapoCompositionData.Instance.GetDebris(debrisID));
        Assert.Equal(0, (int)SaveManager.Instance.GetDebris(debrisID));
    }

    [Fact]
    public void GearGoldUpgradeRaisesLevelAndHeroHp()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 150);
        EquipUIData helmet = EquipDataManager.Instance.m_equipDatas[0];
        int hpBefore = Player.m_playerData.GetHeroMaxHP();

        Assert.True(EquipDataManager.Instance.GoldUpgrade(helmet, 0));

        Assert.Equal(2, (int)helmet.m_mainData.m_level);
        Assert.Equal(50, Player.GoldMoney);
        Assert.Equal(hpBefore + 20, Player.m_playerData.GetHeroMaxHP());
        Assert.Equal(20102, (int)SaveManager.Instance.LoadPlayerData().m_equipID[0]);
        Assert.Equal(1, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_equipUp));

        // Too little gold for level 3 (200): nothing changes.
        Assert.False(EquipDataManager.Instance.GoldUpgrade(helmet, 0));
        Assert.Equal(2, (int)helmet.m_mainData.m_level);
        Assert.Equal(50, Player.GoldMoney);

        FreshGame.Restart();
        Assert.Equal(2, (int)EquipDataManager.Instance.m_equipDatas[0].m_mainData.m_level);
        Assert.Equal(hpBefore + 20, Player.m_playerData.GetHeroMaxHP());
    }

    [Fact]
    public void DronePerkRerollCostsDiamondsAndSavesTheNewPerk()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 15);
        GameObject slot = new GameObject("DronePerk1");
        slot.AddComponent<DronePerk>().getData(101, 1, 1);
        UnityEngine.Main.RunFrames(1);
        string first = PlayerPrefs.GetString("DronePerk1011");
        Assert.Equal("1", first);

        UnityEngine.Main.Execute("click DronePerk1/ResetButton");
        string second = PlayerPrefs.GetString("DronePerk1011");
        Assert.NotEqual(first, second);
        Assert.Equal(5, Player.Diamonds);

        // 5 diamonds do not pay for another reroll.
        UnityEngine.Main.Execute("click DronePerk1/ResetButton");
        Assert.Equal(second, PlayerPrefs.GetString("DronePerk1011"));
        Assert.Equal(5, Player.Diamonds);
    }
}
