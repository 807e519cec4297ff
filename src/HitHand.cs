/*
 * Shows floating damage numbers for an enemy and forwards health changes to the boss bar. Each
 * PLAYERHITENEMY hit spawns a number prefab near the hit point, facing the camera. The number
 * fades and scales in, drifts along a short random path, and is handed back to ResoucesLoading
 * after one second. Tweens are cached per GameObject with auto-kill off, so a returning instance
 * reuses them; OnDestroy kills every cached tween.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HitHand : MonoBehaviour
{
    /// <summary>
    /// Hit types arriving as the first argument; any value of RED or above takes the red color.
    /// </summary>
    int WHITE = 0;
    int ORANGE = 1;
    int RED = 2;
    EnemyModel m_model;
    Transform m_joyRoot;
    Tweener tweenPath;
    Tweener fade1;
    Tweener fade2;
    Tweener fade3;
    Sequence seq;
    Sequence scale;

    void Awake()
    {
        m_model = GetComponent<EnemyModel>();
        vp_TargetEvent<int, float, Vector3>.Register(gameObject, EventName.PLAYERHITENEMY, Hit);
        vp_TargetEvent<float>.Register(gameObject, EventName.CHANGEENEMYHP, ChangeHp);
    }

    private void ChangeHp(float hp)
    {
        // Only bosses forward health to the boss UI; other enemies ignore the event.
        if (m_model.IsBoss())
        {
            BattleUIManager.Instance.BossUIMgr.KingBlood.Cur = hp;
            BattleUIManager.Instance.BossUIMgr.KingBlood.Cur = hp;
        }
    }


    void Hit(int iscrit, float damageF, Vector3 target)
    {
        ShowEnemyBlood(iscrit, damageF, target);       
        BehaviorUtil.HitHand(m_model, iscrit);
    }

    
    private void ShowEnemyBlood(int type,float damage,Vector3 target)
    {
        GameObject blood = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_BLOOD);
        // Scales the number with camera distance so it keeps a similar on-screen size; for
        // example, 20 units away gives scale 0.5.
        float dist = Mathf.Abs(Vector3.Distance(this.transform.position,Camera.main.transform.position));
        blood.transform.localScale = new Vector3(dist/40,dist/40,1);
        InitPosition(blood, type, damage, target);
    }
    Dictionary<GameObject, List<Tweener>> cacheTweener = new Dictionary<GameObject, List<Tweener>>();
    protected void InitPosition(GameObject blood, int type, float damage, Vector3 target)
    {
        Vector3 cameraPos = Camera.main.transform.position;
        Vector3 dir = (cameraPos - target).normalized;
        // Places the number one unit from the hit point toward the camera, in front of the surface
        // that was hit.
        blood.transform.position = target + dir * 1f;
        Transform content = blood.transform.FindChild("Blood");
        Text disPlay = content.GetComponent<Text>();
        disPlay.text = Mathf.FloorToInt(damage).ToString();
        // Every color starts at alpha 0 and the fade tweens bring it in; type 1 is (1,1,0), and a
        // negative type keeps the prefab's text color.
        if (type == WHITE)
        {
            disPlay.color = new Color(1, 1, 1, 0);
        }
        else if (type == ORANGE)
        {
            disPlay.color = new Color(1, 1, 0, 0);
        }
        else if (type >= RED)
        {
            disPlay.color = new Color(1,0,0,0);
        }
        blood.transform.LookAt(Camera.main.transform.position);
        float moveTime = 1;
        float randomValue = Random.Range(0f, 1f);
        // i picks a left or right drift. The offsets are rotated by the camera-facing rotation, so
        // the path rises 0.2, then moves 0.2 to 0.3 units sideways and drops up to 0.2 in
        // screen-aligned space.
        int i = randomValue > 0.5f ? 1 : -1;
        Vector3[] positions = {blood.transform.position + blood.transform.rotation * new Vector3(0,0,0),
                                      blood.transform.position + blood.transform.rotation*  new Vector3(Random.Range(0.1f,0.2f)*i,0.2f,0),
                                      blood.transform.position + blood.transform.rotation * new Vector3(Random.Range(0.2f,0.3f)*i,Random.Range(-0.2f,0f),0)
                                     };
      
        // These tweens are built once per text object. Scale goes to zero in 0.1 s, then to 0.015
        // over 0.3 s. Alpha reaches 1 by 0.2 s, 0.8 by 0.5 s and 0 by 1.0 s, matching the
        // one-second path and the removal timer.
        if (cacheTweener.ContainsKey(disPlay.gameObject) == false)
        {
            var scale1 = disPlay.rectTransform.DOScale(new Vector3(0, 0, 0), 0.1f).SetAutoKill(false);
            var scale2 = disPlay.rectTransform.DOScale(new Vector3(0.015f, 0.015f, 0.015f), 0.3f).SetAutoKill(false).SetDelay(0.1f);
            var fade1 = disPlay.DOFade(1, 0.2f).SetAutoKill(false);
            var fade2 = disPlay.DOFade(0.8f, 0.3f).SetAutoKill(false).SetDelay(0.2f);
            var fade3 = disPlay.DOFade(0, 0.5f).SetAutoKill(false).SetDelay(0.5f);
            List<Tweener> tp = new List<Tweener>();
            tp.Add(scale1);
            tp.Add(scale2);
            tp.Add(fade1);
            tp.Add(fade2);
            tp.Add(fade3);
            cacheTweener[disPlay.gameObject] = tp;
        }
        else
        {
           
            for (int j = 0; j < cacheTweener[disPlay.gameObject].Count; j++)
            {
                cacheTweener[disPlay.gameObject][j].Restart();
            }

        }

        // A cached path tween receives the new waypoints instead of a new tween being created.
        if (cacheTweener.ContainsKey(blood))
        {
            cacheTweener[blood][0].ChangeEndValue(positions, -1).Play();
            
        }
        else
        {
            var tween = blood.transform.DOPath(positions, moveTime, PathType.Linear, PathMode.Full3D).SetAutoKill(false);
            List<Tweener> tp = new List<Tweener>();
            tp.Add(tween);
            cacheTweener[blood] = tp;
        }

        TimerUtil.In(1, Disapear, blood.transform);   
    }

    void Disapear(object o)
    {
        ResoucesLoading.Instance.Remove(o as Transform);
    }

    protected void OnDestroy()
    {
        vp_TargetEvent<int, float,Vector3>.Unregister(gameObject, EventName.PLAYERHITENEMY, Hit);
        vp_TargetEvent<float>.Unregister(gameObject, EventName.CHANGEENEMYHP, ChangeHp);
        foreach (var list in cacheTweener.Values)
        {
            foreach (var t in list)
            {
                t.Kill();
            }
        }
        cacheTweener.Clear();
    }
}
