/*
 * Shows a kill banner on each ENEMYDEAD_SHOW2 event: a headshot image when head is 1, otherwise
 * one of seven images chosen by kill count, each over a matching background. Awake loads all the
 * sprites into a table keyed by name. Each event swaps the sprites, resets both images to large
 * and semi-transparent, and plays scale and fade tweens. Those six tweens are built on the first
 * event with auto-kill off, then restarted on later events.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HitHeadEffect : MonoBehaviour
{

    /// <summary>
    /// Keys are "Dead_1" to "Dead_7", "Head_1", "hitHeadBg" and "hitHeadBg2".
    /// </summary>
    private Hashtable m_imgs = new Hashtable();
    private Image m_image;
    private Image m_imageBg;

    private Tweener tweenScaleImage;
    private Tweener tweenScaleImageBg;
    private Tweener tweenFadeImage01;
    private Tweener tweenFadeImage02;
    private Tweener tweenFadeImageBg01;
    private Tweener tweenFadeImageBg02;

    void Awake()
    {
        vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.ENEMYDEAD_SHOW2, showHitDeadEffect);
        this.m_image = this.transform.Find("hitHeadImg").GetComponent<Image>();
        // Alpha 0 keeps both images invisible until the first kill.
        this.m_image.color = new Color(1,1,1,0);
        this.m_imageBg = this.transform.Find("hitHeadBg").GetComponent<Image>();
        this.m_imageBg.color = new Color(1, 1, 1, 0);

        for (int i = 1; i <= 7; ++i)
            this.m_imgs.Add("Dead_" + i, IconManager.Instance.GetSpriteByImgName("battleUI/hitDead_" + i));
        this.m_imgs.Add("Head_1", IconManager.Instance.GetSpriteByImgName("battleUI/hitHead_1"));
        this.m_imgs.Add("hitHeadBg", IconManager.Instance.GetSpriteByImgName("battleUI/hitHeadBg"));
        this.m_imgs.Add("hitHeadBg2", IconManager.Instance.GetSpriteByImgName("battleUI/hitHeadBg2"));
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.ENEMYDEAD_SHOW2, showHitDeadEffect);
    }

    /// <summary>
    /// 击杀文本特效
    /// </summary>
    private void showHitDeadEffect(EnemyModel model, int head, int count)
    {
        // Headshots are counted and their sound is played before the count is clamped.
        if (head == 1)
        {
            //爆头统计
            GameStatistics.addHitHeadCount(1, model.enemy_type);
            AudioMusicManager.PlayEffectByID("fight_head_shoot", this.audio);
        }
        // The count is clamped to 1–7 to match the Dead_ keys: a count of 0 shows Dead_1, and 12
        // shows Dead_7.
        count = Mathf.Max(count, 1);
        count = Mathf.Min(count, 7);
        if (head == 1)
        {
            this.m_image.sprite = (Sprite)this.m_imgs["Head_1"];
            this.m_imageBg.sprite = (Sprite)this.m_imgs["hitHeadBg2"];
        }
        else
        {                                             
            this.m_image.sprite = (Sprite)this.m_imgs[ "Dead_" + count ];
            this.m_imageBg.sprite = (Sprite)this.m_imgs["hitHeadBg"];                                                      
        }

        // SetNativeSize comes before the 3.5× scale, so the scale tween shrinks the image from
        // 3.5× down to its native size.
        this.m_image.SetNativeSize();
        this.m_image.color = new Color(1, 1, 1, 0.8f);
        this.m_image.rectTransform.localScale = Vector3.one * 3.5f;

        this.m_imageBg.SetNativeSize();
        this.m_imageBg.color = new Color(1, 1, 1, 0.8f);
        this.m_imageBg.rectTransform.localScale = Vector3.one * 3.5f;
        if (tweenScaleImage == null)
        {
            // Timeline: the scale settles in 0.2 s, a fade to full alpha runs over 1 s, and after
            // a 1 s delay a fade to 0 runs over 0.5 s. The banner is gone about 1.5 s after the
            // kill.
            tweenScaleImage = m_image.rectTransform.DOScale(Vector3.one , 0.2f).Play().SetAutoKill(false);
            tweenFadeImage01 = m_image.DOFade(1, 1f).Play().SetAutoKill(false);
            tweenFadeImage02 = m_image.DOFade(0, 0.5f).SetDelay(1f).Play().SetAutoKill(false);

            tweenScaleImageBg = m_imageBg.rectTransform.DOScale(Vector3.one, 0.2f).Play().SetAutoKill(false);
            tweenFadeImageBg01 = m_imageBg.DOFade(1, 1f).Play().SetAutoKill(false);
            tweenFadeImageBg02 = m_imageBg.DOFade(0, 0.5f).SetDelay(1f).Play().SetAutoKill(false);
        }
        else
        {
            // Restart(true) replays each tween including its delay, so a kill in mid-animation
            // starts the whole timeline over.
            tweenScaleImage.Restart(true);
            tweenFadeImage01.Restart(true);
            tweenFadeImage02.Restart(true);

            tweenScaleImageBg.Restart(true);
            tweenFadeImageBg01.Restart(true);
            tweenFadeImageBg02.Restart(true);
        }
    }
}
