/*
 * Checks that grants past a cap are clamped: diamonds stop at GameDefine.MONEY_UP_LINE, and a
 * weapon's fragments stop at 99999. WeapoCompositionData and the save hold that fragment count,
 * but ItemManager does not.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Caps of the economy the other tests do not reach: the caps on granted diamonds
// and fragments.
public class EconomyRulesTests
{
    private static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    [Fact]
    public void GrantedDiamondsAndFragmentsStopAtTheirCaps()
    {
        FreshGame.Start();
        int debrisID = WeapoCompositionData.Instance.GetDebrisID(1204);

        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, GameDefine.MONEY_UP_LINE - 5);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 10);
        // 99990 then 20 would make 100010, but the asserts expect 99999. In the same way,
        // MONEY_UP_LINE - 5 diamonds plus 10 ends at MONEY_UP_LINE, not 5 over it.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, debrisID, 99990);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, debrisID, 20);

        Assert.Equal(GameDefine.MONEY_UP_LINE, Player.Diamonds);
        Assert.Equal(99999, (int)WeapoCompositionData.Instance.GetDebris(debrisID));
        Assert.Equal(99999, (int)SaveManager.Instance.GetDebris(debrisID));
        Assert.Equal(0, ItemManager.instance.getItemNumById(debrisID));
    }
}
