/*
 * Plays the match against the bot through the Play base class and reads back what the scene shows.
 * Most tests call BotMatch for the PlayWithBot script, build the board directly with Edges, Boxes
 * or makeLine, set bot.player to choose whose turn it is, then act through Do steps such as drag,
 * touch, press and wait. Results are read by object name or tag: line, box and explosion counts,
 * score and label texts, image alpha, sprite names and PlayerPrefs. Power-ups are appended
 * straight to PowerUpHandler.powerUps with a null object, and settings.levelCounter is set before
 * a load to choose the level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Jobs 2 to 8: the match against the bot, from `load bot`.</summary>
    public class BotMatchTests : Play
    {
        /// <summary>
        /// GameObject.Find skips inactive objects, so asking for a hidden image throws a
        /// NullReferenceException instead of returning an alpha.
        /// </summary>
        static float Alpha(string image)
        {
            return GameObject.Find(image).GetComponent<Image>().color.a;
        }

        /// <summary>
        /// Sprites carry only a name here, so the name is what tells which picture is shown.
        /// </summary>
        static string Sprite(string image)
        {
            return GameObject.Find(image).GetComponent<Image>().sprite.name;
        }

        static TimerAndUnloading Timer()
        {
            return GameObject.FindGameObjectWithTag("TimerPanel").GetComponent<TimerAndUnloading>();
        }

        /// <summary>Boxes first to first + count - 1, row by row, each closed by side.</summary>
        static void Boxes(PlayWithBot bot, Players side, int first, int count)
        {
            // Box index i maps to column i % 8 and row i / 8, eight boxes to a row: Boxes(bot,
            // Players.Red, 0, 10) closes all of row 0 and then boxes (0, 1) and (1, 1).
            for (int i = first; i < first + count; i++)
            {
                Edges(bot, side, i % 8, i / 8, 4);
            }
        }

        [Fact]
        public void ADragBetweenNeighbourDotsDrawsTheLineAndPassesTheTurn()
        {
            PlayWithBot bot = BotMatch();
            // A drag from a dot to itself, a hover and a diagonal drag to 4-4 each draw nothing
            // and keep Red's turn.
            Do("drag 3-3 3-3", "hover 3-4", "drag 3-3 4-4");
            Assert.Equal(0, Count("red line"));
            Assert.Equal(Players.Red, bot.player);
            Do("drag 3-3 3-4");
            Assert.Equal(1, Count("red line"));
            // MakeLineOrNo finds the line with its dots given in the reverse order of the drag.
            Assert.True(bot.MakeLineOrNo("dot 3-4", "dot 3-3"));
            Assert.Equal(Players.Blue, bot.player);
            // After the bot's answer the turn is Red's again, and dragging along the line already
            // drawn adds nothing and keeps the turn.
            Do("wait 0.6", "drag 3-3 3-4");
            Assert.Equal(1, Count("red line"));
            Assert.Equal(Players.Red, bot.player);
            // A touch on two neighbouring dots draws a line just as a drag does.
            Do("touch 5-5 6-5");
            Assert.Equal(2, Count("red line"));
            Assert.True(bot.MakeLineOrNo("dot 5-5", "dot 6-5"));
            Assert.Equal(Players.Blue, bot.player);
        }

        [Fact]
        public void ClosingABoxScoresFiveAndKeepsTheTurn()
        {
            PlayWithBot bot = BotMatch();
            // Box (0, 0) has dots 0-0, 1-0, 0-1 and 1-1 at its corners; the drag from 0-1 to 1-1
            // below gives it the fourth edge.
            Edges(bot, Players.Red, 0, 0, 3);
            bot.player = Players.Red;
            Do("drag 0-1 1-1", "wait 1");
            Assert.Equal("5", Text("red score"));
            Assert.Equal(1, Count("red box"));
            Assert.Equal(Players.Red, bot.player);
        }

        [Fact]
        public void LinesAreKeptByTheirDotsAndOneLineCanCloseTwoBoxes()
        {
            PlayWithBot bot = BotMatch();
            // A dot paired with itself already counts as a line, so a zero-length line can never
            // be drawn.
            Assert.True(bot.IsAlreadyHaveLine(2, 3, 2, 3));
            // The dots are given top first here, yet the lookup below finds the line from the
            // lower dot.
            bot.makeLine(2, 4, 2, 3);
            Assert.True(bot.MakeLineOrNo("dot 2-3", "dot 2-4"));
            Assert.False(bot.MakeLineOrNo("dot 2-3", "dot 3-3"));
            // One vertical line is an edge of the box on each side: 2-3 to 2-4 is the left edge of
            // box (2, 3) and the right edge of box (1, 3).
            Assert.Equal(1, bot.getEdgeCountOfBox(2, 3));
            Assert.Equal(1, bot.getEdgeCountOfBox(1, 3));
            // Left, bottom and top of box (0, 0), then right, bottom and top of box (1, 0), so
            // each box lacks only the shared line from 1-0 to 1-1.
            foreach (int[] line in new[] { new[] { 0, 0, 0, 1 }, new[] { 0, 0, 1, 0 }, new[] { 0, 1, 1, 1 }, new[] { 2, 0, 2, 1 }, new[] { 1, 0, 2, 0 }, new[] { 1, 1, 2, 1 } })
            {
                bot.makeLine(line[0], line[1], line[2], line[3]);
            }
            Assert.False(bot.checkForBox(0, 0));
            bot.player = Players.Red;
            // That one line closes both boxes: two red boxes at five points each make 10.
            Do("drag 1-0 1-1");
            Assert.True(bot.checkForBox(0, 0) && bot.checkForBox(1, 0));
            Assert.Equal("10", Text("red score"));
            Assert.Equal(2, Count("red box"));
        }

        [Fact]
        public void AScoreIsTakenFromOnlyWhenItCoversTheWholeAmount()
        {
            PlayWithBot bot = BotMatch();
            // A deduction larger than the score is refused outright instead of being taken down to
            // zero: 3 less 5 leaves 3.
            bot.AddScore(Players.Blue, 3);
            bot.deceaseScore(Players.Blue, 5);
            Assert.Equal("3", Text("blue score"));
            // Here the default amount is expected to make the score cover the deduction: 3 + 5 =
            // 8, less 5, gives 3 again.
            bot.AddScore(Players.Blue);
            bot.deceaseScore(Players.Blue, 5);
            Assert.Equal("3", Text("blue score"));
        }

        [Fact]
        public void TheBotAnswersAfterHalfASecondClosingAThreeEdgeBoxFirstAndKeepsGoing()
        {
            PlayWithBot bot = BotMatch();
            // Red leaves box (2, 2) one edge short and hands the turn to the bot.
            Edges(bot, Players.Red, 2, 2, 3);
            bot.player = Players.Blue;
            // The bot waits half a second: no line at 0.4 s, the closing line by 0.6 s.
            Do("wait 0.4");
            Assert.Equal(0, Count("blue line"));
            Do("wait 0.2");
            Assert.Equal(1, Count("blue box"));
            Assert.Equal("5", Text("blue score"));
            Assert.Equal(Players.Blue, bot.player);
            // Closing keeps the bot's turn, so half a second later it draws a second line, and
            // that one passes the turn to Red.
            Do("wait 0.5");
            Assert.Equal(2, Count("blue line"));
            Assert.Equal(Players.Red, bot.player);
        }

        [Fact]
        public void TheBotGivesAwayATwoEdgeBoxOnlyWhenNoBoxHasFewerEdges()
        {
            PlayWithBot bot = BotMatch();
            // Every vertical line of the board, dots x 0 to 8 by y 0 to 6, gives each box exactly
            // its two side edges, so any line the bot draws gives some box a third edge.
            for (int x = 0; x < 9; x++)
            {
                for (int y = 0; y < 6; y++)
                {
                    bot.makeLine(x, y, x, y + 1);
                }
            }
            // The bot takes the bottom edge of box (0, 0), leaving box (0, 1) above it at two
            // edges.
            bot.MakeBotMove();
            Assert.True(bot.IsAlreadyHaveLine(0, 0, 1, 0));
            Assert.Equal(3, bot.getEdgeCountOfBox(0, 0));
            Assert.Equal(2, bot.getEdgeCountOfBox(0, 1));
        }

        [Fact]
        public void PowerUpsArePlacedPerLevelOnDistinctSquaresWithoutTheLockedCannon()
        {
            // Pairs of level and power-up count: levels 1 and 4 give 2, 5 and 9 give 4, 10 and 14
            // give 8, and 15 gives 2 again.
            foreach (int[] levelAndCount in new[] { new[] { 1, 2 }, new[] { 4, 2 }, new[] { 5, 4 }, new[] { 9, 4 }, new[] { 10, 8 }, new[] { 14, 8 }, new[] { 15, 2 } })
            {
                settings.levelCounter = levelAndCount[0];
                Do("load bot");
                Assert.Equal(levelAndCount[1], PowerUpHandler.powerUps.Count);
                // x * 10 + y is a distinct key per square while y stays below 10, so the count
                // shows that no two power-ups share a square.
                Assert.Equal(levelAndCount[1], PowerUpHandler.powerUps.Select(p => p.x * 10 + p.y).Distinct().Count());
                PowerUpsType first = PowerUpHandler.powerUps[0];
                // Square (x, y) is drawn at (x - 3.5, y - 2.5), centring the eight-by-six grid on
                // the origin: square (0, 0) sits at (-3.5, -2.5).
                Assert.Equal(first.x - 3.5f, first.powerUpObject.transform.position.x);
                Assert.Equal(first.y - 2.5f, first.powerUpObject.transform.position.y);
            }
            // Without the cannon preference, none of 100 random loads may place the dizzy
            // power-up.
            for (int i = 0; i < 100; i++)
            {
                Do("load bot");
                Assert.DoesNotContain(PowerUpHandler.powerUps, p => p.powerUpName == "dizzy");
            }
        }

        [Fact]
        public void AnUnlockedCannonCanDrawTheDizzyPowerUp()
        {
            PlayerPrefs.SetString("cannon", "unlocked");
            bool drawn = false;
            // Once the cannon is unlocked, dizzy has to turn up within 100 loads; the loop stops
            // at the first load that has it.
            for (int i = 0; i < 100 && !drawn; i++)
            {
                Do("load bot");
                drawn = PowerUpHandler.powerUps.Any(p => p.powerUpName == "dizzy");
            }
            Assert.True(drawn);
        }

        [Fact]
        public void ThreeAddsThreeAndDynamiteBlowsUpEveryOpponentBox()
        {
            PlayWithBot bot = BotMatch();
            // Blue owns boxes (0, 0) and (2, 0) before Red closes the two power-up squares.
            Edges(bot, Players.Blue, 0, 0, 4);
            Edges(bot, Players.Blue, 2, 0, 4);
            PowerUpHandler.powerUps.Add(new PowerUpsType(4, 0, "three", null));
            PowerUpHandler.powerUps.Add(new PowerUpsType(6, 0, "dynamite", null));
            // Three adds its 3 to the 5 for the box: 8.
            Edges(bot, Players.Red, 4, 0, 4);
            Assert.Equal("8", Text("red score"));
            // Dynamite adds the next box's 5 (13) and removes both blue boxes with their points,
            // leaving two red explosions.
            Edges(bot, Players.Red, 6, 0, 4);
            Assert.Equal("13", Text("red score"));
            Assert.Equal("0", Text("blue score"));
            Assert.Equal(0, Count("blue box"));
            Assert.Equal(2, Count("red explosion"));
        }

        [Fact]
        public void DugoutTakesAnOpponentBoxOrIsOwedOneUntilTheOpponentCloses()
        {
            PlayWithBot bot = BotMatch();
            PowerUpHandler.powerUps.Add(new PowerUpsType(0, 0, "dugout", null));
            PowerUpHandler.powerUps.Add(new PowerUpsType(4, 0, "dugout", null));
            // No blue box exists yet, so Red's dugout at (0, 0) is owed and only Red's own box is
            // counted.
            Edges(bot, Players.Red, 0, 0, 4);
            Assert.Equal(1, Count("red box"));
            // The owed dugout takes Blue's next box at once: it turns red, giving Red 2 boxes and
            // 10 points and Blue none.
            Edges(bot, Players.Blue, 2, 0, 4);
            Assert.Equal(2, Count("red box"));
            Assert.Equal(0, Count("blue box"));
            Assert.Equal("10", Text("red score"));
            // Red's second dugout, at (4, 0), takes the blue box (6, 0) already on the board: four
            // red boxes and 20 points.
            Edges(bot, Players.Blue, 6, 0, 4);
            Edges(bot, Players.Red, 4, 0, 4);
            Assert.Equal(4, Count("red box"));
            Assert.Equal(0, Count("blue box"));
            Assert.Equal("20", Text("red score"));
        }

        [Fact]
        public void TheClockFreezesTheTimerTenSecondsForRedAndGivesTheBotFive()
        {
            PlayWithBot bot = BotMatch();
            PowerUpHandler.powerUps.Add(new PowerUpsType(0, 0, "clock", null));
            PowerUpHandler.powerUps.Add(new PowerUpsType(2, 0, "clock", null));
            Edges(bot, Players.Red, 0, 0, 4);
            float left = Timer().timeLeft;
            // Red's clock holds the timer: after 9.9 s it reads the same with the danger bar
            // shown, and 0.2 s later it runs again under the timer bar.
            Do("wait 9.9");
            Assert.Equal(left, Timer().timeLeft);
            Assert.True(Shown("danger bar"));
            Do("wait 0.2");
            Assert.True(Timer().timeLeft < left);
            Assert.True(Shown("timer bar"));
            // The bot's clock adds 5 points on top of the 5 for the box: 10.
            Edges(bot, Players.Blue, 2, 0, 4);
            Assert.Equal("10", Text("blue score"));
        }

        [Fact]
        public void TheDizzyBallFliesToTheBotWhichLosesAMoveToARandomLine()
        {
            PlayWithBot bot = BotMatch();
            PowerUpHandler.powerUps.Add(new PowerUpsType(0, 0, "dizzy", null));
            Edges(bot, Players.Red, 0, 0, 3);
            bot.player = Players.Red;
            Do("drag 0-1 1-1");
            // The bot's lost move is drawn at once as one random blue line, while Red keeps the
            // turn earned by closing the box.
            Assert.Equal(1, Count("dizzy ball"));
            Assert.Equal(1, Count("blue line"));
            Assert.Equal(Players.Red, bot.player);
            // While the effect lasts the bot's picture and Red's name sprite change; a second
            // later both return, the ball is gone and the bot has drawn no further line.
            Do("wait 0.8");
            Assert.Equal("dizzy bot", Sprite("blue image"));
            Assert.Equal("Red: hehe", Sprite("red name"));
            Do("wait 1");
            Assert.Equal("bot", Sprite("blue image"));
            Assert.Equal("Red", Sprite("red name"));
            Assert.Equal(0, Count("dizzy ball"));
            Assert.Equal(1, Count("blue line"));
        }

        [Fact]
        public void DuoSkipKeepsTheTurnForOneMoreLine()
        {
            PlayWithBot bot = BotMatch();
            PowerUpHandler.powerUps.Add(new PowerUpsType(0, 0, "duo-skip", null));
            Edges(bot, Players.Red, 0, 0, 3);
            bot.player = Players.Red;
            // Closing the box keeps the turn as any box does, and the skip keeps it once more
            // after 5-5 to 5-6, a line that closes nothing.
            Do("drag 0-1 1-1", "drag 5-5 5-6");
            Assert.Equal(Players.Red, bot.player);
            // The next line passes the turn as usual.
            Do("drag 6-5 6-6");
            Assert.Equal(Players.Blue, bot.player);
        }

        [Fact]
        public void WhenTimeRunsOutRedsBoxesWinTheLevelOnce()
        {
            PlayWithBot bot = BotMatch();
            // Five red boxes on level 1, then 61 s to run out the timer, which is half spent after
            // 30 s in the last test.
            Boxes(bot, Players.Red, 0, 5);
            bot.player = Players.Red;
            Do("wait 61");
            Assert.True(Shown("win panel") && Shown("badges panel"));
            Assert.Equal("Level 1 Cleared", Text("win level"));
            Assert.Equal(1f, Alpha("badge 4"));
            Assert.True(Alpha("badge 5") < 1);
            Assert.Equal(" New High Score : 5", Text("high score"));
            // After five more seconds the stored score and high score are 5, not 10: the win was
            // counted once.
            Do("wait 5");
            Assert.Equal(5, PlayerPrefs.GetInt("score"));
            Assert.Equal(5, PlayerPrefs.GetInt("highscoreSecuriy"));
        }

        [Fact]
        public void FourBadgesWinOnlyAtTheLevelTargetAndWhileTheBotHasNotPassedIt()
        {
            // Level 1: four boxes are one short of the five that win it in the timeout test, so
            // drawGame shows a draw.
            Boxes(BotMatch(), Players.Red, 0, 4);
            Camera.main.SendMessage("drawGame");
            Assert.True(Shown("draw panel"));
            Assert.Equal(1f, Alpha("badge 3"));
            Assert.True(Alpha("badge 4") < 1);

            // Level 5: ten boxes, all of row 0 and two of row 1, are enough to win.
            settings.levelCounter = 5;
            Boxes(BotMatch(), Players.Red, 0, 10);
            Camera.main.SendMessage("drawGame");
            Assert.True(Shown("win panel"));

            // Level 10: nineteen boxes, two full rows and three more, still end in a draw.
            settings.levelCounter = 10;
            Boxes(BotMatch(), Players.Red, 0, 19);
            Camera.main.SendMessage("drawGame");
            Assert.True(Shown("draw panel"));
            Assert.Equal(1f, Alpha("badge 3"));

            // Level 1 again: Red's six boxes pass the target, but Blue's six, closed first, make
            // it a draw.
            settings.levelCounter = 1;
            PlayWithBot bot = BotMatch();
            Boxes(bot, Players.Blue, 0, 6);
            Boxes(bot, Players.Red, 6, 6);
            Camera.main.SendMessage("drawGame");
            Assert.True(Shown("draw panel"));
            Assert.Equal(1f, Alpha("badge 5"));

            // Level 15: six boxes give a draw, badge 1 stays dim and no high score is kept.
            settings.levelCounter = 15;
            Boxes(BotMatch(), Players.Red, 0, 6);
            Camera.main.SendMessage("drawGame");
            Assert.True(Shown("draw panel"));
            Assert.True(Alpha("badge 1") < 1);
            Assert.Equal(0, settings.highScoreVariable);
        }

        [Fact]
        public void TheBackgroundTurnsRedAtTheTargetAndABoxOnLevelNineUnlocksMultiplayer()
        {
            PlayWithBot bot = BotMatch();
            // Four red boxes leave the background's green at 1; the fifth, the level-1 target,
            // drops it to 0.
            Boxes(bot, Players.Red, 0, 4);
            Assert.Equal(1f, GameObject.Find("background").GetComponent<SpriteRenderer>().color.g);
            Boxes(bot, Players.Red, 4, 1);
            Assert.Equal(0f, GameObject.Find("background").GetComponent<SpriteRenderer>().color.g);
            Assert.Equal("", PlayerPrefs.GetString("multiplayerMode"));

            // On level 9 even a box closed by Blue unlocks multiplayer.
            settings.levelCounter = 9;
            Boxes(BotMatch(), Players.Blue, 0, 1);
            Assert.Equal("unlocked", PlayerPrefs.GetString("multiplayerMode"));
        }

        [Fact]
        public void RetriesAreFreeOnLevelOneThenThreeThenRefused()
        {
            BotMatch();
            // On level 1 a retry clears the board without spending any of the three retries.
            Do("drag 0-0 0-1", "press retryCruntLevel");
            Assert.Equal(0, Count("red line"));
            Assert.Equal(3, settings.replyCounter);
            Do("press moveToNextLevel");
            Assert.Equal("Level  2", Text("level"));
            // From level 2 each retry spends one; the fourth press shows the refusal panel, and
            // closeNoRetry hides it.
            Do("press retryCruntLevel", "press retryCruntLevel", "press retryCruntLevel");
            Assert.False(Shown("no more retries"));
            Do("press retryCruntLevel");
            Assert.True(Shown("no more retries"));
            Do("press closeNoRetry");
            Assert.False(Shown("no more retries"));
            Do("press moveToNextLevel");
            Assert.Equal("Level  3", Text("level"));
            // Moving to the next level restores the three retries.
            Assert.Equal(3, settings.replyCounter);
            // The clock is stopped first, so the test shows that going to the main menu sets it
            // running again as well as resetting the level to 1.
            Time.timeScale = 0;
            Do("press GotoMainMenu");
            Assert.Equal("ModeSelection", Host.scene);
            Assert.Equal(1, settings.levelCounter);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void PauseHoldsTheBotAndTheTimerUntilPlay()
        {
            BotMatch();
            // Pausing right after Red's line holds the bot's answer and the timer for the whole
            // two seconds.
            Do("drag 0-0 0-1", "press pause");
            float left = Timer().timeLeft;
            Do("wait 2");
            Assert.Equal(0, Count("blue line"));
            Assert.Equal(left, Timer().timeLeft);
            // After play the bot answers within 0.6 s and the timer runs again.
            Do("press play", "wait 0.6");
            Assert.Equal(1, Count("blue line"));
            Assert.True(Timer().timeLeft < left);
        }

        [Fact]
        public void TheTimerCountsDownThenTheGuardWalksInInputStopsAndTheMatchEnds()
        {
            BotMatch();
            // Half the bar is left after 30 s.
            Do("wait 30");
            Assert.InRange(GameObject.Find("timer bar").GetComponent<Image>().fillAmount, 0.49f, 0.51f);
            Assert.False(Shown("guard"));
            // By 52 s the timer bar gives way to the danger bar and the guard, who has come down
            // below y = 8; drags draw nothing from then on.
            Do("wait 22");
            Assert.False(Shown("timer bar"));
            Assert.True(Shown("danger bar") && Shown("guard"));
            Assert.True(GameObject.Find("guard").transform.position.y < 8);
            Do("drag 0-0 0-1");
            Assert.Equal(0, Count("red line"));
            // At 61 s the match ends in a draw with nothing scored, and End Game is logged.
            Do("wait 9");
            Assert.True(Shown("draw panel"));
            Assert.Contains("End Game", logs);
        }
    }
}
