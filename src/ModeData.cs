/*
 * Holds one mode's level progress as two parallel arrays, a state and a star count per level, and
 * converts them to and from a "state:stars|state:stars" string. Query methods read those arrays to
 * find the highest reachable level, count passed levels and sum stars per five-level chapter. The
 * static ObscuredInt settings and three GoldenModeLock records are shared by every instance. A
 * static helper builds a Chinese chapter and level caption from a level count.
 */
using UnityEngine;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class ModeData
{
	public            int     ID;
	public            string        ModeName;
	public            int     LevelCount;
	public            int[]   LevelStates;    //0=未解锁,1=过关,2=已解锁
	public            int[]   LevelStars;
	public static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt   InfiniteLevel { get{ return m_infiniteLevel;} set{ m_infiniteLevel = value;} }
	public static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt   GoldenLevel { get{ return m_goldenLevel;} set{ m_goldenLevel = value;} }
	public static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt   PvpLevel{ get{ return m_pvpLevel;} set{ m_pvpLevel = value;} }
	public static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt   SevenDay{ get{ return m_sevenDay;} set{ m_sevenDay = value;} }
	public const int ColectionAct = 10;
	private static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt  m_infiniteLevel = 10;
	private static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt  m_goldenLevel = 5;
	private static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt  m_pvpLevel = 15;
	private static CodeStage.AntiCheat.ObscuredTypes.ObscuredInt  m_sevenDay = 11;
	public  int     LockState;            //0表示没有解锁，1表示已经解锁.解锁条件:（还有几星就可以通关了）
	/// <summary>
	/// This is an overload, not an override of object.ToString; it renders one level as
	/// state:stars, so state 1 with 3 stars gives "1:3".
	/// </summary>
	public string ToString(int index){
		return string.Format("{0}:{1}", LevelStates [index], LevelStars [index]);
	}
	public string ArrayToString(){
		StringBuilder sb = new StringBuilder ();
		// Only the first LevelCount entries are written, with "|" between them, so two levels
		// become "1:3|2:0".
		for (int i = 0; i < LevelCount; ++i) {
			if (i == 0) {
				sb.Append (ToString (i));
			} else {
				sb.Append ("|");
				sb.Append (ToString (i));
			}
		}
		return sb.ToString ();
	}
	/// <summary>
	/// Reverses ArrayToString. Both arrays must already have at least as many slots as the string
	/// has entries, and each entry needs two integers split by ':', or int.Parse throws.
	/// </summary>
	public void StringToArray(string file){
		string[] strItem = file.Split ('|');
		for (int i = 0; i < strItem.Length; ++i) {
			string[] values = strItem [i].Split (':');
			LevelStates [i] = int.Parse (values [0]);
			LevelStars [i] = int.Parse (values [1]);
		}
	}
	public int GetUnlockLevel(){
		// The loop scans from the last level backwards and stops at the first passed or unlocked
		// one, so states [1,1,2,0,0] give 3; if none is found the result stays 1.
		int iRtn = 1;
		//默认值，首次进入游戏会解锁第一关
		for (int i = LevelCount - 1; i >= 0; --i) {
			if (LevelStates [i] == 2 || LevelStates [i] == 1) {
				iRtn = i + 1;
				break;
			}
		}
		if (LevelStates [LevelCount - 1] == 2) {
			return LevelCount;		//开最后一关则直接解锁全部剩余关卡
		} else {
			return iRtn;
		}
	}
	
	/// <summary>
	/// level is 1-based; a level above Length returns false and level 0 throws.
	/// </summary>
	public bool GetlevelIsUnlock(int level){
		if(level > LevelStates.Length)
		{
			return false;
		}
		return LevelStates [level-1] == 2;
	}
	//获取除最后一关，通关过几关
	public int GetThroughGateNumber(){
		int count = 0;
		for (int i = 0; i < LevelStates.Length; i++) {
			// Only state 1 counts; unlocked but unpassed levels (2) are left out.
			if (LevelStates[i] == 1) {
				count++;
			}
		}
		return count;
	}
	public int GetCurChapterAllStart(int chapter){
		return 5 * 3;					//五关每关三星共计十五颗星
	}
	//获取total的数量
	public int GetChapterTotalStart(int chapter){
		// Level states are ignored here: chapter 3 gives 45, fifteen stars for each of chapters 1
		// to 3.
		return chapter * 15;					//五关每关三星共计十五颗星
	}
	//获取小关累计达成星数
	public int GetPassLevelStart(int chapter){
		// Chapter n covers indices 5n-5 to 5n-1, so chapter 2 sums the stars of indices 5 to 9
		// whose state is 1 or 2. A chapter past the array end gives 0.
		int levelStart = chapter * 5;
		if (levelStart > LevelStates.Length) {
			return 0;
		}
		int Rtn = 0;
		for(int i = levelStart - 5; i < levelStart; i++){
			if(LevelStates[i] == 1 || LevelStates[i] == 2){
				Rtn += LevelStars[i];
			}
		}
		return Rtn;
	}
	public int GetTotalStar(){
		int iRtn = 0;
		for(int i = 0;i < LevelStars.Length; i++){
			iRtn += LevelStars [i];
		}
		return iRtn;
	}
	
	public class GoldenModeLock
	{
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_ModeLock = 0; // 模式是否解锁
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_easy = 0; //简单难度
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_simple = 0; //中等难度
		public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_difficult = 0; //困难难度

		public void init(int _ModeLock,int _easy, int _simple, int _difficult)
		{
			this.m_ModeLock = _ModeLock;
			this.m_easy = _easy;
			this.m_simple = _simple;
			this.m_difficult = _difficult;
		}
	}
	

	private static ModeData.GoldenModeLock  m_goldLockInt = new ModeData.GoldenModeLock();
	private static ModeData.GoldenModeLock  m_crackLockInt = new ModeData.GoldenModeLock();
	private static ModeData.GoldenModeLock  m_zombieLockInt = new ModeData.GoldenModeLock();
	public static ModeData.GoldenModeLock  GoldLockInt{ get{ return m_goldLockInt;} set{ m_goldLockInt = value;} }
	public static ModeData.GoldenModeLock  CrackLockInt{ get{ return m_crackLockInt;} set{ m_crackLockInt = value;} }
	public static ModeData.GoldenModeLock  ZombieLockInt{ get{ return m_zombieLockInt;} set{ m_zombieLockInt = value;} }
	// 获取关卡对应的名字
	public  static string getCheckpointsName(int count)
	{
		StringBuilder sb = new StringBuilder();
				
		sb.Append("通关");
		int checkPointsNum;
		// count is a 1-based level number over five-level chapters. 7 gives chapter 2 with level
		// 2, held in the variable named chapter. 10 gives chapter 2 with remainder 0, so only the
		// chapter part is appended.
		if(count%5 == 0)
		{
			checkPointsNum= count/5;
		}
		else
		{
			checkPointsNum = count/5+ 1;
		}
		int chapter= count%5;

		string chapterName = string.Format("第{0}章",getChineseNumbers(checkPointsNum));
		string checkPointsName = string.Format("第{0}关",getChineseNumbers(chapter));

		if(chapter == 0){
			sb.Append(chapterName);
		}
		else
		{
			sb.Append(chapterName);
			sb.Append("\n");
			sb.Append(checkPointsName);
		}
		return sb.ToString();
	}
	// 获得中文数字
	private static string getChineseNumbers(int Numbers)
	{
		string num = string.Empty;
		int g = Numbers;
		// Only 0 to 9 are covered; any other value leaves the result empty, so a chapter above 9
		// is printed without its number.
		switch (g)
		{
		case 0:
			num = "零";
			break;
		case 1:
			num = "一";
			break;
		case 2:
			num = "二";
			break;
		case 3:
			num = "三";
			break;
		case 4:
			num = "四";
			break;
		case 5:
			num = "五";
			break;
		case 6:
			num = "六";
			break;
		case 7:
			num = "七";
			break;
		case 8:
			num = "八";
			break;
		case 9:
			num = "九";
			break;
		}
		return num;
	}
	
}
