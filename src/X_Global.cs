/*
 * Keeps shared settings such as the lane count TrackNum and ExtraDistance in a singleton that
 * survives scene loads, plus helpers for time as minutes of the day.
 */
using UnityEngine;
using System;
public class X_Global : MonoBehaviour {
    public int TrackNum = 3;
    public float ExtraDistance = 90;
    public int MapNum = 8;
    public int CarNum = 7;
    public int BarrierNum = 9;
    //跑道参数
    public int theme = 0;

    [Serializable]
    public class Theme{
        public int MapNum = 6;//该跑道有几组地块
        public int CarNum = 7;//该跑道有几辆车可用
    }
    public bool IsInTunnel = false;
    public bool IsShowFog = false;
    public bool IsShowCoin = false;
    public bool IsShowRoadex = false;
    public bool IsShowBarrier = false;
   
    public static X_Global Instance;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Later copies remove only this component; their GameObject stays.
            Destroy(this);
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    public const float WholeDaytime = 1440;
    /// <summary>
    /// Fractional minutes are truncated: 1085.7 gives 1085, hour 18 and minute 5, so "18:05".
    /// </summary>
    public static string TimeTranslate(float time)
    {
        int minutes = (int)time;
        int hour = minutes / 60;
        int minute = minutes % 60;
        return string.Format("{0:00}:{1:00}", hour, minute);
    }
    /// <summary>
    /// Local clock as minutes since midnight, 0 to 1439, within WholeDaytime; seconds are dropped.
    /// </summary>
    public static float GetCurrentTime()
    {
        System.DateTime now = System.DateTime.Now;
        return now.Hour*60 + now.Minute;
    }
}
