/*
 * Describes one turntable tab: its currency type, cost objects, lottery slots and luck boxes.
 */
using System.Collections.Generic;

public class TurnTableData
{
    public string ID;
    public int Type;//1钻石 2金币
    public string NickName;
    public GameDefine.ObjectInfo[] NeedObjs;
    public List<LotteryData> Lotteries = new List<LotteryData>();
    public List<LuckBoxData> LuckBoxs = new List<LuckBoxData>();
}
