using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using bj;
using Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 25: the collection activity, configured by the server. The stand-in server runs no
// activities, so this class answers the game's activity requests itself with a running one.
public class CollectionTests
{
    private const string GiftBar = "MainCanvas/MainMenu/MainPopGift";

    // A server whose every command reply is an activity info with collection activity 1 running.
    private static HttpListener StartActivityServer()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(ServerAdress.AllAddress);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] data;
                if (context.Request.Url.AbsolutePath.EndsWith("time"))
                {
                    data = Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
                }
                else
                {
                    CSGetActiveInfoRes info = new CSGetActiveInfoRes();
                    info.active_type = (int)EnmActiveType.EnmActiveCollect;
                    info.newest_active_id = 1;
                    info.pvp_rank_info = new PvpRankActiveInfo();
                    info.collect_info = new CollectActiveInfo();
                    info.collect_info.state = (int)ActiveState.ACT_OPEN;
                    CSPkg reply = new CSPkg();
                    reply.Head = new CSPkgHead();
                    reply.Head.CmdID = 1019;
                    reply.Body = Convert.ToBase64String(PackCodec.Serialize(info));
                    data = new Encryption().Encrypt(PackCodec.Serialize(reply));
                    Array.Resize(ref data, data.Length + 1);
                }
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        });
        return listener;
    }

    [Fact]
    public void RunningCollectionActivityTakesItsDropItemAndOpensFromTheGiftBarAfterLevelTen()
    {
        HttpListener server = StartActivityServer();
        try
        {
            FreshGame.Start();
            FreshGame.RunFramesUntil(() => GlobalData.m_collectionActivityIsOpen);
            Assert.True(GlobalData.m_collectionActivityIsOpen);
            // The activity's drop item from active_collect_local counts for it in battle (DropHand).
            Assert.Equal(1, SaveManager.Instance.GetCollectActID());
            Assert.Equal(5001, SaveManager.Instance.GetCollectDropID());
            Assert.True(CollectionManager.Instance.InDropIDRange(5001));
            Assert.False(CollectionManager.Instance.InDropIDRange(401));

            FreshGame.OpenMenu();
            GameObject giftBar = GameObject.Find(GiftBar);
            Assert.True(giftBar.transform.Find("LayoutNO1/CollectionAct").gameObject.activeSelf);

            // Before level 10 is passed the board stays shut.
            UnityEngine.Main.Execute("click " + GiftBar + "/LayoutNO1/CollectionAct");
            FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>() != null);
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
            server.Close();
            GlobalData.m_collectionActivityIsOpen = false;
        }
    }
}
