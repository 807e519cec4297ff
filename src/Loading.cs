#if UNITY_ANDROID
using com.google.protobuf.nano;
#endif
using System;
using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
    
    private        float          time        ;
    private        int            nowFram     ;         // 当前帧
    private AsyncOperation        async       ;

    private AudioSource m_Audio;

    private Text _tips;

    private int m_first;

    bool m_isFocus;

    // Use this for initialization
    void Start () {
        PauseGameManager.Instance().ResumeGame();
        time = 0;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        _tips = transform.Find("Panel/TextTip").GetComponent<Text>();
        m_first = 0;

        if(GlobalLevelData.Instance.m_curScene == "TitleScene") {
            SetEnterWords(m_first);
        }
        GetComponent<LoadingImage>().updateBg(GlobalData.LoadingImageId);

        SdkManager.GetInstance().openGameLoading();
        StartCoroutine(StartLoading());
    }

    void OnDestroy() {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    IEnumerator StartLoading()
    {
        bool showProgress = false;
        if (GlobalLevelData.Instance.NextScene.IndexOf("mini_") >= 0)
        {
            yield return StartCoroutine(ResoucesLoading.Instance.LoadSceneAsset());
            SdkManager.GetInstance().sdkData();
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterLevel", string.Empty + GlobalLevelData.Instance.levelNum);
            GetComponent<LoadingTask>().RefreshTargetInfo((int)GlobalLevelData.Instance.levelNum);
            GuideStateManager.Instance().LevelStartClearState();
            GuideSystem.Instance().ClearLevelData();
            int idx = GlobalLevelData.Instance.GetLoadIdx();
            if (idx != ResoucesLoading.Instance.PreLoadIdx)
            {
                ResoucesLoading.Instance.RemoveEnemy(ResoucesLoading.Instance.PreLoadIdx);
            }
            ResoucesLoading.Instance.PreLoadIdx = idx;
            ResoucesLoading.Instance.LoadEnemy(idx);
            showProgress = true;
            SetTimeAndWords(showProgress);
            while (ResoucesLoading.Instance.Loaded != 1f)
            {
                time = SetTimeAndWords(showProgress);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            if (GlobalData.m_firtloading)
            {
                showProgress = true;
                yield return StartCoroutine(LoadCsv1());
                yield return StartCoroutine(LoadCsv2());
                yield return StartCoroutine(LoadPre());
                SetTimeAndWords(showProgress);
            }
            else
            {
                SetTimeAndWords(showProgress);
            }
        }

        async = Application.LoadLevelAsync(GlobalLevelData.Instance.NextScene);
        async.allowSceneActivation = false;
        while (!async.isDone && async.progress < 0.9f)
        {
            time = SetTimeAndWords(showProgress);
            yield return new WaitForEndOfFrame();
        }

        //async.progress 最大为 0.9
        float progress = 0.9f;
        while (!async.isDone && progress < 0.99f)
        {
            progress += Time.deltaTime;
            time = SetTimeAndWords(showProgress);
            yield return new WaitForEndOfFrame();
        }
        GlobalData.m_firtloading = false;
        async.allowSceneActivation = true;
        yield return async;
    }

    IEnumerator LoadPre()
    {
        ResoucesLoading.Instance.LoadPre();
        while (ResoucesLoading.Instance.LoadedEffect != ResoucesLoading.Instance.EffectCount)
        {
            SetTimeAndWords(true);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
    }

    IEnumerator LoadCsv1()
    {
        string[] csv1 = new string[]{
            "tips", "initial_info", "tips_first", "item_shop", "cost", "items", "level", "level_all", "endless_level", "endless_level_all",
                    "level_module"
        };
        for (int i = 0; i < csv1.Length; i++)
        {
            SetTimeAndWords(true);
            ConfigManager.GetCsvData(csv1[i]);
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator LoadCsv2()
    {
        string[] csv1 = new string[]{
            "drop", "enemy", "enemyAI", "wpn_up", "wpnConfig", "equip_up", "guide", "reward", "cost",
            "PREFEB_ENEMY1_CONFIG", "PREFEB_ENEMY2_CONFIG", "StateTranslate"
        };
        for (int i = 0; i < csv1.Length; i++)
        {
            SetTimeAndWords(true);
            ConfigManager.GetCsvData(csv1[i]);
            yield return new WaitForEndOfFrame();
        }
    }

    private float SetTimeAndWords(bool showProgress)
    {
        if (time == 0 || Time.time - time > 2.5f)
        {
            if (showProgress)
            {
                if (GlobalData.m_firtloading)
                {
                    SetEnterWords(m_first);
                    m_first++;
                }
                else
                {
                    SetFirstWords(m_first);
                    m_first++;
                }
            }
            else
            {
                SetOtherWords(m_first);
                m_first++;
            }
            time = Time.time;
        }
        return time;
    }

    private void SetOtherWords(int i)
    {
        int num = 0;
        num = UnityEngine.Random.Range(0, tips.Instance().num());
        _tips.text = tips.Instance().get(num, "tips_word");
    }

    private void SetFirstWords(int i)
    {
        i = Mathf.Min(tips_first.Instance().num() - 1, i);
        i = Mathf.Max(i, 0);
        _tips.text = tips_first.Instance().get(i, "tips_word");
    }
    private void SetEnterWords(int i)
    {
        i = Mathf.Min(tips_enter.Instance().num() - 1, i);
        i = Mathf.Max(i, 0);
        _tips.text = tips_enter.Instance().get(i, "tips_word");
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
