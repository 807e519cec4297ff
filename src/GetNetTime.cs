/*
 * Fetches the current time from a time server over WWW, stores it in NetTimeManager, and answers
 * three global events with three coroutines. GETNETTIME runs IGetData, which is skipped while an
 * earlier one is pending, can show a loading board and gives up after eight seconds. ENERGYNETTIME
 * runs IGetTimeData, which shows no board and has no pending check. GET_ENERGY_TIME runs
 * IGetEnergyTimeData, which passes the caller's object back with the result. Each coroutine
 * answers with its own result event carrying a success flag.
 */
using UnityEngine;
using System.Collections;
using System;

public class GetNetTime : MonoBehaviour {
    string m_url = ServerAdress.TimeServerAddress;

    /// <summary>
    /// Shared by IGetData and closeLoading; true while a GETNETTIME request is pending.
    /// </summary>
    bool m_isRequesting;
    bool m_isShowLoading;
    GameObject loading;

    void OnEnable() {
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Register(EventName.ENERGYNETTIME, GetEnergyTime);
        vp_GlobalEvent<bool, object>.Register(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }
    void OnDisable() {
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIME, GetNewTime);
        vp_GlobalEvent<bool>.Unregister(EventName.ENERGYNETTIME, GetEnergyTime);
        vp_GlobalEvent<bool, object>.Unregister(EventName.GET_ENERGY_TIME, OnRequestNetTime);
    }
    private void GetNewTime(bool isShowLoading = true) {
        if (m_isRequesting) return;
        m_isShowLoading = isShowLoading;
        StartCoroutine(IGetData());
    }

    private void GetEnergyTime(bool arg1 = false) {
        // Changes the flag only when no IGetData request is pending, so a running request still
        // removes its own loading board. IGetTimeData itself never reads this flag.
        if (!m_isRequesting) m_isShowLoading = arg1;
        StartCoroutine(IGetTimeData());
    }

    IEnumerator IGetData() {
        m_isRequesting = true;
        // If no reply arrives within 8 seconds, closeLoading reports failure and clears
        // m_isRequesting, so a late reply fails the check below and is reported as false.
        TimerUtil.In(8, closeLoading);

        if (m_isShowLoading) {
            loading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        WWW www = new WWW(m_url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error)) {
            vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        } else {
            string content = www.text;
            if (content.CompareTo(string.Empty) != 0 && m_isRequesting) {
                int seconds = int.Parse(content);
                // The reply is a count of seconds added to 1970-01-01 08:00; a reply of "3600"
                // gives 1970-01-01 09:00.
                DateTime dataTime = new DateTime(1970, 1, 1, 8, 0, 0);
                dataTime = dataTime.AddSeconds(seconds);
                NetTimeManager.Instance.m_netTime = dataTime;
                vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, true);
            } else {
                vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
            }
        }

        // Removes the pending timeout once a reply has been handled.
        TimerUtil.CancelAll("closeLoading");    //移除倒计时

        m_isRequesting = false;
        if (m_isShowLoading) {
            DestroyImmediate(loading);
        }
    }

    public void closeLoading() {
        vp_GlobalEvent<bool>.Send(EventName.GETNETTIMERESULT, false);
        m_isRequesting = false;
        if (m_isShowLoading) {
            DestroyImmediate(loading);
        }
    }

    IEnumerator IGetTimeData() {
        WWW www = new WWW(m_url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error)) {
            vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, false);
        } else {
            string content = www.text;
            int seconds;
            if (content.CompareTo(string.Empty) != 0 && int.TryParse(content, out seconds)) {
                DateTime dataTime = new DateTime(1970, 1, 1, 8, 0, 0);
                dataTime = dataTime.AddSeconds(seconds);
                NetTimeManager.Instance.m_netTime = dataTime;
                vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, true);
            } else {
                vp_GlobalEvent<bool>.Send(EventName.RETURNENERGYTIME, false);
            }
        }
    }

    void OnRequestNetTime(bool arg1, object obj) {
        StartCoroutine(IGetEnergyTimeData(arg1, obj));
    }


    IEnumerator IGetEnergyTimeData(bool showLoading, object obj) {
        GameObject energyLoading = null;
        if (showLoading) {
            energyLoading = Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }

        WWW www = new WWW(m_url);
        yield return www;

        if (!string.IsNullOrEmpty(www.error)) {
            // On failure the local clock is passed with a false flag. obj is returned unchanged so
            // the caller can match the answer to its request.
            vp_GlobalEvent<bool, DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, DateTime.Now, obj);
        } else {
            string content = www.text;
            int seconds;
            if (content.CompareTo(string.Empty) != 0 && int.TryParse(content, out seconds)) {
                DateTime dataTime = new DateTime(1970, 1, 1, 8, 0, 0);
                dataTime = dataTime.AddSeconds(seconds);
                NetTimeManager.Instance.m_netTime = dataTime;
                vp_GlobalEvent<bool, DateTime, object>.Send(EventName.CAN_GET_ENERGY, true, dataTime, obj);
            } else {
                vp_GlobalEvent<bool, DateTime, object>.Send(EventName.CAN_GET_ENERGY, false, DateTime.Now, obj);
            }
        }
        // The board belongs to this coroutine alone, so overlapping calls each remove only their
        // own.
        if (showLoading) {
            DestroyImmediate(energyLoading);
        }
    }
}
