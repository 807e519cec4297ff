using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using bj;
using Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The network's error paths: the game server down (not started: its port from Resources/server.txt
// answers nothing), the failure callbacks, the resend and the boards the player sees. The class
// has no server fixture; a test starts the server itself where it needs it.
public class NetworkTests
{
    // The gift bar's seven-day button (MainPopGift.ShowSevenDay).
    private const string SevenDayButton = "MainCanvas/MainMenu/MainPopGift/LayoutNO1/SevenDay";

    // Lets the requests the first run sends (activities, ranking) fail and finish first.
    private static void StartFreshGameOffline()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        DateTime end = DateTime.UtcNow.AddSeconds(1);
        while (DateTime.UtcNow < end)
        {
            UnityEngine.Main.RunFrames(1);
            System.Threading.Thread.Sleep(10);
        }
    }

    [Fact]
    public void SevenDaySignInWithoutServerTimeGrantsNothing()
    {
        StartFreshGameOffline();
        UnityEngine.Main.Execute("click " + SevenDayButton);

        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
        Assert.True(FreshGame.Exists("LoadingBoard(Clone)"));
        FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>() != null);

        // The failed time request reaches the board as no reply: error -2, nothing granted.
        SuccessBuyBorad dialog = UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>();
        Assert.NotNull(dialog);
        Assert.Contains("错误码-2", dialog.transform.Find("PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text);
        Assert.Equal(0, (int)SaveManager.Instance.LoadSignInDay());
        Assert.Equal(0, PlayerDataManager.GetInstance().GoldMoney);
        Assert.False(FreshGame.Exists("LoadingBoard(Clone)"));

        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ValentineSignInWithoutServerTimeShowsTheNetErrorBoardWhichClosesAndResumes()
    {
        StartFreshGameOffline();

        UnityEngine.Main.Execute("click MainCanvas/MainMenu/ValentineButton");
        FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<NetErrorBoard>() != null);

        Assert.NotNull(UnityEngine.Object.FindObjectOfType<NetErrorBoard>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIValentine>());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("Valentine_Get_Count", 0));

        // The board's button (wired in the prefab to RemoveSelf) closes it and the game goes on.
        UnityEngine.Main.Execute("click NetErrorBoard(Clone)/CurUi/PanelBg/netError/shopSure");
        Assert.Null(UnityEngine.Object.FindObjectOfType<NetErrorBoard>());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void SevenDaySignInGrantsNothingOnAReplyThatIsNotAServerTime()
    {
        StartFreshGameOffline();
        // Something else on the server's address answers the time command with another command's
        // reply (an activity info) in a well-formed package.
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
                CSGetActiveInfoRes other = new CSGetActiveInfoRes();
                other.active_type = 5;
                CSPkg reply = new CSPkg();
                reply.Head = new CSPkgHead();
                reply.Head.CmdID = 1015;
                reply.Body = Convert.ToBase64String(PackCodec.Serialize(other));
                byte[] data = new Encryption().Encrypt(PackCodec.Serialize(reply));
                Array.Resize(ref data, data.Length + 1);
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        });
        try
        {
            UnityEngine.Main.Execute("click " + SevenDayButton);
            UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
            FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>() != null);
        }
        finally
        {
            listener.Close();
        }

        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SuccessBuyBorad>());
        Assert.Equal(0, (int)SaveManager.Instance.LoadSignInDay());
        Assert.Equal(0, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}
