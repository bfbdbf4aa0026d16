using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BannerTests
{
    /// <summary>
    /// The Image of the single ObdaVioAd, whose sprite changes at each refresh.
    /// </summary>
    static Image Banner() { return Game.All<ObdaVioAd>().Single()._img; }

    [Fact]
    public void TheBannerShowsAnotherGamesPictureByWeightAtItsSizeAndRefreshesEvery10s()
    {
        using (var game = new Game(promo: Game.PromoFiles))
        {
            // No frame has run yet, so the download has not been shown.
            Assert.DoesNotContain("banner", game.Look());
            var screen = game.Do("wait 0.1", "look");
            // Either served picture may be picked first; each is named with its pixel size.
            Assert.Matches("banner (tilehop.png 64x32|stackrun.png 48x24)\n", screen);
            var shown = new List<string>();
            for (int i = 0; i < 40; i++)
            {
                var sprite = Banner().sprite;
                int frames = 0;
                // Steps frames until a new sprite object is set, counting the frames in between.
                for (; Banner().sprite == sprite; frames++) Engine.Step();
                // The first count is skipped because it starts partway through an interval; 10 s
                // at 60 frames a second is 600, with two frames of slack.
                if (i > 0) Assert.InRange(frames, 600, 602);
                shown.Add(Banner().sprite.texture.name);
            }
            // Forty draws are enough for both weighted pictures to appear.
            Assert.Equal(new[] { "stackrun.png", "tilehop.png" }, shown.Distinct().OrderBy(n => n));
            Assert.True(File.Exists(Path.Combine(game.Data, "ImageCache", "tilehop.png")));
        }
    }

    [Fact]
    public void ACachedPictureIsTakenFromTheCacheFolder()
    {
        using (var game = new Game(promo: Game.PromoFiles))
        {
            Directory.CreateDirectory(Path.Combine(game.Data, "ImageCache"));
            // A blank 10x10 picture under the served name; the served one is 64x32, so a 10x10
            // banner proves the cache was read.
            File.WriteAllBytes(Path.Combine(game.Data, "ImageCache", "tilehop.png"), new Texture2D(10, 10).EncodeToPNG());
            game.Restart();
            game.Do("wait 0.1");
            // Waits up to 40 refreshes for the weighted draw to pick that picture.
            for (int i = 0; i < 40 && Banner().sprite.texture.name != "tilehop.png"; i++) game.Do("wait 10.1");
            Assert.Contains("banner tilehop.png 10x10\n", game.Look());
        }
    }

    [Fact]
    public void TheMenuShowsTheBannerAndARoundHidesIt()
    {
        using (var game = new Game(promo: Game.PromoFiles))
        {
            Assert.Contains("banner", game.Do("wait 0.1", "look"));
            Assert.DoesNotContain("banner", game.Do("click Play", "look"));
        }
    }

    [Fact]
    public void ClickingTheBannerOpensTheAdsStoreAddress()
    {
        using (var game = new Game(promo: Game.PromoFiles))
        {
            game.Do("wait 0.1");
            var name = Path.GetFileNameWithoutExtension(Banner().sprite.texture.name);
            Assert.Contains("open market://details?id=com.example." + name + "\n", game.Do("click AdButton"));
        }
    }

    [Fact]
    public void AListThatDoesNotParseFallsBackToTheLastGoodOne()
    {
        var bad = Path.Combine(Path.GetTempPath(), "smashfu-bad-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(bad, "Tuijian", "peizhi"));
        // The list is broken JSON, while the pictures are copied unchanged so that only the list
        // fails.
        File.WriteAllText(Path.Combine(bad, "Tuijian", "peizhi", "recommd_Android.json"), "{\"Ads\": [ not json");
        CopyDirectory(Path.Combine(Game.PromoFiles, "Tuijian", "tupian"), Path.Combine(bad, "Tuijian", "tupian"));
        using (var game = new Game(promo: bad))
        {
            // On a first run with no good list kept, no banner shows.
            Assert.DoesNotContain("banner", game.Do("wait 0.1", "look"));
            Game.Serve(Game.PromoFiles);
            game.Restart();
            game.Do("wait 0.1");
            // After one good run has been kept, the broken list is served again and the banner
            // still shows from the kept list.
            Game.Serve(bad);
            game.Restart();
            Assert.Matches("banner (tilehop|stackrun|smashfu).png", game.Do("wait 0.1", "look"));
        }
        Directory.Delete(bad, true);
    }

    static void CopyDirectory(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
    }

    [Fact]
    public void WithNoServerTheGameRunsWithNoBanner()
    {
        // With no promo files, Serve points the proxy at a closed port, so every download fails.
        using (var game = new Game())
        {
            var screen = game.Do("wait 1", "look", "click Play", "wait 3", "look");
            Assert.DoesNotContain("banner", screen);
            Assert.DoesNotContain("panel FreeCoin", screen);
            Assert.Contains("text Round: Round 1\n", screen);
        }
    }

    [Fact]
    public void TheFreeCoinOfferShowsWithTheBannerPays500OnceAndWaitsForTheNextDay()
    {
        using (var game = new Game(promo: Game.PromoFiles))
        {
            Assert.DoesNotContain("panel FreeCoin", game.Look());
            Assert.Contains("panel FreeCoin\n", game.Do("wait 0.1", "look"));
            Assert.DoesNotContain("panel FreeCoin", game.Do("click Play", "look"));
            // Three taps in a corner end the game; Again leads back to the menu, where the offer
            // shows again.
            Assert.Contains("panel FreeCoin\n", game.Do("wait 2", "tap 1 1", "tap 1 1", "tap 1 1", "wait 3.5", "click Again", "look"));

            var screen = game.Do("click AdButton", "look");
            Assert.Contains("text Coins: 500\n", screen);
            Assert.DoesNotContain("panel FreeCoin", screen);
            // A second click pays nothing more.
            Assert.Contains("text Coins: 500\n", game.Do("click AdButton", "look"));
            // Coin sits inside the saved user data string, hence the escaped quote.
            Assert.Contains("Coin\\\":500", game.Saved);
            Assert.Contains("\"_LastFreeCoinDay\": " + DateTime.Now.Day, game.Saved);

            game.Restart();
            // A restart on the same day keeps the offer hidden.
            Assert.DoesNotContain("panel FreeCoin", game.Do("wait 0.1", "look"));
        }
    }
}
