using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void SoundsPlayScaledAndCallBackOnceWhenDone()
    {
        var audio = Audio("NormalOST", "hit");
        Source("hit").volume = 0.5f;
        int ends = 0;
        audio.PlaySound("NormalOST");
        audio.PlaySound("hit", () => ends++);
        Assert.Equal(0.6f, Source("NormalOST").volume, 3);
        Assert.Equal(0.5f, Source("hit").volume, 3);

        EngineHost.Run(1.2f);
        Assert.False(Playing("hit"));
        Assert.Equal(1, ends);
        Assert.Equal(1f, Source("NormalOST").volume);
        Assert.Equal(0.5f, Source("hit").volume);
    }

    [Fact]
    public void StoppingSoundsEndsThemAndUnknownNamesDoNothing()
    {
        var audio = Audio("A", "B");
        audio.PlaySound("nope");
        audio.PlaySound("A");
        audio.PlaySound("B");
        audio.StopSound("A");
        Assert.False(Playing("A"));
        Assert.True(Playing("B"));
        int ends = 0;
        audio.PlaySound("A", () => ends++);
        audio.StopAllSounds();
        Assert.False(Playing("A") || Playing("B"));
        EngineHost.Frames(3);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void OneManagerIsKeptAcrossScenes()
    {
        var first = Audio("A");
        var second = Audio("B");
        SceneManager.LoadScene("Game");
        EngineHost.Frame();
        Assert.True(second == null);
        Assert.True(first != null);
        Assert.Same(first, AudioManager.instance);
    }
}
