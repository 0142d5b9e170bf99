/*
 * Covers the sound and music toggles on the start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests : EngineTest
{
    UiStart ui;
    Button sound, music;

    /// <summary>
    /// Creates the managers, enters StartScene, grabs both toggle buttons and steps once, so the
    /// Sound and Music defaults of 1 are in PlayerPrefs before they are read.
    /// </summary>
    void Build()
    {
        Managers();
        Enter("StartScene");
        ui = Scenes.Start();
        sound = ui.SoundButton.GetComponent<Button>();
        music = ui.MusicButton.GetComponent<Button>();
        Engine.Step();
    }

    [Fact]
    public void SoundAndMusicSettings()
    {
        Build();
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal("sound_on", sound.image.sprite.name);
        Assert.Equal("music_on", music.image.sprite.name);
        Assert.True(MusicSource.isPlaying);
        Assert.Same(MusicManager.instance.Clips[0], MusicSource.clip);

        ui.MyMenu.SetActive(true);
        Assert.True(Engine.Click(sound));
        Assert.True(SoundSource.isPlaying);
        Assert.Equal("sound_off", sound.image.sprite.name);
        // The click that turns sound off still plays its own sound. After 0.5 s that has ended,
        // and with the setting off a new button sound leaves the source silent.
        Engine.Run(0.5f);
        SoundManager.instance.PlayButtonSound();
        Assert.False(SoundSource.isPlaying);

        Engine.Click(music);
        Assert.False(MusicSource.isPlaying);
        Assert.Equal("music_off", music.image.sprite.name);
        Engine.Click(music);
        Assert.True(MusicSource.isPlaying);
    }
}
