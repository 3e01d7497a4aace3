/*
 * The title's loading object stays hidden until the first tap, which switches to LevelSelect and
 * logs authentication; escape on a fresh start requests quit and stays on Title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests
{
    [Fact]
    public void TapOpensTheLevelSelectOnceAndEscapeQuits()
    {
        Play.Start();
        GameObject loading = Play.Find<TitleScreen>("TitleScreen").objLoading;
        Assert.False(loading.activeSelf);
        Play.Do("tap 0 0");
        Assert.True(loading.activeSelf);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
        Assert.Contains("Authentication succesful", Play.Log());
        Play.Start("key escape");
        Assert.True(Application.quitRequested);
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }
}
