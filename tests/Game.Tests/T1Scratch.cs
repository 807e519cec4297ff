using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class T1Scratch
{
    private readonly ITestOutputHelper m_out;
    public T1Scratch(ITestOutputHelper o) { m_out = o; }

    [Fact]
    public void Probe()
    {
        var sw = new System.IO.StringWriter();
        var old = Console.Out;
        Console.SetOut(sw);
        try
        {
        FreshGame.Start();
        GameObject turnCanvas = new GameObject("TurnCanvas");
        new GameObject("Canvas").AddComponent<Canvas>().transform.SetParent(turnCanvas.transform);
        MainFunc.TurnCanvas = turnCanvas;
        TurnTableData table = new TurnTableData();
        table.Type = 1;
        LuckBoxData box = new LuckBoxData();
        box.ID = "1";
        box.RequestPoint = 100;
        box.NickName = "Box";
        box.RewardID = "4";
        GameObject boxObject = new GameObject("LuckBox1");
        boxObject.AddComponent<Button>();
        boxObject.AddComponent<Image>();
        boxObject.AddComponent<LuckBoxItem>().UpdateItem(table, box, 1, 0);
        UnityEngine.Main.RunFrames(1);
        UnityEngine.Main.Execute("click LuckBox1");
        UnityEngine.Main.Execute("show TurnCanvas");
        UnityEngine.Main.Execute("click TurnCanvas/Canvas/AwardBoard(Clone)/Board/Background/info/GetButton");
        UnityEngine.Main.Execute("show TurnCanvas");
        Console.WriteLine("dia " + PlayerDataManager.GetInstance().Diamonds + " state " + PlayerPrefs.GetInt("LuckBoxState_1"));
        }
        finally { Console.SetOut(old); }
        m_out.WriteLine(sw.ToString());
        m_out.WriteLine("exceptions " + UnityEngine.Main.ExceptionCount);
    }
}
