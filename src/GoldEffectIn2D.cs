/*
 * Moves a coin effect to the battle UI's gold counter and reports its amount on arrival. Init
 * restarts the child "ef_Gold_collect" animation if it exists, then tweens the object to the gold
 * position over 0.5 seconds. When the tween completes, the object sends GOLDEFFECTADD with the
 * amount from the last SETDATA event. It then hands its transform back to ResoucesLoading.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class GoldEffectIn2D : MonoBehaviour {

    private int m_num;
    private void Awake()
    {
        // Listening starts in Awake and stops in OnDestroy, so SETDATA must arrive before the
        // tween ends; otherwise the sent amount is 0 or the value left from an earlier use.
        vp_TargetEvent<int>.Register(gameObject, EventName.SETDATA, SetData);
    }
    private void OnDestroy()
    {
        vp_TargetEvent<int>.Unregister(gameObject, EventName.SETDATA, SetData);
    }

    void Start () {
	}

    public void Init()
    {
        if (transform.Find("ef_Gold_collect"))
        {
            var aniom = transform.Find("ef_Gold_collect").GetComponent<Animation>();

            if (aniom)
            {
                // Stopping first makes Play restart from the beginning even when the animation is
                // still running.
                aniom.Stop();
                aniom.Play();
            }
        }

        CllectAction();

    }

    /// <summary>
    /// 设置数据用于执行一定作用
    /// </summary>
    /// <param name="_num"></param>
    private void SetData(int _num)
    {
        m_num = _num;
    }

    void CllectAction()
    {
        DOTween.Sequence()
              .Append(transform.gameObject.transform.DOMove(BattleUIManager.Instance.GetGoldPosition(), 0.5f, false))
              .OnComplete(() => RemoveSelf());
    }

    void RemoveSelf()
    {
        // The amount is sent before the object is handed back.
        vp_GlobalEvent<int>.Send(EventName.GOLDEFFECTADD, m_num);
        ResoucesLoading.Instance.Remove(gameObject.transform);
    }

    void Update () {
		
	}
}
