/*
 * Plays rounds through the Game harness: Do runs text commands, Next returns a block of the given
 * type, Tap hits a block, and AutoPlay keeps playing for a time or until a condition holds. Text
 * and Lives read the shown values, and in Lives 1 is a white mark and 0 a black one. Rows start
 * falling about 2 s after Play in four lanes 1.5 units apart. Each miss or fallen skin block costs
 * a life, and the game ends 2 s after the last life.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void PlayShowsRoundOneAndThreeLivesThenRowsFallInFourLanes()
    {
        using (var game = new Game())
        {
            var screen = game.Do("click Play", "wait 1.9", "look");
            Assert.Contains("text Round: Round 1\n", screen);
            Assert.Contains("lives white white white\n", screen);
            // At 1.9 s no block exists yet, but by 2.1 s rows have appeared.
            Assert.Empty(Game.All<Block>());
            game.Do("wait 0.2");
            var blocks = Game.All<Block>();
            Assert.NotEmpty(blocks);
            Assert.All(blocks, b => Assert.Contains(b.transform.position.x, new[] { -2.25f, -0.75f, 0.75f, 2.25f }));
            var y = blocks[0].transform.position.y;
            game.Do("wait 1");
            // One second later the same block is 3.4 units lower, so round 1 falls at 3.4 units
            // per second, checked to two decimals.
            Assert.Equal(y - 3.4f, blocks[0].transform.position.y, 2);
        }
    }

    [Fact]
    public void TapsScoreCollectCoinsAndSavesAndABombEndsTheGame()
    {
        using (var game = new Game("{\"CurrentIndex\":0,\"Coin\":5,\"BestScore\":0,\"cars\":[0]}"))
        {
            game.Do("click Play");
            var normal = game.Next<Normal>();
            var score = int.Parse(Game.Text("Score"));
            game.Tap(normal);
            // Each Normal tap adds 10 to the score and costs no life.
            Assert.Equal(score + 10, int.Parse(Game.Text("Score")));
            Assert.Equal("1 1 1", Game.Lives());

            game.Tap(game.Next<Glod>());
            // A Glod block adds 10 coins, taking 5 to 15, and the new total is saved at once.
            Assert.Equal("15", Game.Text("Coins"));
            Assert.Contains("Coin\\\":15", game.Saved);

            game.Tap(game.Next<Special>());
            Assert.Equal("1", Game.Text("Saves"));

            game.Tap(game.Next<Boom>());
            // A bomb ends play, and within 2 s the Save page is shown.
            Assert.Contains("page Save\n", game.Do("wait 2", "look"));
        }
    }

    [Fact]
    public void AMissOrAFallenSkinBlockCostsALifeAndShowsTheMark()
    {
        using (var game = new Game())
        {
            var screen = game.Do("click Play", "wait 2.1", "tap 360 200", "look");
            Assert.Contains("lives white white black\n", screen);
            // The miss mark is drawn at the tapped screen point.
            Assert.Contains("sprite - error at 360,200\n", screen);

            var lowest = game.Next<Normal>();
            // Tapping every other Normal on the lowest row leaves only one block to fall away, so
            // exactly one life is lost.
            foreach (var n in Game.All<Normal>().Where(n => n != lowest && n.transform.position.y == lowest.transform.position.y)) game.Tap(n);
            // The x is read while the block still exists, and the mark is then expected at that x
            // and at screen y 100.
            var x = Camera.main.WorldToScreenPoint(lowest.transform.position).x;
            while (lowest) Engine.Step();
            screen = game.Look();
            Assert.Contains("lives white black black\n", screen);
            Assert.Contains(string.Format("sprite - error at {0:0},100\n", x), screen);
        }
    }

    [Fact]
    public void WithNoLivesLeftTheBlocksStopTakeNoTapsAndTheGameEnds2sLater()
    {
        using (var game = new Game())
        {
            game.Do("click Play");
            var block = game.Next<Normal>();
            game.Do("tap 360 200", "tap 360 200", "tap 360 200");
            Assert.Equal("0 0 0", Game.Lives());
            var at = block.transform.position;
            game.Tap(block);
            game.Do("wait 1.9");
            Assert.True(block);
            // With no lives left, the block neither moves nor takes the tap, and the score stays
            // 0.
            Assert.Equal(at.y, block.transform.position.y);
            Assert.Equal("0", Game.Text("Score"));
            Assert.DoesNotContain("page Over", game.Look());
            // The Over page appears between 1.9 s and 2.0 s after the last life is lost.
            Assert.Contains("page Over\n", game.Do("wait 0.1", "look"));
        }
    }

    [Fact]
    public void FromRoundThirteenSkinsAndBombsTakeTheWholeDrawSoEveryRowIsFull()
    {
        using (var game = new Game())
        {
            game.Do("click Play");
            var level = Game.All<Level>().Single();
            // Jumps straight to round 13 and restarts the level with the ReStart message.
            level._level = 13;
            level.SendMessage("ReStart");
            game.Do("wait 3");
            var rows = Game.All<Block>().GroupBy(b => b.transform.position.y).ToArray();
            Assert.True(rows.Length > 3);
            Assert.All(rows, row => Assert.Equal(4, row.Count()));
            // Every row has all four lanes filled, and no Special or Glod block appears.
            Assert.Empty(Game.All<Special>().Concat<Block>(Game.All<Glod>()));
        }
    }

    [Fact]
    public void ABlockNeverSeenIsNotMissed()
    {
        using (var game = new Game())
        {
            game.Do("click Play", "wait 2.1");
            var blocks = Game.All<Block>();
            // At 2.1 s no block has been drawn yet, and in the next 0.1 s none is removed or
            // counted as missed.
            Assert.All(blocks, b => Assert.False(b.GetComponent<SpriteRenderer>().isVisible));
            game.Do("wait 0.1");
            Assert.All(blocks, b => Assert.True(b));
            Assert.Equal("1 1 1", Game.Lives());
        }
    }

    [Fact]
    public void WhenTimeIsUpAndEveryBlockIsGoneTheRoundCompletesAndRoundTwoFallsFaster()
    {
        using (var game = new Game())
        {
            game.Do("click Play", "wait 2");
            // 30.6 s of play is not enough to finish round 1: blocks remain and no completion
            // message is shown.
            game.AutoPlay(30.6);
            Assert.NotEmpty(Game.All<Block>());
            Assert.NotEqual("Level Complete", Game.Text("Message"));
            game.AutoPlay(10, () => Game.Text("Message") == "Level Complete");
            Assert.Empty(Game.All<Block>());
            Assert.Equal("Round 1", Game.Text("Round"));
            game.Do("wait 2.1");
            Assert.Equal("Round 2", Game.Text("Round"));
            // Round 2 begins about 2 s after the message, and its blocks fall at 3.8 units per
            // second.
            Assert.Equal(3.8f, game.Next<Normal>().GetComponent<Move>().Speed, 3);
        }
    }
}
