/*
 * Plays a tank's animation on the first trigger contact. After m_dtime seconds it spawns an
 * explosion effect at the tank's position and rotation and plays a bomb sound. It then sets Boom,
 * which PlayTankAni1 reads.
 */
using UnityEngine;

public class PlayTankAni : MonoBehaviour
{
    bool m_boom;
    bool m_started;
    public bool Boom
    {
        get { return m_boom; }
        set { m_boom = value; }
    }

    [SerializeField]
    float m_dtime = 3.3f;

    void Awake()
    {
     
    }

    void PlayAni1()
    {
        GetComponent<Animation>().Play();
        TimerUtil.In(m_dtime, DestroyG);
    }
    void DestroyG()
    {
        GameObject obj = Resources.Load("effect/ef_tanke_baoza") as GameObject;
        GameObject gm = GameObject.Instantiate(obj) as GameObject;
        gm.transform.position = this.transform.position;
        gm.transform.rotation = this.transform.rotation;
        // The spawned effect object is destroyed two seconds later.
        TimerUtil.In(2, DestroyE, gm);
        AudioMusicManager.PlayEffectByID("fight_bomb", gm.audio, 0, false, false);
        // Set only after the explosion; triggers during the animation are ignored.
        m_boom = true;
    }

    void DestroyE(object o)
    {
        GameObject gm = o as GameObject;
        GameObject.Destroy(gm);
    }

    void Destory()
    {
    }
    void OnTriggerEnter(Collider other)
    {
        // m_started limits this to one run, even though Boom stays false until the explosion.
        if (Boom == false && !m_started)
        {
            m_started = true;
            PlayAni1();
        }
    }
}
