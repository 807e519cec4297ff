#if UNITY_ANDROID
using com.google.protobuf.nano;
#endif
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using static GameDefine;

public class Loading_PVP : MonoBehaviour
{

    private float time;
    private int nowFram;         // 当前帧
    private AsyncOperation async;

    private AudioSource m_Audio;

    private Text _tips;

    private int m_first;
    private int m_defenderUID;

    bool m_isFocus;

    private List<LoadingpvpUserInfoItem> m_BluepaneList = new List<LoadingpvpUserInfoItem>();
    private List<LoadingpvpUserInfoItem> m_RedaneList = new List<LoadingpvpUserInfoItem>();
    
    void Awake()
    {
        {
            LoadingpvpUserInfoItem item;
            for (int i = 1; i < 4; i++)
            {
                item = transform.Find("Panel/BlueImage/BluePanel" + i).GetComponent<LoadingpvpUserInfoItem>();
                m_BluepaneList.Add(item);

                item = transform.Find("Panel/RedImage/RedPanel" + i).GetComponent<LoadingpvpUserInfoItem>();
                m_RedaneList.Add(item);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        GetInfo();
        PauseGameManager.Instance().ResumeGame();
        time = 0;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        _tips = transform.Find("Panel/TextTip").GetComponent<Text>();

        m_first = 0;

        SdkManager.GetInstance().openGameLoading();

        StartCoroutine(StartLoading());
    }

    private void GetInfo()
    {
        int attackerDivision = PVP_PublicMethod.GetDivision(PVPData.Instance.AttackerInfo.m_score);
        int defenderDivision = PVP_PublicMethod.GetDivision(PVPData.Instance.AttackerInfo.m_score);
        UpdateUserInfo();

    }

    private void UpdateUserInfo()
    {
        int blueTeamCount = 0;
        int redTeamCount = 0;
        int randomNum = 0;
        int sum = 0;
        for (int i = 0; i < PVPData.Instance.PvpTeamDic[PVP_Define.AllTeam].Count; i++)
        {
            randomNum = UnityEngine.Random.Range(-1, 5);
            if (PVPData.Instance.PvpTeamDic[PVP_Define.AllTeam][i].m_team ==
                EnemyModel.E_PVP_TEAM.Player)
            {
                if (i == 0)
                {
                    sum = (int)PVPData.Instance.PlayerWins;
                    m_BluepaneList[blueTeamCount++].ShowUpdate(PVPData.Instance.PvpTeamDic[PVP_Define.AllTeam][i].m_name, sum);
                }
                else
                {
                    m_BluepaneList[blueTeamCount++].ShowUpdate(PVPData.Instance.PvpTeamDic[PVP_Define.AllTeam][i].m_name, (sum + randomNum) <= 0 ? 0 : (sum + randomNum));
                }
            }
            else
            {
                m_RedaneList[redTeamCount++].ShowUpdate(PVPData.Instance.PvpTeamDic[PVP_Define.AllTeam][i].m_name, (sum + randomNum) <= 0 ? 0 : (sum + randomNum));
            }
        }
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    IEnumerator StartLoading()
    {
        SetTimeAndWords();
        yield return new WaitForSeconds(3);
        if (GlobalLevelData.Instance.NextScene.IndexOf("mini_") >= 0)
        {
            int idx = 1;
            ResoucesLoading.Instance.LoadEnemy(idx);
            while (ResoucesLoading.Instance.Loaded != 1f)
            {
                time = SetTimeAndWords();
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            SetTimeAndWords();
        }

        async = Application.LoadLevelAsync(GlobalLevelData.Instance.NextScene);
        async.allowSceneActivation = false;
        while (!async.isDone && async.progress < 0.9f)
        {
            time = SetTimeAndWords();
            yield return new WaitForEndOfFrame();
        }

        //async.progress 最大为 0.9
        float progress = 0.9f;
        while (!async.isDone && progress < 0.99f)
        {
            progress += Time.deltaTime;
            time = SetTimeAndWords();
            yield return new WaitForEndOfFrame();
        }
        GlobalData.m_firtloading = false;
        async.allowSceneActivation = true;
        yield return async;
    }

    private float SetTimeAndWords()
    {
        if (time == 0 || Time.time - time > 2.5f)
        {
            SetWords();
            time = Time.time;
        }
        return time;
    }

    private void SetWords()
    {
        UnityEngine.Random rd = new UnityEngine.Random();
        int min = tips_pvp.Instance().num() - 1;
        int num = UnityEngine.Random.Range(0, tips_pvp.Instance().num() - 1);
        _tips.text = tips_pvp.Instance().get(num, "tips_word");
    }

    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus && !m_isFocus)
        {
            m_isFocus = isFocus;
            SdkManager.GetInstance().openGameLoading();
        }
        m_isFocus = false;
    }

    private void OnApplicationPause()
    {
        m_isFocus = false;
        SdkManager.GetInstance().closeGameLoading();
    }
}
