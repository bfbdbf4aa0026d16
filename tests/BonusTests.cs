/*
 * Tests the bonus round that follows round 3. A helper plays rounds 1 to 3 automatically, noting
 * the score each frame until the Round text names the bonus. The checks then cover three things:
 * the blocks fly in from below, a bomb tap or a fallen skin block ends the bonus with no change,
 * and clearing every block adds 400. Round 4 follows with the next background.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests
{
    /// <summary>Plays rounds 1 to 3, tapping every skin block, up to the bonus round's banner; the score is round 3's.</summary>
    static Game AtBonus(out string score)
    {
        var game = new Game();
        game.Do("click Play");
        string last = null;
        // The score is read in each frame before the stop test, so the last value is the one shown
        // just before the bonus banner.
        game.AutoPlay(300, () =>
        {
            var shown = Game.All<UnityEngine.UI.Text>().FirstOrDefault(t => t.name == "Score");
            if (shown) last = shown.text;
            return Game.Text("Round") == "Bouns Time";
        });
        score = last;
        return game;
    }

    /// <summary>2 s after the bonus ends, round 4 starts with three lives and the score of round 3.</summary>
    static void EndsWithNoLifeLostAndNoPoints(Game game, string score)
    {
        // Waits 0.1 s past the 2 s pause.
        game.Do("wait 2.1");
        Assert.Equal("Round 4", Game.Text("Round"));
        // Each life image's red channel; 1 means white, a full life.
        Assert.Equal("1 1 1", Game.Lives());
        Assert.Equal(score, Game.Text("Score"));
    }

    static string Background() { return Game.All<Play>().Single().GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void AfterRoundThreeTwoSkinBlocksAndFiveBombsFlyUpFromBelow()
    {
        string score;
        using (var game = AtBonus(out score))
        {
            var screen = game.Look();
            Assert.Equal("bonusbackground", Background());
            Assert.DoesNotContain("lives", screen);
            // No block exists while the bonus banner is shown.
            Assert.Empty(Game.All<Block>());
            game.Do("wait 2");
            Assert.Equal(2, Game.All<Normal>().Count(b => b.GetComponent<Bezier>()));
            Assert.Equal(5, Game.All<Boom>().Count(b => b.GetComponent<Bezier>()));
            // Two seconds in, all seven blocks start below y = -6.4; a second later every one has
            // risen above it.
            Assert.All(Game.All<Block>(), b => Assert.True(b.transform.position.y < -6.4f));
            game.Do("wait 1");
            Assert.All(Game.All<Block>(), b => Assert.True(b.transform.position.y > -6.4f));
        }
    }

    [Fact]
    public void ABombTapEndsTheBonusWithNoLifeLostAndNoPoints()
    {
        string score;
        using (var game = AtBonus(out score))
        {
            game.Do("wait 2.1");
            Boom boom;
            // Waits for a bomb on screen whose own centre hits it first, so the tap cannot land on
            // another block in front.
            while (!(boom = Game.All<Boom>().FirstOrDefault(b => Game.OnScreen(b) && Physics2D.Raycast(b.transform.position, Vector2.zero).collider.gameObject == b.gameObject)))
                Engine.Step();
            game.Tap(boom);
            EndsWithNoLifeLostAndNoPoints(game, score);
        }
    }

    [Fact]
    public void ASkinBlockFallingAwayEndsTheBonusWithNoLifeLostAndNoPoints()
    {
        string score;
        using (var game = AtBonus(out score))
        {
            game.Do("wait 2.1");
            // A destroyed object counts as false, so the loop steps until this block has fallen
            // away and is gone.
            var normal = Game.All<Normal>().First();
            while (normal) Engine.Step();
            EndsWithNoLifeLostAndNoPoints(game, score);
        }
    }

    [Fact]
    public void EveryBlockGoneAdds400ShownAsTheTotalAndTheNextRoundHasTheNextBackground()
    {
        string score;
        using (var game = AtBonus(out score))
        {
            // Taps every skin block until the +400 message shows.
            game.AutoPlay(10, () => Game.Text("Message") == "+400 Score");
            Assert.Empty(Game.All<Block>());
            game.Do("wait 2.1");
            Assert.Equal("Round 4", Game.Text("Round"));
            Assert.Equal("background1", Background());
            game.Do("wait 2");
            // The added 400 shows in the score only 2 s into round 4.
            Assert.Equal((int.Parse(score) + 400).ToString(), Game.Text("Score"));
        }
    }
}
