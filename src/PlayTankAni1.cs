/*
 * Plays the skin_qiaoqi clip when a collider carrying PlayTankAni enters while that tank's Boom is
 * still false.
 */
using UnityEngine;

public class PlayTankAni1 : MonoBehaviour
{

    void Awake()
    {
     
    }

    void PlayAni1()
    {
        GetComponent<Animation>().Play("skin_qiaoqi");
    }

    void Destory()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        PlayTankAni script = other.GetComponent<PlayTankAni>();
        if(script!=null)
        if (script.Boom == false)
        {
            PlayAni1();
        }
    }
}
