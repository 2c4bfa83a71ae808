/*
 * Tests the audio manager's playback rules: sounds are looked up by name, and a sound played with
 * a callback lowers the volume of the others until it ends. It also checks stopping, how unknown
 * names are handled, and that one manager survives scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void SoundsPlayScaledAndCallBackOnceWhenDone()
    {
        var audio = Audio("NormalOST", "hit");
        Source("NormalOST").volume = 0.8f;
        int ends = 0;
        audio.PlaySound("NormalOST");
        // While a sound with a callback plays, it runs at half volume and the others are scaled by
        // 0.6, so music at 0.8 drops to 0.48.
        audio.PlaySound("hit", () => ends++);
        Assert.Equal(0.5f, Source("hit").volume);
        Assert.Equal(0.48f, Source("NormalOST").volume, 3);
        EngineHost.Run(0.5f);
        // Playing the music again while the other sound is still going keeps 0.48; it is neither
        // reset to 0.8 nor scaled a second time.
        audio.PlaySound("NormalOST");
        Assert.Equal(0.48f, Source("NormalOST").volume, 3);

        EngineHost.Run(1.2f);
        Assert.False(Playing("hit") || Playing("NormalOST"));
        Assert.Equal(1, ends);
        // Once the callback sound ends, its callback has run once and both volumes are back to
        // their base values.
        Assert.Equal((0.8f, 1f), (Source("NormalOST").volume, Source("hit").volume));
    }

    [Fact]
    public void StoppingSoundsEndsThemAndUnknownNamesDoNothing()
    {
        var audio = Audio("A", "B");
        // An unknown name is ignored without error.
        audio.PlaySound("nope");
        audio.PlaySound("A");
        audio.PlaySound("B");
        audio.StopSound("A");
        Assert.False(Playing("A"));
        Assert.True(Playing("B"));
        int ends = 0;
        audio.PlaySound("A", () => ends++);
        // Stopping all sounds still fires the pending callback, exactly once.
        audio.StopAllSounds();
        Assert.False(Playing("A") || Playing("B"));
        EngineHost.Frames(3);
        Assert.Equal(1, ends);
    }

    [Fact]
    public void OneManagerIsKeptAcrossScenes()
    {
        var first = Audio("A");
        // The second manager destroys itself, and the first one is kept across the scene load as
        // the single instance.
        var second = Audio("B");
        SceneManager.LoadScene("Game");
        EngineHost.Frame();
        Assert.True(second == null);
        Assert.True(first != null);
        Assert.Same(first, AudioManager.instance);
    }
}
