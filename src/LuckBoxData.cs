/*
 * Holds one luck box: the points it requires, its reward, its sprite and an obscured claim state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
public class LuckBoxData{
	public string ID;
	public int RequestPoint;
	public string NickName;
	public string DesName;
	public string RewardID;
	public string PicName;
	public ObscuredInt State; //0未激活 1已激活 2已经领取
}
