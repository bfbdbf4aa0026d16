/*
 * Checks small menu features through the Game harness: the music toggle and its kept state, the
 * click sound, the back key and quit panel, the store link, the FPS text and the gift's jitter. Do
 * returns the lines its commands produce, such as sound, music, open and quit, and the tests match
 * these lines as text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallJobTests
{
    /// <summary>
    /// Music counts as playing when any looping audio source exists.
    /// </summary>
    static bool MusicPlays() { return Game.All<AudioSource>().Any(s => s.loop); }

    [Fact]
    public void TheMusicButtonSwitchesSoundAndItsSpriteAndKeepsTheStateBetweenStarts()
    {
        using (var game = new Game())
        {
            Assert.True(MusicPlays());
            game.Do("click Music");
            // With sound off, the later click produces no sound line at all.
            var screen = game.Do("click Left", "look");
            Assert.False(MusicPlays());
            Assert.DoesNotContain("sound", screen);
            Assert.Contains("button Music music_off\n", screen);

            game.Restart();
            Assert.False(MusicPlays());
            Assert.Contains("button Music music_off\n", game.Look());
            screen = game.Do("click Music", "look");
            Assert.Contains("music background\n", screen);
            Assert.Contains("button Music music_on\n", screen);

            // The scene loaded again in the same run, sound on: the music starts again with no error.
            Engine.Reset();
            SceneBuilder.Build();
            // The scene is reloaded without Restart, so the on state must be picked up again while
            // building.
            Assert.Equal(0, Engine.Errors);
            Assert.True(MusicPlays());
        }
    }

    [Fact]
    public void EveryButtonPressPlaysTheClickSound()
    {
        using (var game = new Game())
        {
            // Left produces exactly the click sound line and nothing else.
            Assert.Equal("sound btnClickClip\n", game.Do("click Left"));
            Assert.Contains("sound btnClickClip\n", game.Do("click Play"));
        }
    }

    [Fact]
    public void TheBackKeyTogglesTheQuitPanelAndExitQuits()
    {
        using (var game = new Game())
        {
            Assert.Contains("panel Quit\nbutton Exit\n", game.Do("back", "look"));
            Assert.DoesNotContain("panel Quit", game.Do("back", "look"));
            game.Do("back");
            // Exit emits OnQuitApplication before quit, and after that Program.Run returns false
            // for a further command.
            Assert.Contains("OnQuitApplication\nquit\n", game.Do("click Exit"));
            Assert.False(Program.Run("wait 1"));
        }
    }

    [Fact]
    public void RateOpensTheStorePageOfThisGame()
    {
        using (var game = new Game())
        {
            Assert.Contains("open market://details?id=com.example.smashfu\n", game.Do("click Rate"));
        }
    }

    [Fact]
    public void TheFpsTextShowsTheAverageFrameRate()
    {
        using (var game = new Game())
        {
            game.Do("wait 1");
            var shown = Game.Text("FPS");
            Assert.StartsWith("FPS     ", shown);
            // The text is the label padded to 8 characters followed by the average, which reads 60
            // to three decimals.
            Assert.Equal(60f, float.Parse(shown.Substring(8), System.Globalization.CultureInfo.InvariantCulture), 3);
        }
    }

    [Fact]
    public void TheGiftJittersAroundItsPlaceFor2sThenRestsFor2s()
    {
        using (var game = new Game(promo: Game.PromoFiles))
        {
            game.Do("wait 0.1");
            var gift = Game.All<ShankeController>().Single().transform;
            var home = new Vector3(0, 2, 0);
            game.Do("wait 0.1");
            // For 110 steps the gift moves on every step and stays within 0.5 units of its home,
            // because 0.25 is 0.5 squared.
            for (int i = 0; i < 110; i++)
            {
                var at = gift.localPosition;
                Engine.Step();
                Assert.NotEqual(at, gift.localPosition);
                Assert.True((gift.localPosition - home).sqrMagnitude <= 0.25f);
            }
            game.Do("wait 0.1");
            // After about 2 s of jitter, the gift holds still for the next 1.9 s.
            var rest = gift.localPosition;
            game.Do("wait 1.9");
            Assert.Equal(rest, gift.localPosition);
        }
    }
}
