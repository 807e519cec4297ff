/*
 * Plays the "KillOne" sound on this object's audio source whenever ENEMYDEAD_SHOW2 fires, ignoring
 * the event's enemy, headshot flag and count.
 */
using UnityEngine;

public class HitDeadEffect : MonoBehaviour
{
    void Awake()
    {
        vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.ENEMYDEAD_SHOW2, PlayAudio);
    }

    /// <summary>
    /// 击杀音效
    /// </summary>
    private void PlayAudio(EnemyModel model, int head, int count)
    {
        AudioMusicManager.PlayEffectByID("KillOne", this.audio);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.ENEMYDEAD_SHOW2, PlayAudio);
    }
}
