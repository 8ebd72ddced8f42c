/*
 * Checks that the main-menu and in-game settings toggles stay in step, that they drive the audio
 * mixer mute and the camera's fog and vignette, and that the choices are saved to ObscuredPrefs.
 * The quality test then resets the engine and builds a new scene to check the saved state is shown
 * again.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DynamicFogAndMist;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class SettingsTests : SceneTest
{
    /// <summary>
    /// Builds a fresh scene and steps the engine once before handing back its settings, so every
    /// test starts from the state after one frame.
    /// </summary>
    static SettingsManager Menus()
    {
        var settings = GameScene.Build().Settings;
        Engine.Step();
        return settings;
    }

    [Fact]
    public void MuteIsSharedByBothMenusAndSaved()
    {
        var settings = Menus();
        settings.MAudio.value = true;
        Assert.True(MasterAudio.MixerMuted);
        Assert.True(settings.IgMAudio.value);
        Assert.True(ObscuredPrefs.GetBool("AudioMute"));

        // Clearing the in-game toggle must also clear the main-menu toggle and the saved value,
        // which shows the link runs both ways.
        settings.IgMAudio.value = false;
        Assert.False(MasterAudio.MixerMuted);
        Assert.False(settings.MAudio.value);
        Assert.False(ObscuredPrefs.GetBool("AudioMute"));
    }

    [Fact]
    public void QualitySwitchesEffectsAndIsShownAfterARestart()
    {
        var settings = Menus();
        var fog = settings.GameCamera.GetComponent<DynamicFog>();
        var vignette = settings.GameCamera.GetComponent<VignetteAndChromaticAberration>();
        // Medium quality turns fog on and vignette off. High quality turns both on, and low
        // quality turns both off.
        settings.MediumQ.value = true;
        Assert.False(settings.LowQ.value);
        Assert.True(settings.IgMediumQ.value && !settings.IgLowQ.value);
        Assert.True(fog.enabled);
        Assert.False(vignette.enabled);
        settings.IgHighQ.value = true;
        Assert.True(fog.enabled && vignette.enabled);
        Assert.True(settings.HighQ.value && !settings.MediumQ.value);
        settings.LowQ.value = true;
        Assert.False(fog.enabled || vignette.enabled);
        // High is chosen last so the stored quality should read 2. Mute is set too, so the restart
        // also checks the audio setting.
        settings.HighQ.value = true;
        settings.MAudio.value = true;
        Assert.Equal(2, ObscuredPrefs.GetInt("EQuality"));

        // After the reset, the checks below read a newly built scene rather than the objects
        // changed above.
        Engine.Reset();
        settings = Menus();
        Assert.Equal(2, settings.EQuality);
        Assert.True(settings.HighQ.value && settings.IgHighQ.value);
        Assert.False(settings.LowQ.value || settings.IgLowQ.value);
        Assert.True(settings.MAudio.value && settings.IgMAudio.value);
        Assert.True(MasterAudio.MixerMuted);
    }
}
