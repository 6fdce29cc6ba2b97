/*
 * Switches the scene between a day and a night look from UIPlaying.CurrentMoment, read as minutes
 * since midnight, and reports the current side to carController through NotifyCar. Start and reset
 * apply a steady look directly, with night before 06:00 and after 20:00. Update blends only inside
 * the 06:00–08:00 and 18:00–20:00 windows found by CheckIsNeedChange, which also sets the
 * direction flags. The skybox material swaps at each window's midpoint, while light, ambient
 * intensity and fog blend over the whole window.
 */
using UnityEngine;

public class SkyboxController : MonoBehaviour {

    /// <summary>
    /// Minutes since midnight, e.g. 6 * 60 = 360 is 06:00; duration equals each window's length, so
    /// progress runs from 0 to 1.
    /// </summary>
    public const float morningStart = 6 * 60;
    public const float morningEnd = 8 * 60;
    public const float nightStart = 18 * 60;
    public const float nightEnd = 20 * 60;
    public const float duration = 2 * 60;
    // 当前阶段 day，night
    public Material Day;
    public Material Night;
    public Color daycolorStart;
    public Color daycolorEnd;
    public Color nightcolorStart;
    public Color nighcolorEnd;

    private Color dayfogcolor=Color.gray;
    private Color nightfogcolor = new Color(0.15f,0.15f,0.15f);
    
    /// <summary>
    /// Set by CheckIsNeedChange; whenever it returns true, exactly one of the two is true.
    /// </summary>
    private bool DayToNight;
    private bool NightToDay;

    private static SkyboxController _instance;
    public GameObject pointLight;

    public CarController carController;
    // Use this for initialization
    void Start()
    {
		if (UIPlaying.CurrentMoment < morningStart || UIPlaying.CurrentMoment > nightEnd) {
			RenderSettings.skybox = Night;
            RenderSettings.ambientIntensity = 0.1f;
            RenderSettings.fogColor = nightfogcolor;
            pointLight.GetComponent<Light>().intensity = 2;
            NotifyCar(false);
		} else {
			RenderSettings.skybox = Day;
            RenderSettings.ambientIntensity = 1f;
            RenderSettings.fogColor = dayfogcolor;
            pointLight.GetComponent<Light>().intensity = 0;
            NotifyCar(true);
        }
    }

    public void NotifyCar(bool isDay)
    {
        carController.OnDayNightChanged(isDay);
    }

    void Update()
    {
		if (CheckIsNeedChange (UIPlaying.CurrentMoment)) {
			float progress=0;
			if(NightToDay){
				// E.g. minute 390 gives (390 - 360) / 120 = 0.25: the night skybox tinted half way
				// from nightcolorStart to nighcolorEnd. Minute 450 gives 0.75: the day skybox half
				// way back from daycolorEnd to daycolorStart.
				progress = (UIPlaying.CurrentMoment - morningStart) / duration;
				if (progress < 0.5f) {
					RenderSettings.skybox = Night;
					RenderSettings.skybox.SetColor("_Tint", Color.Lerp(nightcolorStart, nighcolorEnd, progress * 2));
					NotifyCar(false);
				} else {
					RenderSettings.skybox = Day;
					RenderSettings.skybox.SetColor("_Tint", Color.Lerp(daycolorEnd, daycolorStart, (progress - 0.5f) * 2));
					NotifyCar(true);
				}
                // These follow progress over the whole window, independent of the material swap;
                // NotifyCar is repeated every frame in the window.
                pointLight.GetComponent<Light>().intensity = Mathf.Lerp(2, 0, progress);
				RenderSettings.ambientIntensity = Mathf.Lerp(0.1f, 1f, progress);
                RenderSettings.fogColor = Color.Lerp(nightfogcolor, dayfogcolor, progress);
            }
			if(DayToNight){
				progress = (UIPlaying.CurrentMoment - nightStart) / duration;
				if (progress < 0.5f) {
					RenderSettings.skybox = Day;
					RenderSettings.skybox.SetColor("_Tint", Color.Lerp(daycolorStart, daycolorEnd, progress * 2));
					NotifyCar(true);
				} else {
					RenderSettings.skybox = Night;
					RenderSettings.skybox.SetColor("_Tint", Color.Lerp(nighcolorEnd, nightcolorStart, (progress - 0.5f) * 2));
					NotifyCar(false);
				}
                pointLight.GetComponent<Light>().intensity = Mathf.Lerp(0, 2, progress);
				RenderSettings.ambientIntensity = Mathf.Lerp(1f, 0.1f, progress);
                RenderSettings.fogColor = Color.Lerp(dayfogcolor, nightfogcolor, progress);
			}
        
		}
    }

    /// <summary>
    /// Bounds are strict, so minutes 360, 480, 1080 and 1200 themselves need no change; on false
    /// the flags keep their last values.
    /// </summary>
    bool CheckIsNeedChange (float time)
    {
		if (time > morningStart && time < morningEnd) {
			NightToDay=true;
			DayToNight=false;
			return true;
		}
		if (time > nightStart && time < nightEnd) {
			NightToDay=false;
			DayToNight=true;
			return true;
		}
        return false;
    }

    /// <summary>
    /// Looked up once with FindObjectOfType and cached.
    /// </summary>
    public static SkyboxController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SkyboxController>();
            }
            return _instance;
        }
    }

	/// <summary>
	/// Same choice as Start, but also resets the _Tint of the chosen material to its start color.
	/// </summary>
	public void reset()
	{
		if (UIPlaying.CurrentMoment < morningStart || UIPlaying.CurrentMoment > nightEnd) {
			RenderSettings.skybox = Night;
			RenderSettings.skybox.SetColor("_Tint", nightcolorStart);
           	RenderSettings.ambientIntensity = 0.1f;
            RenderSettings.fogColor = nightfogcolor;
            pointLight.GetComponent<Light>().intensity = 2;
            NotifyCar(false);
        } else {
			RenderSettings.skybox = Day;
			RenderSettings.skybox.SetColor("_Tint", daycolorStart);
			RenderSettings.ambientIntensity = 1f;
            RenderSettings.fogColor = dayfogcolor;
            pointLight.GetComponent<Light>().intensity = 0;
            NotifyCar(true);
        }
	}
}
