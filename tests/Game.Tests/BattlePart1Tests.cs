using UnityEngine;
using Xunit;

// Jobs 8-9, battle part 1: the held fire button, throwables, aim assist, crosshair feedback, enemy
// plates and cover, through level 1 (or a later level) as BattleTests starts it.
public partial class BattleTests
{
    [Fact]
    public void Job8_HeldFireButtonRepeatsAtTheGunsRate()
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
    public void Job9_TwoGrenadesAndAnRpgAreThrownInOneBattle()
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
}
