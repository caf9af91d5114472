/*
 * Runs as one instance that survives scene loads and calls methods by name on GameObjects after a
 * delay, through SendMessage. Add only queues a schedule into pAdd_. Each frame, updateTimer first
 * ticks the active schedules, then merges the queued ones, then drops those that fired or were
 * cancelled. A new timer therefore starts counting on the frame after it was added. Each
 * TimeSchedule fires once and is then removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimerManager : MonoBehaviour
{
    #region variable

    // 정적 변수
    public static TimerManager shared;

    // 스케줄
    public List<TimeSchedule> pAdd_ = new List<TimeSchedule>();
    public List<TimeSchedule> pSchedules_ = new List<TimeSchedule>();
    public List<TimeSchedule> pRemove_ = new List<TimeSchedule>();

    #endregion

    #region function

    // 생성
    void Awake()
    {
        // Any later copy is destroyed at once, and the return skips the remaining setup for it.
        if (shared == null)
        {
            shared = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        useGUILayout = false;
    }

    void Start()
    {
    }

    // 업데이트
    void Update()
    {
        updateTimer();
    }

    // 해제
    public void Release()
    {
        // pAdd_ is not cleared here, so timers queued this frame still become active on the next
        // update.
        pSchedules_.Clear();
        pRemove_.Clear();
    }

    // 타이머 업데이트
    void updateTimer()
    {
        // 삭제 리스트 채우기
        // Walked by index, so a callback that calls Release ends the walk instead of breaking it.
        for (int i = 0; i < pSchedules_.Count; i++)
        {
            TimeSchedule pSchedule = pSchedules_[i];
            if (pSchedule.update())
                pRemove_.Add(pSchedule);
        }

        // 추가
        if (pAdd_.Count > 0)
        {
            // Merging after the walk means that timers added by a callback during the walk do not
            // tick in the same frame.
            foreach (TimeSchedule pSchedule in pAdd_)
                pSchedules_.Add(pSchedule);

            pAdd_.Clear();
        }

        // 제거
        if (pRemove_.Count > 0)
        {
            // If a schedule both fired and was cancelled, it appears twice in pRemove_. The second
            // Remove simply finds nothing.
            foreach (TimeSchedule pSchedule in pRemove_)
                pSchedules_.Remove(pSchedule);

            pRemove_.Clear();
        }
    }

    // 타이머 추가
    public static void Add(GameObject pDelegate, string sMethod, float fTime, object pArgs = null)
    {
        shared.add(pDelegate, sMethod, fTime, pArgs);
    }

    // 타이머 취소
    public static void Cancel(GameObject pDelegate, string sMethod)
    {
        shared.cancel(pDelegate, sMethod);
    }

    void add(GameObject pDelegate, string sMethod, float fTime, object pArgs)
    {
        pAdd_.Add(new TimeSchedule(pDelegate, sMethod, fTime, pArgs));
    }

    void cancel(GameObject pDelegate, string sMethod)
    {
        TimeSchedule pTarget = null;

        // Only active schedules are searched, and only the first match is cancelled. A timer still
        // waiting in pAdd_ cannot be found yet.
        foreach (TimeSchedule pSchedule in pSchedules_)
        {
            if (pSchedule.pDelegate_ == pDelegate && pSchedule.sMethod_ == sMethod)
            {
                pTarget = pSchedule;
                break;
            }
        }

        if (pTarget != null)
            pRemove_.Add(pTarget);
    }
    #endregion
}

// 타임스케줄
public class TimeSchedule
{
    #region variable

    // 대상
    public GameObject pDelegate_;

    // 대상 메서드
    public string sMethod_;

    // 대기 시간
    public float fTime_;

    // 호출 인수
    public object pArgs_;

    #endregion

    #region function

    // 생성
    public TimeSchedule(GameObject pDelegate, string sMethod, float fTime, object pArgs)
    {
        pDelegate_ = pDelegate;
        sMethod_ = sMethod;
        fTime_ = fTime;
        pArgs_ = pArgs;
    }

    // 업데이트
    // 리턴값: 해제 요구 시 true
    public bool update()
    {
        fTime_ -= Time.deltaTime;

        // The test is strictly below zero, so the call happens on the first tick that pushes the
        // remaining time past zero.
        if (fTime_ < 0f)
        {
            // With a destroyed or null target, or no method name, the schedule is still dropped,
            // but nothing is called. SendMessage with default options logs an error if no
            // component has the method.
            if (pDelegate_ != null && !string.IsNullOrEmpty(sMethod_))
                pDelegate_.SendMessage(sMethod_, pArgs_);

            return true;
        }

        return false;
    }

    #endregion
}
