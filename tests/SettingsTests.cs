using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using DynamicFogAndMist;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class SettingsTests : SceneTest
{
    DynamicFog fog;
    VignetteAndChromaticAberration vignette;

    SettingsManager Menus()
    {
        var camera = Make("GameCamera");
        fog = camera.AddComponent<DynamicFog>();
        vignette = camera.AddComponent<VignetteAndChromaticAberration>();
        var go = Make("Settings");
        var settings = go.AddComponent<SettingsManager>();
        settings.GameCamera = camera;
        UIToggle Toggle(int group, System.Action handler)
        {
            var toggle = go.AddComponent<UIToggle>();
            toggle.group = group;
            toggle.onChange.Add(handler);
            return toggle;
        }
        settings.MAudio = Toggle(0, settings.MuteAudio);
        settings.LowQ = Toggle(1, settings.SetQuality);
        settings.MediumQ = Toggle(1, settings.SetQuality);
        settings.HighQ = Toggle(1, settings.SetQuality);
        settings.IgMAudio = Toggle(0, settings.IgMuteAudio);
        settings.IgLowQ = Toggle(2, settings.SetIgQuality);
        settings.IgMediumQ = Toggle(2, settings.SetIgQuality);
        settings.IgHighQ = Toggle(2, settings.SetIgQuality);
        camera.SetActive(true);
        go.SetActive(true);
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

        settings.IgMAudio.value = false;
        Assert.False(MasterAudio.MixerMuted);
        Assert.False(settings.MAudio.value);
        Assert.False(ObscuredPrefs.GetBool("AudioMute"));
    }

    [Fact]
    public void QualitySwitchesEffectsAndIsShownAfterARestart()
    {
        var settings = Menus();
        settings.MediumQ.value = true;
        Assert.False(settings.LowQ.value);
        Assert.True(fog.enabled);
        Assert.False(vignette.enabled);
        settings.IgHighQ.value = true;
        Assert.True(fog.enabled && vignette.enabled);
        settings.LowQ.value = true;
        Assert.False(fog.enabled || vignette.enabled);
        settings.HighQ.value = true;
        settings.MAudio.value = true;
        Assert.Equal(2, ObscuredPrefs.GetInt("EQuality"));

        Engine.Reset();
        settings = Menus();
        Assert.Equal(2, settings.EQuality);
        Assert.True(settings.HighQ.value && settings.IgHighQ.value);
        Assert.False(settings.LowQ.value || settings.IgLowQ.value);
        Assert.True(settings.MAudio.value && settings.IgMAudio.value);
        Assert.True(MasterAudio.MixerMuted);
    }
}
