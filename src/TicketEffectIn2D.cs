/*
 * Screen-space coin effect that receives a count through SETCOLLECTDATA. Init plays one of two
 * drop sounds, restarts an optional child animation, then tweens the object to the collect panel
 * in 0.5 seconds. When the tween completes, it broadcasts COLLECTDROPITEM with the count and hands
 * itself back to ResoucesLoading, so SetData has to arrive before Init.
 */
using System;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class TicketEffectIn2D : MonoBehaviour
{
	private int m_num = 0;
	// Use this for initialization
	void Awake () 
    {
        vp_TargetEvent<int>.Register(gameObject, EventName.SETCOLLECTDATA, SetData);
    }

    void OnDestroy()
    {
        // Unregistering keeps the event from reaching a destroyed object.
        vp_TargetEvent<int>.Unregister(gameObject, EventName.SETCOLLECTDATA, SetData);  
    }
    
    public void Init()
    {
        float randomNum = UnityEngine.Random.Range(0f, 100f);
        // Each of the two sounds is picked with even odds.
        if (randomNum < 50)
        {
            AudioMusicManager.PlayEffectByID("Gold_Fall_Ground_02", audio);
        }
        else
        {
            AudioMusicManager.PlayEffectByID("Gold_Fall_Ground_01", audio);
        }

        if (transform.Find("ef_Gold_collect"))
        {
            UnityEngine.Animation an = transform.Find("ef_Gold_collect").GetComponent<Animation>();
            if (an)
            {
                an.Stop();
                an.Play();
            } 
        }

        CllectAction();
    }

	#region 数据传递
	void SetData(int _num)
	{
		m_num = _num;
	}
	#endregion

    #region 飞向收集区
    private void CllectAction()
    {
		DOTween.Sequence().Append(gameObject.transform.DOMove(BattleUIManager.Instance.GetCollectPanelPosition(), 0.5f)).OnComplete(RemoveSelf);
    }
    private void RemoveSelf()
    {
        vp_GlobalEvent<ObscuredInt>.Send(EventName.COLLECTDROPITEM, m_num);
        ResoucesLoading.Instance.Remove(gameObject.transform);
    }
    #endregion
}
