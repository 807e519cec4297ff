/*
 * Loads, places and shows a configured effect together with its sound. CreateEffect reads an
 * EffectInfo for the id, instantiates the prefab at the parent's position and rotation, parents it
 * if the config says so, and leaves it hidden. ShowEffect then uses TimerUtil to switch the effect
 * on or off after a delay and plays the configured voice on the effect's AudioSource. When the
 * config gives a positive play time, CreateEffect also schedules HideEffect so the effect turns
 * itself off.
 */
using UnityEngine;

public class CommomEffect 
{
	public GameObject m_EffectPrefeb;
	private GameObject m_effect;
	private bool m_IsShow;
	private Vector3 m_orgPosition;
	private Transform m_transform;
	public EffectInfo m_effectinfo;
	public AudioSource m_Audio;

    public void CreateEffect(Transform _parent,int _id)
	{
        m_effectinfo = new EffectInfo(_id);
        // The prefab is instantiated only on the first call. Later calls reload the EffectInfo and
        // move the existing instance, even when the id differs.
        if (m_effect == null)
		{
            m_EffectPrefeb = Resources.Load(m_effectinfo.m_effectpath.ToString()) as GameObject;
            m_effect = GameObject.Instantiate(m_EffectPrefeb, _parent.transform.position, _parent.transform.rotation) as GameObject;
			m_Audio = m_effect.GetComponent<AudioSource>();
			// If the prefab has no AudioSource, one is added, so ShowEffectByDelay always has a
			// source to play on.
			if(m_Audio==null)
			{
				m_Audio=m_effect.AddComponent<AudioSource>();
			}
		}
	    
		// Relying effects are parented to the given transform.
		m_transform = _parent;
		if(m_effectinfo.m_IsRelyOn)
		{
			m_effect.transform.parent=m_transform;
		}
		m_effect.transform.position=_parent.transform.position;
        m_effect.transform.rotation = _parent.transform.rotation;
		m_effect.SetActive(false);

		// The hide timer starts here, at creation, and not when ShowEffect runs. With a play time
		// of 3, the effect hides 3 seconds after CreateEffect.
		if(m_effectinfo.m_playTime>0F)
		{
			TimerUtil.In(m_effectinfo.m_playTime,HideEffect);	
		}
    }

	/// <summary>
	/// CreateEffect must run first. Otherwise m_effect is null and only a warning is logged.
	/// </summary>
	public void ShowEffect(bool isShow = true, float delay = 0F)
	{
        // The flag is stored now and read when the timer fires, so a second call made before then
        // changes what an earlier pending call will apply.
        m_IsShow =isShow;
        if (m_effect)
        {
            TimerUtil.In(delay, ShowEffectByDelay);
		}
        else
        {
            Debugger.LogWarning("m_effect is null");
        }
	}

	private void ShowEffectByDelay()
	{
		// The voice plays on hiding as well as on showing, because HideEffect goes through this
		// same path.
		AudioMusicManager.PlayEffectByID(m_effectinfo.m_effectVoice,m_Audio);
		m_effect.SetActive(m_IsShow);
	}

	private void HideEffect()
	{
		ShowEffect(false);
	}
}
/// <summary>
/// Holds one row of the effect config, loaded by id when the object is constructed.
/// </summary>
public class EffectInfo
{
    public int m_ID;
    public int m_effectID;
    public string m_effectpath;
    public string m_effectName;
    public float m_delayTime;
    public bool m_IsRelyOn;
    public int m_PosType; //放置类型
    public Vector3 m_position;
    public int m_rotateType;
    public Vector3 m_rotation;
    public float m_playTime;
    public bool m_IsLoop;
    public string m_effectVoice;
    public EffectInfo(int _ID)
    {
        LoadEffectByID(_ID);
    }
    /// <summary>
    /// The "relyon" column sets m_IsRelyOn and the "loop" column sets m_IsLoop. Only the value 1
    /// counts as true. The delay and time columns are read as ints, so fractional seconds are lost.
    /// </summary>
    public bool LoadEffectByID(int _ID)
    {
        m_ID = _ID;
        // Every column is looked up with the id's decimal string as the row key.
        m_effectID = effectConfig.Instance().getIntById(m_ID.ToString(), "ResourceID");
        m_effectpath = effectConfig.Instance().getById(m_ID.ToString(), "path");
        m_effectName = effectConfig.Instance().getById(m_ID.ToString(), "name");
        m_delayTime = effectConfig.Instance().getIntById(m_ID.ToString(), "delay");
        int rely = effectConfig.Instance().getIntById(m_ID.ToString(), "relyon");
        if (rely == 1)
        {
            m_IsRelyOn = true;
        }
        else
        {
            m_IsRelyOn = false;
        }
        m_PosType = effectConfig.Instance().getIntById(m_ID.ToString(), "positionType");
        m_position = effectConfig.Instance().GetVect3ById(m_ID.ToString(), "position");
        m_rotateType = effectConfig.Instance().getIntById(m_ID.ToString(), "directionType");
        m_rotation = effectConfig.Instance().GetVect3ById(m_ID.ToString(), "direction");
        m_playTime = effectConfig.Instance().getIntById(m_ID.ToString(), "time");
        int loop = effectConfig.Instance().getIntById(m_ID.ToString(), "loop");
        if (loop == 1)
        {
            m_IsLoop = true;
        }
        else
        {
            m_IsLoop = false;
        }
        m_effectVoice = effectConfig.Instance().getById(m_ID.ToString(), "effectVoice");
        return true;
    }
}
