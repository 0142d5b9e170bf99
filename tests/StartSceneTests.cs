using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests : EngineTest
{
    UiStart ui;
    Button sound, music;

    void Build()
    {
        Managers();
        ui = Add<UiStart>("Canvas");
        ui.Exit = Obj("Exit", ui.gameObject, false);
        ui.Info = Obj("Info", ui.gameObject, false);
        ui.Licenses = Obj("Licenses", ui.gameObject, false);
        ui.HowToPlay = Obj("HowToPlay", ui.gameObject, false);
        ui.MyMenu = Obj("MyMenu", ui.gameObject, false);
        sound = Btn("SoundButton", ui.OnSoundPress, ui.MyMenu);
        music = Btn("MusicButton", ui.OnMusicPress, ui.MyMenu);
        ui.SoundButton = sound.gameObject;
        ui.MusicButton = music.gameObject;
        ui.SoundButtonOn = Spr("soundOn");
        ui.SoundButtonOff = Spr("soundOff");
        ui.MusicButtonOn = Spr("musicOn");
        ui.MusicButtonOff = Spr("musicOff");
        Engine.Step();
    }

    [Fact]
    public void SoundAndMusicSettings()
    {
        Build();
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal("soundOn", sound.image.sprite.name);
        Assert.Equal("musicOn", music.image.sprite.name);
        Assert.True(MusicSource.isPlaying);
        Assert.Same(MusicManager.instance.Clips[0], MusicSource.clip);

        ui.MyMenu.SetActive(true);
        Assert.True(Engine.Click(sound));
        Assert.True(SoundSource.isPlaying);
        Assert.Equal("soundOff", sound.image.sprite.name);
        Engine.Run(0.5f);
        SoundManager.instance.PlayButtonSound();
        Assert.False(SoundSource.isPlaying);

        Engine.Click(music);
        Assert.False(MusicSource.isPlaying);
        Assert.Equal("musicOff", music.image.sprite.name);
        Engine.Click(music);
        Assert.True(MusicSource.isPlaying);
    }
}
