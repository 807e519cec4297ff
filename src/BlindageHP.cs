/*
 * On each NEWLEVEL global event, reads a max HP from the level config, chosen by the parent's
 * name. It pushes that value into every BlindageDamage below it, which reactivates broken pieces
 * and refills their HP.
 */
using UnityEngine;

public class BlindageHP : MonoBehaviour {

	[SerializeField]
	private float m_maxHp; 

	public float MaxHp
	{
		set { m_maxHp=value;}
		get { return m_maxHp;}
	}

	private BlindageDamage[] _blindageDamages;

	void Awake()
	{
		vp_GlobalEvent.Register(EventName.NEWLEVEL,ResetBlidage);
	}

	void ResetBlidage()
	{
		string hpName = this.transform.parent.name;
		CSVReader csv = GlobalLevelData.Instance.GetLevelConfigData();
		string key = EnemyBornManager.Instance.GetLevelConfigId();
		// Any other parent name keeps the serialized m_maxHp.
		if (hpName.Equals ("barrier")||hpName.Equals("barrierAI"))
		{
			m_maxHp=csv.getFloatById(key,"player_blindageHP");  
		}
		else if(hpName.Equals("blindage"))
		{
			m_maxHp=csv.getFloatById(key,"enemy_blindageHP");  
		}

		_blindageDamages = transform.GetComponentsInChildren<BlindageDamage> (true);

		for(int i=0; i<_blindageDamages.Length; i++)
		{
			_blindageDamages[i].gameObject.SetActive(true);

			_blindageDamages[i].CurrentHp = m_maxHp;
			_blindageDamages[i].MaxHp = m_maxHp;
		}
	}

	void OnDestroy()
	{
		vp_GlobalEvent.Unregister(EventName.NEWLEVEL,ResetBlidage);
	}
}
