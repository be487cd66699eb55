/*
 * Links a volume slider to saved settings. The bgm_control flag selects BGM and is checked before
 * effect_control. On the first run both volumes are set to 1. Each frame the slider value is
 * written back. BGM is also applied to BgmManager, while the effect volume is only saved.
 */
using UnityEngine;

public class SounControl : MonoBehaviour
{
	
	public bool bgm_control;
	public bool effect_control;
	
	
	// Use this for initialization
	void Start()
	{
		// A missing LoginCount reads as 0, so the full-volume defaults are written only once.
		if(PlayerPrefs.GetInt("LoginCount")==0)
		{
			PlayerPrefs.SetInt("LoginCount",1);
			PlayerPrefs.SetFloat("BgmVolume",1.0f);
			PlayerPrefs.SetFloat("EffectVolume",1.0f);
		}
		
		slider =GetComponent<UISlider>();
		if(bgm_control)
		{
			slider.sliderValue=PlayerPrefs.GetFloat("BgmVolume");
		}else if(effect_control)
		{
			slider.sliderValue=PlayerPrefs.GetFloat("EffectVolume");
		}
		
	}
	
	private UISlider slider;
	// Update is called once per frame
	void Update()
	{
		
		if(bgm_control)
		{
			PlayerPrefs.SetFloat("BgmVolume",slider.sliderValue);
			// The BGM volume takes effect immediately. No component shown here reads the effect
			// volume.
			BgmManager.GetInstance().setBgmVolume(slider.sliderValue);
		}
		
		else if(effect_control)
		{
			PlayerPrefs.SetFloat("EffectVolume",slider.sliderValue);
		}
		
		
	}
}
