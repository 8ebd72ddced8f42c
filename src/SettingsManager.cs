/*
 * Keeps the main-menu and in-game settings toggles in step for muting sound and for choosing one
 * of three quality levels, and saves both settings in ObscuredPrefs under AudioMute and EQuality.
 * Quality is applied by switching camera effects: level 0 turns off both the fog and the vignette
 * and chromatic aberration effect, level 1 turns on the fog, and level 2 turns on both.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

using DynamicFogAndMist;
using UnityStandardAssets.ImageEffects;
using DarkTonic.MasterAudio;

public class SettingsManager : MonoBehaviour {
	[Header("General")]
	public GameObject GameCamera;
	public int EQuality;
	
	[Header("MainMenu")]
	[Space(5)]
    public UIToggle MAudio;
	public UIToggle LowQ;
	public UIToggle MediumQ;
	public UIToggle HighQ;
	[Space(5)]

	[Header("IngameMenu")]
    public UIToggle IgMAudio;
	public UIToggle IgLowQ;
	public UIToggle IgMediumQ;
	public UIToggle IgHighQ;

	private VignetteAndChromaticAberration FxPro;
	private DynamicFog DynamicFog;

	/// <summary>
	/// Start only sets the toggles from the saved values and calls neither MuteAudio nor
	/// ProcessQuality itself. A saved level outside 0..2 leaves every quality toggle unchanged.
	/// </summary>
	void Start(){
		DynamicFog = GameCamera.GetComponent<DynamicFog>();
		FxPro = GameCamera.GetComponent<VignetteAndChromaticAberration>();
		
		MAudio.value = ObscuredPrefs.GetBool("AudioMute", false);
		IgMAudio.value = ObscuredPrefs.GetBool("AudioMute", false);

		EQuality = ObscuredPrefs.GetInt("EQuality", 0);
		switch(EQuality) {
			case 0:
				LowQ.value = true;
				IgLowQ.value = true;
				break;
			case 1:
				MediumQ.value = true;
				IgMediumQ.value = true;
				break;
			case 2:
				HighQ.value = true;
				IgHighQ.value = true;
				break;
		}
	}

	public void MuteAudio(){
		if(MAudio.value) {
			MasterAudio.MuteEverything();
			ObscuredPrefs.SetBool("AudioMute", true);
		} else {
			MasterAudio.UnmuteEverything();
			ObscuredPrefs.SetBool("AudioMute", false);
		}

		// Copies the choice onto the in-game toggle so both menus show the same state.
		IgMAudio.value = MAudio.value;
	}

	public void IgMuteAudio(){
		if(IgMAudio.value) {
			MasterAudio.MuteEverything();
			ObscuredPrefs.SetBool("AudioMute", true);
		} else {
			MasterAudio.UnmuteEverything();
			ObscuredPrefs.SetBool("AudioMute", false);
		}

		MAudio.value = IgMAudio.value;
	}

	public void SetQuality(){
		// Low is tested first, so it wins if several toggles are on; with none on, the previous
		// level is saved and applied again.
		if(LowQ.value) {
			EQuality = 0;
		} else if(MediumQ.value) {
			EQuality = 1;
		} else if(HighQ.value) {		
			EQuality = 2;
		}

		ObscuredPrefs.SetInt("EQuality", EQuality);
		
		ProcessQuality(EQuality);

		// Mirrors the level onto the in-game toggles, as MuteAudio does for the sound.
		IgLowQ.value = EQuality == 0;
		IgMediumQ.value = EQuality == 1;
		IgHighQ.value = EQuality == 2;
	}

	public void SetIgQuality(){
		if(IgLowQ.value) {
			EQuality = 0;
		} else if(IgMediumQ.value) {
			EQuality = 1;
		} else if(IgHighQ.value) {		
			EQuality = 2;
		} 
		
		ObscuredPrefs.SetInt("EQuality", EQuality);
		
		ProcessQuality(EQuality);

		// Mirrors the level back onto the main-menu toggles.
		LowQ.value = EQuality == 0;
		MediumQ.value = EQuality == 1;
		HighQ.value = EQuality == 2;
	}

	/// <summary>
	/// Any value other than 0, 1 or 2 changes neither effect.
	/// </summary>
	void ProcessQuality(int quality){
		switch(quality) {
			case 0:
				DynamicFog.enabled = false;
				FxPro.enabled = false;
				break;
			case 1:
				DynamicFog.enabled = true;
				FxPro.enabled = false;
				break;
			case 2:
				DynamicFog.enabled = true;
				FxPro.enabled = true;
				break;
		}
	}
}
