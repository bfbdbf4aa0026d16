/*
 * Drives the menu through the Game harness, which starts from a saved data string, runs text
 * commands with Do, draws the scene as text lines with Look and exposes the last saved text as
 * Saved. Each test loads data, clicks Left, Right, Buy or Play, waits for eased motion to settle,
 * and then checks the drawn lines or the saved text. The chosen skin sits at x 360 at full scale.
 * Each step away from it moves a preview 200 along x and halves its scale, and locked skins are
 * tinted half-transparent black.
 */
using System.Linq;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Saved data with 150 coins, skin 0 chosen and only skin 0 unlocked, which is enough for one
    /// 100-coin purchase.
    /// </summary>
    const string Coins150 = "{\"CurrentIndex\":0,\"Coin\":150,\"BestScore\":0,\"cars\":[0]}";

    [Fact]
    public void StartsOnTheMenuWithSavedCoinsPreviewsAndPlay()
    {
        using (var game = new Game(Coins150))
        {
            var screen = game.Look();
            Assert.Contains("page Menu\n", screen);
            Assert.Contains("text Coins: 150\n", screen);
            Assert.Contains("sprite ViewBlock skin0 at 360,540\n", screen);
            Assert.Contains("sprite ViewBlock skin1 rgba(0,0,0,0.5) at 560,540 scale 0.5\n", screen);
            Assert.Contains("sprite ViewBlock skin2 rgba(0,0,0,0.5) at 760,540 scale 0.25 off screen\n", screen);
            // There are exactly three preview objects, one per skin, and the one marked off screen
            // is among them.
            Assert.Equal(3, Game.All<ViewBlock>().Length);
            Assert.Contains("button Play\n", screen);
            Assert.DoesNotContain("button Buy", screen);
        }
    }

    [Fact]
    public void LeftAndRightEaseTheChosenSkinToTheCentreAndClampAtBothEnds()
    {
        using (var game = new Game())
        {
            game.Do("click Right", "wait 0.1");
            // After 0.1 s the new centre skin is partway through its ease: x has gone from 560 to
            // 469 and scale from 0.5 to 0.73, not yet 360 and 1.
            Assert.Contains("skin1 rgba(0,0,0,0.5) at 469,540 scale 0.73\n", game.Look());
            var screen = game.Do("wait 2", "look");
            Assert.Contains("skin0 at 160,540 scale 0.5\n", screen);
            Assert.Contains("skin1 rgba(0,0,0,0.5) at 360,540\n", screen);
            Assert.Contains("skin2 rgba(0,0,0,0.5) at 560,540 scale 0.5\n", screen);
            // From index 1 the first Right reaches skin 2, the last one, and the second Right
            // clamps there, so skin0 ends two steps left at -40.
            screen = game.Do("click Right", "click Right", "wait 2", "look");
            Assert.Contains("skin0 at -40,540 scale 0.25 off screen\n", screen);
            Assert.Contains("skin2 rgba(0,0,0,0.5) at 360,540\n", screen);
            // Three Left clicks from index 2 reach index 0, and the third click clamps there.
            screen = game.Do("click Left", "click Left", "click Left", "wait 2", "look");
            Assert.Contains("skin0 at 360,540\n", screen);
        }
    }

    [Fact]
    public void ALockedSkinShowsBuyAndAnUnlockedOnePlay()
    {
        using (var game = new Game())
        {
            var screen = game.Do("click Right", "look");
            Assert.Contains("button Buy\n", screen);
            Assert.DoesNotContain("button Play", screen);
            screen = game.Do("click Left", "look");
            Assert.Contains("button Play\n", screen);
            Assert.DoesNotContain("button Buy", screen);
        }
    }

    [Fact]
    public void BuyTakes100CoinsUnlocksTheSkinAndSaves()
    {
        using (var game = new Game(Coins150))
        {
            var screen = game.Do("click Right", "click Buy", "wait 2", "look");
            Assert.Contains("text Coins: 50\n", screen);
            Assert.Contains("sprite ViewBlock skin1 at 360,540\n", screen);
            Assert.Contains("button Play\n", screen);
            // The search strings contain backslash-escaped quotes, so the data JSON is expected
            // inside the saved text as an escaped string.
            Assert.Contains("Coin\\\":50", game.Saved);
            Assert.Contains("cars\\\":[0,1]", game.Saved);
        }
    }

    [Fact]
    public void BuyWithFewerThan100CoinsChangesNothing()
    {
        // 99 coins is one short of the price, so the purchase is refused and the skin stays locked
        // and tinted.
        using (var game = new Game("{\"CurrentIndex\":0,\"Coin\":99,\"BestScore\":0,\"cars\":[0]}"))
        {
            var screen = game.Do("click Right", "click Buy", "wait 2", "look");
            Assert.Contains("text Coins: 99\n", screen);
            Assert.Contains("sprite ViewBlock skin1 rgba(0,0,0,0.5) at 360,540\n", screen);
            Assert.Contains("button Buy\n", screen);
            Assert.Contains("Coin\\\":99", game.Saved);
        }
    }

    [Fact]
    public void PlaySavesTheChosenSkinAndStartsRoundOneWithItsBlocks()
    {
        using (var game = new Game("{\"CurrentIndex\":0,\"Coin\":0,\"BestScore\":0,\"cars\":[0,2]}"))
        {
            // Skin 2 is already unlocked in this data, so after two Right clicks Play is offered
            // instead of Buy.
            var screen = game.Do("click Right", "click Right", "click Play", "wait 3", "look");
            Assert.Contains("text Round: Round 1\n", screen);
            Assert.Contains("CurrentIndex\\\":2", game.Saved);
            // Every falling Normal block uses the sprite of the skin chosen in the menu.
            Assert.All(Game.All<Normal>(), n => Assert.Equal("skin2", n.GetComponent<UnityEngine.SpriteRenderer>().sprite.name));
            Assert.NotEmpty(Game.All<Normal>());
        }
    }

    [Fact]
    public void CoinsBestScoreUnlockedSkinsAndCurrentSkinComeBackAtTheNextStart()
    {
        using (var game = new Game("{\"CurrentIndex\":1,\"Coin\":70,\"BestScore\":30,\"cars\":[0,1]}"))
        {
            game.Do("click Play", "quit");
            // After Restart the menu must show the coins, chosen skin and best score that were
            // loaded before Play and quit.
            game.Restart();
            var screen = game.Look();
            Assert.Contains("text Coins: 70\n", screen);
            Assert.Contains("sprite ViewBlock skin1 at 360,540\n", screen);
            Assert.Contains("button Play\n", screen);
            Assert.Equal(30, UserGameData._UserGameData.BestScore);
        }
    }
}
