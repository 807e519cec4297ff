/*
 * Waits for the server-configured collection activity to open, then checks three things: its drop
 * item is tracked, the gift bar shows its button, and the board opens only once ten adventure
 * levels are passed. xUnit creates one GameServerFixture and shares it with every test in the
 * class.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The collection activity, configured by the server: the stand-in runs collection
// activity 1 (stubs/GameServer/activities.txt).
public class CollectionTests : IClassFixture<GameServerFixture>
{
    private const string GiftBar = "MainCanvas/MainMenu/MainPopGift";

    [Fact]
    public void RunningCollectionActivityTakesItsDropItemAndOpensFromTheGiftBarAfterLevelTen()
    {
        try
        {
            FreshGame.Start();
            // The open flag is set some frames after start, once the server answers, so the test
            // runs frames until it flips.
            FreshGame.RunFramesUntil(() => GlobalData.m_collectionActivityIsOpen);
            Assert.True(GlobalData.m_collectionActivityIsOpen);
            // The activity's drop item from active_collect_local counts for it in battle (DropHand).
            Assert.Equal(1, SaveManager.Instance.GetCollectActID());
            Assert.Equal(5001, SaveManager.Instance.GetCollectDropID());
            // Only the activity's drop item 5001 falls in its range; item 401 does not.
            Assert.True(CollectionManager.Instance.InDropIDRange(5001));
            Assert.False(CollectionManager.Instance.InDropIDRange(401));

            FreshGame.OpenMenu();
            GameObject giftBar = GameObject.Find(GiftBar);
            Assert.True(giftBar.transform.Find("LayoutNO1/CollectionAct").gameObject.activeSelf);

            // Before level 10 is passed the board stays shut.
            UnityEngine.Main.Execute("click " + GiftBar + "/LayoutNO1/CollectionAct");
            FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>() != null);
            // A press before level 10 shows a message popup whose text contains "2-5", and no
            // activity board is created.
            Assert.Contains("2-5", UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>().transform.Find("PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text);
            Assert.False(FreshGame.Exists("CollectionActivity(Clone)"));

            for (int level = 1; level <= 10; level++)
            {
                SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, level, 2);
            }
            UnityEngine.Main.Execute("click " + GiftBar + "/LayoutNO1/CollectionAct");
            FreshGame.RunFramesUntil(() => FreshGame.Exists("CollectionActivity(Clone)"));
            Assert.True(FreshGame.Exists("CollectionActivity(Clone)"));
            Assert.Equal(0, UnityEngine.Main.ExceptionCount);
        }
        finally
        {
            // The flag is a static field on GlobalData, so it is cleared here to keep the next
            // test from starting with the activity already open.
            GlobalData.m_collectionActivityIsOpen = false;
        }
    }
}
