/*
 * UI-level tests that drive the game through text commands, read the resulting widgets by
 * hierarchy path, and check both what is shown and what the data managers hold. Each test starts a
 * fresh game through FreshGame, grants just enough currency or items for the planned actions, and
 * clicks through a screen. It then checks that a further action is refused once the stock runs out
 * and that no exception was counted. Most tests end with FreshGame.Restart to prove the changes
 * were saved rather than only held in memory.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The weapon screen (browse, upgrade, craft, equip, star advance, honor shop), the gear screen and
// the hero HP, the drone screen, each through its screen.
public class WeaponTests
{
    /// <summary>
    /// Prefixes are concatenated with child names, so each must end in a slash.
    /// </summary>
    private const string Weapon = "MainCanvas/WeaponCanvas(Clone)/weaponInfoPanel/";
    private const string Gear = "MainCanvas/EquipMenu/Panel/equipBg/";
    private const string Drone = "MainCanvas/DroneCanvas/root/";

    private static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    /// <summary>
    /// Commands run strictly in order; "wait" and "frames" steps give instantiated boards time to
    /// appear before the next click or read.
    /// </summary>
    private static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            UnityEngine.Main.Execute(c);
        }
    }

    // An object by path below an active root (GameObject.Find skips inactive objects).
    private static GameObject Obj(string path)
    {
        // The path must contain a slash; with none, IndexOf gives -1 and Substring(0, -1) throws.
        // Only the first segment goes through GameObject.Find and so must be active, while
        // Transform.Find below it also reaches inactive children.
        int slash = path.IndexOf('/');
        Transform root = GameObject.Find(path.Substring(0, slash)).transform;
        return root.Find(path.Substring(slash + 1)).gameObject;
    }

    private static string Text(string path)
    {
        // Throws if the object has no UnityEngine.UI.Text component.
        return Obj(path).GetComponent<Text>().text;
    }

    private static bool Active(string path)
    {
        // activeInHierarchy is false when any parent is inactive, so a hidden panel hides all its
        // children.
        return Obj(path).activeInHierarchy;
    }

    // A returning player who passed the first five levels (the PVP level opens the star advance and
    // the honor shop).
    private static void ReturningPlayer()
    {
        FreshGame.Start();
        // Levels 1 to 5 are saved before OpenMenu so the menu reads them when it builds.
        for (int i = 1; i <= 5; i++)
        {
            SaveManager.Instance.saveLevelStatus(i, 2);
        }
        FreshGame.OpenMenu();
    }

    [Fact]
    public void WeaponScreenUpgradesCraftsEquipsAndAdvancesAStarAndAllIsKept()
    {
        ReturningPlayer();
        // 5600 gold is exactly enough: levels 2 to 10 take 100+200+...+900 = 4500, level 11 takes
        // 1000 more, leaving the 100 asserted below.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 5600);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 8012, 2);
        Run("click MainCanvas/MainMenu/PanelBtm/Imagefuc2", "wait 1");
        Assert.Equal("Rifle 1101", Text(Weapon + "name/typeNameText"));
        Assert.False(Active(Weapon + "PanelChangeWep/RifleScroll/Content/1101/lock"));
        Assert.True(Active(Weapon + "PanelChangeWep/RifleScroll/Content/1102/lock"));

        // Levels 2-10 cost gold only (100..900), level 11 1000 gold and two base stones; the 11th
        // press (level 12) lacks the stones and is refused.
        for (int i = 0; i < 11; i++)
        {
            // Ten presses succeed and the eleventh fails for lack of stones, so the level stays at
            // 11.
            Run("click " + Weapon + "info/nohave/upgrade/goldButton");
        }
        Assert.Equal("Lv.11", Text(Weapon + "level/weaponlevelText"));
        Assert.Equal(100, Player.GoldMoney);
        // The two stones granted above were spent on level 11.
        Assert.Equal(0, ItemManager.instance.getItemNumById(8012));

        // Crafting gun 1102 from its ten fragments; the synthetic board shows; then it is equipped.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 51102, 10);
        // ButtonWpRight moves the view to gun 1102 before crafting; "frames 2" lets the result
        // board be created before its title is read.
        Run("click " + Weapon + "ButtonWpRight", "click " + Weapon + "dress/syntheticButton", "frames 2");
        Assert.Equal("合成成功", Text("weaponSyntheticBoard(Clone)/Board/TitleText"));
        Run("click weaponSyntheticBoard(Clone)/Board/CloseButton", "click " + Weapon + "dress/dressButton", "frames 2");
        Assert.True(Active(Weapon + "dress/dressedImage"));
        // Crafting used all ten granted fragments.
        Assert.Equal(0, (int)WeapoCompositionData.Instance.GetDebris(51102));

        // Star advance of gun 1101: star 3 to 4 (30 fragments), then on to the top star 7 (40, 50,
        // 60), which shows no further advance.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 51101, 180);
        // 180 fragments pay for every step: 30+40+50+60 = 180.
        Run("click " + Weapon + "ButtonWpLeft", "click " + Weapon + "info/tagbg/advancedBoardButton",
            "click " + Weapon + "info/grrid/advancedButton", "frames 2");
        Assert.Equal("升星成功", Text("weaponSyntheticBoard(Clone)/Board/TitleText"));
        Assert.Equal(4, (int)GunDataManager.Instance.GetGunDataByWeaponID(1101).WeaponStar);
        // After the first advance 180-30 = 150 fragments remain and the next star costs 40.
        Assert.Equal("150/40", Text(Weapon + "info/grrid/DebrisScrollbar/DebrisNum"));
        Run("click " + Weapon + "info/grrid/advancedButton", "click " + Weapon + "info/grrid/advancedButton",
            "click " + Weapon + "info/grrid/advancedButton", "frames 2");
        // Three more advances spend 40+50+60, reaching star 7, where the max badge replaces the
        // advance grid.
        Assert.True(Active(Weapon + "start/star7"));
        Assert.True(Active(Weapon + "info/max/star"));
        Assert.False(Active(Weapon + "info/grrid"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);

        FreshGame.Restart();
        // After the restart, the level, star and equipped weapon are all read back from saved
        // data.
        Assert.Equal(11, GunLevelManager.Instance.GetGunLevelData("1101_7").Level);
        Assert.Equal(7, (int)GunDataManager.Instance.GetGunDataByWeaponID(1101).WeaponStar);
        Assert.Equal(1102001, Player.GetFirstWeaponIDs());
    }

    [Fact]
    public void HonorShopFromTheWeaponScreenSellsAGunAndFragmentsForHonor()
    {
        ReturningPlayer();
        const string Shop = "MainCanvas/WeaponCanvas(Clone)/HonorShopUI/";
        const string Card = Shop + "Middile/ScrollRect/Grid/UIHonorGoods(Clone)/";
        Run("click MainCanvas/MainMenu/PanelBtm/Imagefuc2", "wait 1", "click " + Weapon + "ButtonWpRight",
            "click " + Weapon + "dress/gainButton");
        Assert.Equal("Rifle M4A1", Text(Card + "goodName"));

        // No honor has been granted yet, so this first purchase is refused and the gun stays
        // unowned.
        Run("click " + Card + "buy");
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1104));

        FreshGame.Give(GameDefine.EN_ObjectType.ObjectHonor, 0, 600);
        // 600 honor minus the gun's price leaves 100, so the gun costs 500.
        Run("click " + Card + "buy", "frames 2");
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1104));
        Assert.Equal("100", Text(Shop + "Middile/HonorNum"));
        Assert.True(Active(Card + "haveImg"));

        // The item tab sells fragments for honor.
        HonorGoods fragments = HonorShopManager.Instance.GetGoddsList(2)[0];
        Assert.Equal((int)GameDefine.EN_ObjectType.ObjectItem, fragments.GrantType);
        // Granting exactly the price means the balance returns to the 100 left after the gun
        // purchase.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectHonor, 0, fragments.Price);
        Run("click " + Shop + "Down/Grid/itemButton", "click " + Card + "buy");
        Assert.Equal(fragments.GrantNum, (int)WeapoCompositionData.Instance.GetDebris(fragments.GrantID));
        Assert.Equal(100, CurrencyManager.Instance.GetHonorNum());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void GearUpgradeOnTheGearScreenRaisesTheHeroHpAndIsKept()
    {
        ReturningPlayer();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 150);
        Run("click MainCanvas/MainMenu/BriefInformation/Imagefuc1", "wait 1", "click " + Gear + "gearPanel/equipSingleNormal_0");
        // "HP:<hero HP>/<the most the gear can give>"
        string health = Gear + "gearPanel/equipmentMaxBoard/healthText";
        // Splitting "HP:300/900" on ':' and '/' gives ["HP", "300", "900"], so index 1 is the
        // current hero HP.
        int hpBefore = int.Parse(Text(health).Split(':', '/')[1]);
        Run("click " + Gear + "detailPanel/buttonGrid/upgradeButton");
        Assert.Equal("Lv.2", Text(Gear + "detailPanel/curEquipLevelText"));
        // 150 gold minus the 100 cost of level 2 leaves 50.
        Assert.Equal(50, Player.GoldMoney);
        // One gear level adds 20 HP, and the displayed maximum is not checked.
        Assert.StartsWith("HP:" + (hpBefore + 20) + "/", Text(health));

        // The hero's HP on the main menu's player detail.
        Run("click TopCanvas/PanelTop/BackBtnImage", "wait 1", "click MainCanvas/MainMenu/PlayerDetailButton", "wait 1");
        // The player detail screen must show the same raised HP.
        Assert.Equal((hpBefore + 20).ToString(), Text("MainCanvas/MainMenu/PanelInfo/roleInfoBoard/PanelPropertyInfo/TextHp/hpInfoPanel/greenInfo"));

        // 200 gold for level 3: refused.
        Run("click MainCanvas/MainMenu/BriefInformation/Imagefuc1", "wait 1", "click " + Gear + "gearPanel/equipSingleNormal_0",
            "click " + Gear + "detailPanel/buttonGrid/upgradeButton");
        Assert.Equal("Lv.2", Text(Gear + "detailPanel/curEquipLevelText"));
        // The level-3 upgrade costs 200, more than the 50 left, so both level and gold are
        // unchanged.
        Assert.Equal(50, Player.GoldMoney);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
        FreshGame.Restart();
        // The upgraded gear id is kept in the saved player data.
        Assert.Equal(20102, (int)SaveManager.Instance.LoadPlayerData().m_equipID[0]);
    }

    [Fact]
    public void DroneScreenUnlocksTheFirstDroneLevelsItAndRerollsAPerkAndBothAreKept()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 200);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 15);
        Run("click MainCanvas/MainMenu/DroneButton", "wait 1");
        // Opening the drone screen on a fresh game already gives drone 101.
        Assert.True(SaveManager.Instance.HaveDrone(101));
        Assert.Equal("Lv.1", Text(Drone + "levelText"));

        // 200 gold for level 2; 400 for level 3 is refused.
        Run("click " + Drone + "levelUpButton", "click " + Drone + "levelUpButton");
        Assert.Equal("Lv.2", Text(Drone + "levelText"));
        // Level 2 used all 200 gold, so the second press (400) is refused.
        Assert.Equal(0, Player.GoldMoney);

        string perk = Text(Drone + "perks/DronePerk1/Des");
        Run("click " + Drone + "perks/DronePerk1/ResetButton");
        string rerolled = Text(Drone + "perks/DronePerk1/Des");
        // This check relies on a reroll never repeating the previous perk.
        Assert.NotEqual(perk, rerolled);
        // 15 diamonds minus the reroll cost leaves 5, so a reroll costs 10.
        Assert.Equal(5, Player.Diamonds);
        // 5 diamonds do not pay for another reroll.
        Run("click " + Drone + "perks/DronePerk1/ResetButton");
        Assert.Equal(rerolled, Text(Drone + "perks/DronePerk1/Des"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);

        FreshGame.Restart();
        // The menu has to be reopened after the restart before the drone button can be clicked.
        FreshGame.OpenMenu();
        Run("click MainCanvas/MainMenu/DroneButton", "wait 1");
        Assert.Equal("Lv.2", Text(Drone + "levelText"));
        Assert.Equal(rerolled, Text(Drone + "perks/DronePerk1/Des"));
    }
}
