/*
 * Plays a close-up camera shot on a target. SetTarget places the feature camera above the player
 * and aims it at the target. LateUpdate then narrows the field of view from 60 to 15 over 0.75
 * seconds, holds while the description text shows for the look time, and widens back to 60. At the
 * narrow end it hides the scene UI and calls m_actionMiddle once. At the wide end it restores the
 * UI, calls m_actionOver and destroys itself. Create loads the prefab and keeps a static reference
 * to the instance.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

/// <summary>
/// 推镜头画面
/// </summary>

public class FeatureUI : MonoBehaviour
{
    public enum ESTATE
    {
        None = 0,
        Begin,
        End,
    }
    public Action m_actionOver = null;
    public Action m_actionMiddle = null;

    private Camera m_featureCamera; //第三个摄像机
    private Text m_featureText;

    private Transform m_targetTrans; //推镜头的目标
    private Transform m_mainCameraTrans;
    private GameObject m_sceneUI;

    private float m_totalTime;//记录镜头推的时间
    private float m_startLookTime;//开始看敌人的时间
    private float m_lookTime;//看敌人的时间
    private ESTATE m_state;
    private string m_descri;
    public static FeatureUI m_feature;

    private void Awake()
    {
        m_featureCamera = transform.Find("featureCamera").GetComponent<Camera>();
        m_featureText = transform.Find("featureCanvas/featureText").GetComponent<Text>();
        m_mainCameraTrans = GameObject.Find("Player").transform;
        m_sceneUI = GameObject.Find("sceneUI");

        m_targetTrans = null;
        m_totalTime = 0f;
        // -1 means the hold has not started yet, so BeginFeature runs its arrival step, which
        // hides the UI and calls m_actionMiddle, only once.
        m_startLookTime = -1;
        m_lookTime = 0f;
        m_state = ESTATE.None;
    }

    private void LateUpdate()
    {
        if (m_state != ESTATE.None)
        {
            if (m_state == ESTATE.Begin)
            {
                BeginFeature(60, 15);
            }
            else if (m_state == ESTATE.End)
            {
                BeginFeature(15, 60);
            }
        }
    }

    /// <summary>
    /// 镜头动画效果
    /// </summary>
    /// <param name="orginField"></param>
    /// <param name="targetField"></param>
   private void BeginFeature(int orginField, int targetField)
   {
       m_totalTime += Time.deltaTime;
       // Lerp clamps its fraction at 1, so once m_totalTime reaches 0.75 the field of view equals
       // targetField exactly and the equality test below can pass. For example, after 0.375
       // seconds of zooming in, the value is 37.5.
       m_featureCamera.fieldOfView = Mathf.Lerp(orginField, targetField, m_totalTime / 0.75f);

       if (m_featureCamera.fieldOfView == targetField)
       {
           if (targetField == 15)
           {
               if (m_startLookTime <= -1f)
               {
                   m_sceneUI.SetActive(false);//隐藏掉平时玩的ui
                   
                   m_featureText.gameObject.SetActive(true);
                   m_startLookTime = Time.time;

                   if (m_actionMiddle != null)
                   {
                       m_actionMiddle();
                   }
               }
               else if (Time.time + Time.deltaTime >= (m_startLookTime + m_lookTime))
               {
                   m_state = ESTATE.End;
                   m_startLookTime = 0;
                   // Clearing the elapsed time makes the End phase's lerp start again from 15.
                   m_totalTime = 0;
                   m_featureText.gameObject.SetActive(false);

                   vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
               }
           }
           else if (targetField == 60)
           {
               m_sceneUI.SetActive(true);
               m_state = ESTATE.None;
               if (m_actionOver != null)
               {
                   m_actionOver();
               }
               // The object is deactivated before Destroy because Destroy only takes effect at the
               // end of the frame.
               gameObject.SetActive(false);

               //销毁镜头动画
               Destroy(gameObject);
           }
       }
   }

    #region 设置 目标、注视时间、描述
    /// <summary>
    /// A null target changes nothing, and no shot starts. Otherwise the rig is placed 2 units above
    /// the Player object, the camera faces the target, and it is then turned -4 degrees about its x
    /// axis.
    /// </summary>
    public void SetTarget(Transform target, float lookTime,string str)
   {
       m_targetTrans = target;

       if (m_targetTrans != null)
       {
           m_lookTime = lookTime;
           m_descri = str;
           m_featureText.text = m_descri;
           m_featureText.gameObject.SetActive(false);
           transform.position = new Vector3(m_mainCameraTrans.position.x, m_mainCameraTrans.position.y + 2f,m_mainCameraTrans.position.z);
           m_featureCamera.transform.LookAt(m_targetTrans);
           m_featureCamera.transform.Rotate(-4f, 0, 0); //略下移动一点 
     
           m_state = ESTATE.Begin;

           if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
           {
               m_featureText.transform.localPosition = new Vector3(-18.1f, 190, -4);
           }
       }
   }
    #endregion

    #region 创建实例
   /// <summary>
   /// While the cached instance is alive, that instance is returned. Otherwise the prefab is loaded
   /// from Resources and instantiated.
   /// </summary>
   public static FeatureUI Create()
   {
       if (m_feature == null)
       {
           GameObject feature = Resources.Load("actor/common/Feature") as GameObject;
           feature = (GameObject)GameObject.Instantiate(feature);
           m_feature = feature.GetComponent<FeatureUI>();
           return m_feature;
       }
       return m_feature;
   }
    #endregion
}
