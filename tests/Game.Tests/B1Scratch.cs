using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class B1Scratch
{
    private readonly ITestOutputHelper o;
    public B1Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        typeof(BattleTests).GetMethod("StartLevel1", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        GameObject g = GameObject.Find("ReBornPresent(Clone)");
        o.WriteLine("found " + (g != null) + (g != null ? " active " + g.activeInHierarchy + " parent " + g.transform.parent + " t " + Time.time : ""));
        for (int i = 0; i < 9000 && GameObject.Find("ReBornPresent(Clone)") == null; i++)
        {
            UnityEngine.Main.RunFrames(1);
            if (i % 300 == 0) o.WriteLine(i + " hp " + GameObject.Find("sceneUI/Canvas/joyStickControl/hpBar/hpProgressText").GetComponent<UnityEngine.UI.Text>().text + " state " + vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) + " over " + PlayerDataManager.GetInstance().m_IsGameOver);
        }
        o.WriteLine("end state " + vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) + " t " + Time.time + " exc " + UnityEngine.Main.ExceptionCount);
    }
}
