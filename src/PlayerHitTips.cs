/*
 * When an enemy hits the player, picks one of five directional hit indicators by which side of the
 * camera the enemy is on, and flashes it.
 */
using UnityEngine;

public class PlayerHitTips : MonoBehaviour {
    
    Transform cameraTrans;

    PlayerHitEffect leftOneEffect;
    PlayerHitEffect leftTwoEffect;
    PlayerHitEffect middleEffect;
    PlayerHitEffect rightOneEffect;
    PlayerHitEffect rightTwoEffect;
	// Use this for initialization
	void Start () {
        vp_GlobalEvent<GameObject>.Register(EventName.ENEMYHITPLAYER, EnemyHitPlayerEvent);
        // The camera and the five indicators are found by object name once in Start, after the hit
        // event is registered.
        cameraTrans = GameObject.Find("Main Camera").transform;
        leftOneEffect = GameObject.Find("leftOneTips").GetComponent<PlayerHitEffect>();
        leftTwoEffect = GameObject.Find("leftTwoTips").GetComponent<PlayerHitEffect>();
        middleEffect = GameObject.Find("middleTips").GetComponent<PlayerHitEffect>();
        rightOneEffect = GameObject.Find("rightOneTips").GetComponent<PlayerHitEffect>();
        rightTwoEffect = GameObject.Find("rightTwoTips").GetComponent<PlayerHitEffect>();
    }

    protected virtual void OnDestroy()
    {
        vp_GlobalEvent<GameObject>.Unregister(EventName.ENEMYHITPLAYER, EnemyHitPlayerEvent);
    }

    void EnemyHitPlayerEvent(GameObject enemy)
    {
        Ray camera2Point = new Ray(cameraTrans.position, cameraTrans.forward);
        // faceDir is the camera's backward direction, and enemyPos points from the enemy to the
        // camera. For unit vectors, the cross product's y lies in [-1, 1] and its sign tells right
        // (positive) from left.
        Vector3 faceDir = (cameraTrans.position - camera2Point.GetPoint(200)).normalized;
        Vector3 enemyPos = (cameraTrans.position - enemy.transform.position).normalized;
        Vector3 crossDir = Vector3.Cross(faceDir, enemyPos);

        // The thresholds ±0.3 and ±0.7 split y into five bands. An enemy 45° to the right on level
        // ground gives about 0.71, which selects the outer right indicator; an enemy straight
        // ahead or behind gives 0, which selects the middle one.
        if(crossDir.y < -0.7)
        {
            leftTwoEffect.showHitEffect();
        }else if(crossDir.y < -0.3)
        {
            leftOneEffect.showHitEffect();
        }
        else if (crossDir.y < 0.3)
        {
            middleEffect.showHitEffect();
        }
        else if (crossDir.y < 0.7)
        {
            rightOneEffect.showHitEffect();
        }
        else
        {
            rightTwoEffect.showHitEffect();
        }


    }
}
