using UnityEngine;
using Xunit;

// The held fire button, throwables, aim assist, crosshair feedback, enemy
// plates and cover, through level 1 (or a later level) as BattleTests starts it.
public partial class BattleTests
{
    [Fact]
    public void HeldFireButtonRepeatsAtTheGunsRate()
    {
        // The rifle (wpn_star 1101: 8 shots a second): a shot at the press, then one every 1/8 s
        // from 0.1 s on while the button is held.
        StartLevel1();
        string ammo = Joy + "/wp_change/reloadbulletNum";
        Run("hold " + Joy + "/fireButton 1");
        Assert.Equal("22/30", TextOf(ammo));
        // Lifting the finger stops the fire: a second later the magazine holds as many.
        Run("wait 1");
        Assert.Equal("22/30", TextOf(ammo));
    }

    [Fact]
    public void TwoGrenadesAndAnRpgAreThrownInOneBattle()
    {
        // Level 3 (the RPG button opens once level 2 is reached); the throws go high over the
        // enemies. Each throw ends crouching, with the upper body free for the next one.
        StartLevel(3, () =>
        {
            FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 401, 2);
            FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 402, 1);
        });
        Run("drag " + Joy + " 0 -300");
        for (int i = 0; i < 2; i++)
        {
            Run("click " + Joy + "/itemManager/item_2", "frames 20", "click " + Joy + "/fireButton", "wait 2");
        }
        Run("click " + Joy + "/itemManager/item_1", "frames 20", "click " + Joy + "/fireButton", "wait 2");
        Assert.Equal(0, ItemManager.instance.getItemNumById(401));
        Assert.Equal(0, ItemManager.instance.getItemNumById(402));
        Assert.Equal("0", TextOf(Joy + "/itemManager/item_2/NumText"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void AimAssistTurnsTheViewOntoTheHeadNearTheCrosshair()
    {
        // The settings' assist switch is turned on in the menu before the level starts.
        StartLevel1(null, () => Run("click TopCanvas/PanelTop/BackBtnImage", "click SettingPanelBoard(Clone)/bg/aimSwitch",
            "click SettingPanelBoard(Clone)/bg/back"));
        Assert.Equal("Body", Sight().name);
        // A drag above the middle soldier's head: the assist brings the view onto the head.
        Run("drag " + Joy + " 0 25", "wait 1");
        Collider sight = Sight();
        Assert.Equal("Head", sight.name);
        Assert.Same(Enemy("enemy1").gameObject, ColliderCache.Instance.GetRoot(sight.gameObject));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    // What the centre of the view meets of what the player's shots can hit.
    private static Collider Sight()
    {
        Transform cam = Camera.main.transform;
        RaycastHit hit;
        return Physics.Raycast(new Ray(cam.position, cam.forward), out hit, 100f, Layers.Mask.PlayerBlockers) ? hit.collider : null;
    }

    [Fact]
    public void CrosshairOnAnEnemyShowsItsPlateAndHitsShowTheHitMarker()
    {
        StartLevel1();
        string cross = Joy + "/Crosshair/FireCrosshair/";
        Transform plate = Enemy("enemy1").GetComponentInChildren<NamePlate>(true).transform;
        // The crosshair on the middle soldier turns red and shows its name and HP bar over its head.
        Assert.Equal(Color.red, GameObject.Find(cross + "CrosshairImage/crossFireLeft").GetComponent<UnityEngine.UI.Image>().color);
        Assert.True(plate.Find("namePlate").gameObject.activeSelf);
        Assert.InRange(plate.position.y, 2.2f, 2.3f);

        // A hit shows the hit marker for a moment and lowers the bar.
        Run("click " + Joy + "/fireButton");
        Assert.True(GameObject.Find(cross + "CrossFireHit").activeSelf);
        Run("frames 6");
        Assert.Null(GameObject.Find(cross + "CrossFireHit"));
        Assert.Equal(Enemy("enemy1").Enemy_CurrentHp / 100f, plate.Find("namePlate/Panel/blood").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);

        // Off the enemy (the view raised to the sky) the crosshair is white and the plate shows the
        // soldier's icon in place of the bar.
        Run("drag " + Joy + " 0 -300", "frames 5");
        Assert.Equal(Color.white, GameObject.Find(cross + "CrosshairImage/crossFireLeft").GetComponent<UnityEngine.UI.Image>().color);
        Assert.False(plate.Find("namePlate").gameObject.activeSelf);
        Assert.True(plate.Find("EiconbgCav").gameObject.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ADamageNumberReusedForALaterHitIsShownAgain()
    {
        // Each hit floats its damage over the enemy for 1 s, fading in and out; a hit 2 s later
        // takes the same pooled number, which fades in again.
        StartLevel1();
        Run("click " + Joy + "/fireButton", "frames 5");
        UnityEngine.UI.Text number = GameObject.Find("EnemyBlood(Clone)/Blood").GetComponent<UnityEngine.UI.Text>();
        Assert.Equal(1f, number.color.a, 2);
        Run("wait 2", "click " + Joy + "/fireButton", "frames 5");
        Assert.Same(number, GameObject.Find("EnemyBlood(Clone)/Blood").GetComponent<UnityEngine.UI.Text>());
        Assert.Equal(1f, number.color.a, 2);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void CrouchingBehindTheCoverTakesFarLessDamageThanStanding()
    {
        // Standing behind the middle cover (barrier_2) for 15 s, then crouched behind it for 15 s:
        // the cover (the level's player_blindageHP 500) stops the shots at the crouching player.
        StartLevel1();
        int start = Hp();
        Run("wait 15");
        int lostStanding = start - Hp();
        Assert.InRange(lostStanding, 100, 400);
        Run("click " + Joy + "/crouchButton", "frames 20");
        int crouched = Hp();
        Run("wait 15");
        Assert.InRange(crouched - Hp(), 0, lostStanding / 4);
        Assert.InRange(GameObject.Find("barrier/barrier_2/break_1").GetComponent<BlindageDamage>().CurrentHp, 1f, 499f);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}
