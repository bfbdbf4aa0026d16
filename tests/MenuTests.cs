using System.Linq;
using Xunit;

public class MenuTests
{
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
            Assert.Contains("sprite ViewBlock skin1 rgba(0,0,0,0.5) at 560,540\n", screen);
            Assert.Contains("sprite ViewBlock skin2 rgba(0,0,0,0.5) at 760,540 off screen\n", screen);
            Assert.Equal(3, Game.All<ViewBlock>().Length);
            Assert.Contains("button Play\n", screen);
            Assert.DoesNotContain("button Buy", screen);
        }
    }
}
