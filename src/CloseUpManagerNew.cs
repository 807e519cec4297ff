/*
 * Plays the camera close-up for a guide step. StartCloseUp places this object 2 units above the
 * Player, aims its own camera at the target, hides the scene UI and slows time to 0.8. FixedUpdate
 * then narrows the field of view from 60 to 15. At 15 it shows the guide text, pauses the game
 * and, half a second later, starts widening back to 60; Update resumes the game 1.5 real seconds
 * after the pause began. At 60 it restores the gameplay state and the scene UI and sends
 * CloseUpOver.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseUpManagerNew : MonoBehaviour
{
    Transform m_mainCamera;
    Camera m_closeUpCamera;

    GameObject m_sceneUI;

    Transform m_closeUpObject;

    float m_updateTime;

    bool m_isStartCloseUp;
    bool m_isEndCloseUp;

    public Transform m_testObject;

    float m_lastTime;

    bool m_isPause;

    void Start()
    {
    }

    public void StartCloseUp(Transform closeUpObject)
    {
        // A null target leaves the close-up off.
        if (closeUpObject)
        {
            vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
            m_closeUpObject = closeUpObject;
            m_mainCamera = GameObject.Find("Player").transform;
            transform.position = new Vector3(m_mainCamera.position.x, m_mainCamera.position.y + 2f, m_mainCamera.position.z);

            m_closeUpCamera = transform.Find("Camera").GetComponent<Camera>();
            m_closeUpCamera.transform.LookAt(m_closeUpObject);
            // After aiming, the camera is turned 4 degrees around its local x axis.
            m_closeUpCamera.transform.Rotate(-4f, 0, 0);
            m_sceneUI = GameObject.Find("sceneUI");
            m_sceneUI.SetActive(false);
            Time.timeScale = 0.8f;
            m_updateTime = 0f;
            m_isStartCloseUp = true;
        }
    }

    void CloseUpAction(int orginField, int targetField)
    {
        m_updateTime += Time.deltaTime;
        // Mathf.Lerp clamps t to 0..1, so after 0.5 s the result is exactly targetField and the
        // equality test below can succeed. At 0.25 s into the zoom-in it is 37.5. Inside
        // FixedUpdate, Time.deltaTime is the fixed step.
        m_closeUpCamera.fieldOfView = Mathf.Lerp(orginField, targetField, m_updateTime / 0.5f);
        if (m_closeUpCamera.fieldOfView == targetField)
        {
            if (targetField == 15)
            {
                transform.Find("closeUpCanvas/closeUpText").GetComponent<Text>().text = GuideSystem.Instance().guideAction.actionUI.guide_word;
                transform.Find("closeUpCanvas/closeUpText").gameObject.SetActive(true);
                m_isStartCloseUp = false;
                m_lastTime = Time.realtimeSinceStartup;
                if (m_closeUpObject.GetComponent<Grenades>())
                {
                    // Enemies are paused too, but only when the target has a Grenades component.
                    GlobalData.m_guideGrenadePause = true;
                    EnemyBornManager.Instance.PauseAllEnemys();
                }
                m_isPause = true;
                PauseGameManager.Instance().PauseGame();
                // Invoke runs on scaled time, while the resume in Update uses
                // realtimeSinceStartup.
                Invoke("delayReturn", 0.5f);
            }
            if (targetField == 60)
            {
                PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_GamePlay;
                // Clearing the flag stops FixedUpdate from calling this again, so FinishGuide runs
                // once.
                m_isEndCloseUp = false;
                FinishGuide();
            }

        }
    }

    void delayReturn()
    {
        transform.Find("closeUpCanvas/closeUpText").gameObject.SetActive(false);
        // Resetting the timer restarts the Lerp for the zoom-out.
        m_updateTime = 0;
        m_isEndCloseUp = true;
    }

    void FinishGuide()
    {
        m_sceneUI.SetActive(true);
        GameObject.Find("crouchButton").GetComponent<CrouchButtonPress>().playerCrouch();
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "CloseUpOver", string.Empty);
    }

    void FixedUpdate()
    {
        if (m_isStartCloseUp)
        {
            CloseUpAction(60, 15);

        }
        if (m_isEndCloseUp)
        {
            CloseUpAction(15, 60);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isPause)
        {
            float m_beginTime = Time.realtimeSinceStartup;
            // Resumes once 1.5 real seconds have passed since the pause, whatever timeScale is.
            if (m_beginTime - 1.5f >= m_lastTime)
            {
                m_isPause = false;
                PauseGameManager.Instance().ResumeGame();
            }
        }
    }
}
