/*
 * Tests what follows when the last life is lost. With saves held, the Save page lets Yes resume
 * the round at full lives or No end the game; with none, the Over page plays an animation, then
 * shows the score, the best score and an advertisement. Again leads back to the menu, and Play
 * starts a new game from zero.
 */
using System.Linq;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// A tap on a point that holds no block; three of them, then 2 s, lead to the Save or Over
    /// page.
    /// </summary>
    const string Misses = "tap 700 200";

    [Fact]
    public void WithSavesTheSavePageShowsYesResumesTheRoundAndNoEndsTheGame()
    {
        using (var game = new Game())
        {
            game.Do("click Play");
            game.Tap(game.Next<Special>());
            game.Tap(game.Next<Special>());
            // Each special block tapped adds a save.
            Assert.Equal("2", Game.Text("Saves"));
            var screen = game.Do(Misses, Misses, Misses, "wait 2", "look");
            Assert.Contains("page Save\n", screen);
            Assert.DoesNotContain("page Over", screen);

            screen = game.Do("click Yes", "look");
            Assert.Contains("page Play\n", screen);
            Assert.Contains("text Saves: 1\n", screen);
            Assert.Contains("text Round: Round 1\n", screen);
            Assert.Contains("lives white white white\n", screen);
            // Resuming keeps round 1 with three lives, spends one save and clears the old blocks.
            Assert.Empty(Game.All<Block>());
            var normal = game.Next<Normal>();
            var score = int.Parse(Game.Text("Score"));
            game.Tap(normal);
            // A skin block is worth 10 points.
            Assert.Equal(score + 10, int.Parse(Game.Text("Score")));

            game.Do(Misses, Misses, Misses, "wait 2", "click No");
            screen = game.Look();
            Assert.Contains("page Over\n", screen);
            // Saves are not carried into the next game.
            Assert.Contains("text Saves: 0", game.Do("wait 1", "click Again", "click Play", "wait 2", "look"));
        }
    }

    [Fact]
    public void WithNoSavesTheGameOverPageShowsTheAnimationThenScoresAndAnAdvertisement()
    {
        // Saved data with a best score of 30, which four 10-point blocks beat.
        using (var game = new Game("{\"CurrentIndex\":0,\"Coin\":0,\"BestScore\":30,\"cars\":[0]}"))
        {
            game.Do("click Play");
            for (int i = 0; i < 4; i++) game.Tap(game.Next<Normal>());
            var screen = game.Do(Misses, Misses, Misses, "wait 2", "look");
            Assert.Contains("page Over\nanimation Animation\n", screen);
            Assert.DoesNotContain("panel Over", screen);
            screen = game.Do("wait 1", "look");
            Assert.Contains("advertisement shown\n", screen);
            // The best is raised to 40 and saved inside the user data string.
            Assert.Contains("panel Over\ntext Score: 40\ntext Best: 40\nbutton Again\n", screen);
            Assert.DoesNotContain("animation", screen);
            Assert.Contains("BestScore\\\":40", game.Saved);
        }
    }

    [Fact]
    public void AgainGoesBackToTheMenuAndPlayStartsANewGame()
    {
        using (var game = new Game("{\"CurrentIndex\":0,\"Coin\":0,\"BestScore\":50,\"cars\":[0]}"))
        {
            game.Do("click Play");
            game.Tap(game.Next<Normal>());
            game.Do(Misses, Misses, Misses, "wait 3");
            var screen = game.Do("click Again", "look");
            Assert.Contains("page Menu\n", screen);
            Assert.DoesNotContain("page Over", screen);
            screen = game.Do("click Play", "wait 2.1", "look");
            Assert.Contains("text Round: Round 1\ntext Score: 0\n", screen);
            Assert.Contains("lives white white white\n", screen);
            screen = game.Do(Misses, Misses, Misses, "wait 3", "look");
            // A new game scoring 0 leaves the saved best of 50.
            Assert.Contains("text Score: 0\ntext Best: 50\n", screen);
        }
    }
}
