/*
 * Checks each job of the game from end to end. Every test builds a fresh TetrisRun, feeds it key
 * presses with whole frames or timed updates, and then reads the game's fields, UI strings, audio
 * cues or back buffer. Frames runs update and draw, while Step runs only Update with an exact
 * elapsed time, so the timing tests use Step and the screen and menu tests use Press and Frames.
 * GameTetris.titleMenuState and the save folder are shared between runs, which is why TetrisRun
 * resets both when it is built and why the tests run one at a time.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Tetris;
using Xunit;

namespace Tetris.Tests
{
    /// <summary>One test for each job of the game, run through GameTetris.</summary>
    public class JobTests
    {
        /// <summary>
        /// Returns the pixel with the highest red value in a rectangle of the last drawn back
        /// buffer. It starts from black, so an all-black area gives black. The rectangle is cut to
        /// whole pixels and must lie inside the buffer. Only red is compared, which tells white
        /// text (red 255) from gray (red 128). On a tie, the first pixel in row order is kept.
        /// </summary>
        static Color Brightest(TetrisRun run, Vector2 position, Vector2 size)
        {
            GraphicsDevice device = run.Game.GraphicsDevice;
            // The buffer holds one row after another, so pixel (x, y) sits at y * width + x.
            Color[] screen = new Color[device.PresentationParameters.BackBufferWidth * device.PresentationParameters.BackBufferHeight];
            device.GetBackBufferData(screen);
            Color best = Color.Black;
            for (int y = (int)position.Y; y < (int)(position.Y + size.Y); y++)
                for (int x = (int)position.X; x < (int)(position.X + size.X); x++)
                    if (screen[y * device.PresentationParameters.BackBufferWidth + x].R > best.R)
                        best = screen[y * device.PresentationParameters.BackBufferWidth + x];
            return best;
        }

        [Fact]
        public void StartShowsTitleAndSixEntriesWithTheSelectedOneWhite()
        {
            var run = new TetrisRun();
            // One more whole frame draws the title screen into the back buffer that Brightest
            // reads.
            run.Frames(1);
            UIString ui = run.Ui;
            Assert.Equal("Tetris", run.Game.Window.Title);
            Assert.Equal("TITLE", run.State);
            Assert.Equal(new[] { "Play in 2D mode", "Play in 3D mode", "Instructions/High score", "Credit", "Sound Off", "Exit" },
                new[] { ui.menu2DMessage, ui.menu3DMessage, ui.menuHighestMessage, ui.menuCreditMessage, ui.menuSoundOffMessage, ui.menuExitMessage });
            // The selected entry, 2D at the start, is drawn white and the others gray.
            Assert.Equal(Color.White, Brightest(run, ui.menu2DMessagePosition, ui.menu2DMessageSize));
            Assert.Equal(Color.Gray, Brightest(run, ui.menu3DMessagePosition, ui.menu3DMessageSize));
            Assert.Equal(Color.Gray, Brightest(run, ui.menuExitMessagePosition, ui.menuExitMessageSize));
        }

        [Fact]
        public void MenuMovesOneEntryPerPressAndStopsAtTheEnds()
        {
            var run = new TetrisRun();
            // Holding Down across five frames moves the selection only one entry, from 2D to 3D,
            // because menu keys act once per press.
            run.Key(Keys.Down, true);
            run.Frames(5);
            run.Key(Keys.Down, false);
            Assert.Equal(TitleMenu._3D, GameTetris.titleMenuState);
            // From 3D, four presses reach Exit, the last of six entries, and the two extra presses
            // show that the selection stays there.
            run.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down);
            Assert.Equal(TitleMenu.EXIT, GameTetris.titleMenuState);
            // Five presses lead back to 2D, and the sixth is ignored at the top.
            run.Press(Keys.Up, Keys.Up, Keys.Up, Keys.Up, Keys.Up, Keys.Up);
            Assert.Equal(TitleMenu._2D, GameTetris.titleMenuState);
        }

        [Fact]
        public void CreditShowsTheAuthorWhileSelectedAndEnterDoesNothing()
        {
            var run = new TetrisRun();
            // Three presses select the Credit entry, whose label changes to the credit text while
            // it is selected.
            run.Press(Keys.Down, Keys.Down, Keys.Down);
            Assert.Equal("Alex Sample CIS 297 Final Project April 2010", run.Ui.menuCreditMessage);
            // Enter on Credit neither leaves the title nor moves the selection.
            run.Press(Keys.Enter);
            Assert.Equal("TITLE", run.State);
            Assert.Equal(TitleMenu.CREDIT, GameTetris.titleMenuState);
            // Moving off the entry restores its label.
            run.Press(Keys.Up);
            Assert.Equal("Credit", run.Ui.menuCreditMessage);
        }

        [Fact]
        public void SoundOffStopsTheMusicAndTheOtherSoundsAndSoundOnRestartsIt()
        {
            var run = new TetrisRun();
            // A new run has the title music playing as one active cue.
            Assert.Equal(1, run.Cues("TetrisMetalSong").Count(c => c.IsPlaying));
            // Four presses reach Sound Off, and Enter there clears isSoundOn and stops the music.
            run.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
            Assert.False(run.Get<bool>("isSoundOn"));
            Assert.Equal(0, run.Cues("TetrisMetalSong").Count(c => c.IsPlaying));
            // Entering a 2D game and going back with Escape starts neither the advance cue nor the
            // back cue while sound is off.
            run.Press(Keys.Up, Keys.Up, Keys.Up, Keys.Up, Keys.Enter, Keys.Escape);
            Assert.Empty(run.Cues("TetrisMenuAdvance"));
            Assert.Empty(run.Cues("TetrisMenuBack"));
            // Enter on the same entry turns sound on again, and the music plays as exactly one
            // playing cue, not two.
            run.Press(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
            Assert.True(run.Get<bool>("isSoundOn"));
            Assert.Equal(1, run.Cues("TetrisMetalSong").Count(c => c.IsPlaying));
            // With sound on, Enter on 2D starts exactly one advance cue, the counterpart of the
            // empty list above.
            run.Press(Keys.Up, Keys.Up, Keys.Up, Keys.Up, Keys.Enter);
            Assert.Single(run.Cues("TetrisMenuAdvance"));
        }

        [Fact]
        public void InstructionsShowTheControlsAndBestScoresAndEscapeReturns()
        {
            var run = new TetrisRun();
            // Two presses select Instructions/High score, and Enter opens the HIGHEST screen.
            run.Press(Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal("HIGHEST", run.State);
            Assert.StartsWith("2D:  Up arrow to rotate blocks, left/right/down to move.", run.Ui.highScore2DTitleMessage);
            Assert.StartsWith("3D:  Arrow keys for movement, NumerPad 1,2,3 to rotate.", run.Ui.highScore3DTitleMessage);
            // Both best scores show 0 because the constructor removed any saved score file.
            Assert.Equal(("0", "0"), (run.Ui.highScore2DMessage, run.Ui.highScore3DMessage));
            run.Press(Keys.Escape);
            Assert.Equal("TITLE", run.State);
        }

        /// <summary>
        /// Checks a quarter turn block by block. Each block of before goes through turn with block
        /// 0 as the pivot and is compared with the block at the same index in after. Coordinates
        /// are compared as tuples, so only X, Y and Z count. For a turn about Z, a block at offset
        /// (1, 0) from the pivot ends at offset (0, 1).
        /// </summary>
        static void AssertTurned(Point3[] before, Point3[] after, System.Func<Point3, Point3, Point3> turn)
        {
            for (int i = 0; i < before.Length; i++)
            {
                Point3 expected = turn(before[i], before[0]);
                Assert.Equal((expected.X, expected.Y, expected.Z), (after[i].X, after[i].Y, after[i].Z));
            }
        }

        /// <summary>
        /// Checks that the piece moved as one: every block, in order, is its old position plus (x,
        /// y, z).
        /// </summary>
        static void AssertMoved(Point3[] before, Point3[] after, int x, int y, int z)
        {
            Assert.Equal(before.Select(b => (b.X + x, b.Y + y, b.Z + z)), after.Select(b => (b.X, b.Y, b.Z)));
        }

        [Fact]
        public void Play2DMovesTurnsAndDropsThePieceInATenByTwentyField()
        {
            var run = new TetrisRun();
            run.Press(Keys.Enter);
            GameField field = run.Get<GameField>("gameField");
            // Enter on the default 2D entry starts a game in a 10 by 20 field that is one cell
            // deep.
            Assert.Equal(("RUNNING", 10, 20, 1), (run.State, field.X, field.Y, field.Z));

            Point3[] start = run.Blocks;
            // Step's clock starts at zero for each run, so setting lastFallTime to 0 lets the
            // elapsed times below control falling.
            run.Set("lastFallTime", 0.0);
            // At level 1 the piece has not fallen after 899 ms but has fallen one row by 901 ms,
            // so the fall wait lies between the two.
            run.Step(899);
            AssertMoved(start, run.Blocks, 0, 0, 0);
            run.Step(2);
            AssertMoved(start, run.Blocks, 0, 1, 0);
            // At level 5, a further 501 ms brings a second row, a shorter wait than at level 1.
            run.Set("level", 5);
            run.Step(501);
            AssertMoved(start, run.Blocks, 0, 2, 0);

            // Held Left moves one column on the first 50 ms update, not on the second, and again
            // on the third. A held move therefore repeats after more than 50 ms and at most 100
            // ms.
            run.Key(Keys.Left, true);
            run.Step(50);
            AssertMoved(start, run.Blocks, -1, 2, 0);
            run.Step(50);
            AssertMoved(start, run.Blocks, -1, 2, 0);
            run.Step(50);
            AssertMoved(start, run.Blocks, -2, 2, 0);
            run.Key(Keys.Left, false);

            Point3[] before = run.Blocks;
            // Up held for three updates turns the piece only once, since rotation fires once per
            // press.
            run.Key(Keys.Up, true);
            run.Step(1, 3);
            run.Key(Keys.Up, false);
            // Offsets (dx, dy) from block 0 become (-dy, dx).
            AssertTurned(before, run.Blocks, (b, o) => new Point3(o.X - (b.Y - o.Y), o.Y + (b.X - o.X), 0));

            before = run.Blocks;
            // Down held for two 1 ms updates drops two rows, one per update.
            run.Key(Keys.Down, true);
            run.Step(1, 2);
            run.Key(Keys.Down, false);
            AssertMoved(before, run.Blocks, 0, 2, 0);
            // A final whole frame runs the game's drawing with the moved piece in play.
            run.Frames(1);
        }

        [Fact]
        public void Play3DMovesAlongXAndDepthTurnsAboutEachAxisDropsAndSwitchesViews()
        {
            var run = new TetrisRun();
            // One press selects 3D, and Enter starts a game in a 6 by 12 by 6 field.
            run.Press(Keys.Down, Keys.Enter);
            GameField field = run.Get<GameField>("gameField");
            Assert.Equal(("RUNNING", 6, 12, 6), (run.State, field.X, field.Y, field.Z));
            run.Step(901, 2);
            Point3[] start = run.Blocks;

            // Each key is held for one 81 ms update and then released, and each position is
            // checked against start. Right adds one column and Left takes it back. Up moves one
            // step toward lower depth and Down returns it. The piece does not fall in between.
            foreach (var (key, x, z) in new[] { (Keys.Right, 1, 0), (Keys.Left, 0, 0), (Keys.Up, 0, -1), (Keys.Down, 0, 0) })
            {
                run.Key(key, true);
                run.Step(81);
                run.Key(key, false);
                run.Step(1);
                AssertMoved(start, run.Blocks, x, 0, z);
            }

            Point3[] before = run.Blocks;
            run.Press(Keys.NumPad1);
            // NumPad1 turns about the Z axis like the 2D turn and keeps each block's depth.
            AssertTurned(before, run.Blocks, (b, o) => new Point3(o.X - (b.Y - o.Y), o.Y + (b.X - o.X), b.Z));
            before = run.Blocks;
            // NumPad2 turns about the Y axis: (dx, dz) becomes (-dz, dx), and rows are kept.
            run.Press(Keys.NumPad2);
            AssertTurned(before, run.Blocks, (b, o) => new Point3(o.X - (b.Z - o.Z), b.Y, o.Z + (b.X - o.X)));
            before = run.Blocks;
            // NumPad3 turns about the X axis: (dy, dz) becomes (-dz, dy), and columns are kept.
            run.Press(Keys.NumPad3);
            AssertTurned(before, run.Blocks, (b, o) => new Point3(b.X, o.Y - (b.Z - o.Z), o.Z + (b.Y - o.Y)));

            before = run.Blocks;
            // In 3D it is Space, not Down, that drops the piece, one row per update.
            run.Key(Keys.Space, true);
            run.Step(1, 2);
            run.Key(Keys.Space, false);
            AssertMoved(before, run.Blocks, 0, 2, 0);

            Camera camera = run.Get<DrawGraphics>("drawGraphics").camera;
            // The camera starts at (25, 45, 80); NumPad5 moves it to (25, 100, 20), and NumPad4
            // brings it back.
            Assert.Equal(new Vector3(25, 45, 80), camera.position);
            run.Press(Keys.NumPad5);
            Assert.Equal(new Vector3(25, 100, 20), camera.position);
            run.Press(Keys.NumPad4);
            Assert.Equal(new Vector3(25, 45, 80), camera.position);
        }

        [Fact]
        public void EnterPausesTheGameAndEnterResumesIt()
        {
            var run = new TetrisRun();
            // The first Enter starts a 2D game and the second pauses it.
            run.Press(Keys.Enter, Keys.Enter);
            Assert.True(run.Get<bool>("isGamePaused"));
            Assert.Equal("Game paused.", run.Ui.pauseMessage);
            Point3[] start = run.Blocks;
            // 2000 ms of paused updates leave the piece where it was.
            run.Step(2000);
            AssertMoved(start, run.Blocks, 0, 0, 0);
            run.Press(Keys.Enter);
            Assert.False(run.Get<bool>("isGamePaused"));
            // After resuming, one 1000 ms update moves the piece a single row.
            run.Step(1000);
            AssertMoved(start, run.Blocks, 0, 1, 0);
        }

        [Fact]
        public void GameOverWhenANewPieceCannotEnterAndEnterReturnsToTheTitle()
        {
            var run = new TetrisRun();
            run.Press(Keys.Enter);
            // Holding Down drops each piece straight down in 100 ms updates, so the stack grows
            // until a new piece cannot enter. The cap of 2000 updates keeps the loop finite.
            run.Key(Keys.Down, true);
            for (int i = 0; i < 2000 && !run.Get<bool>("isGameOver"); i++)
                run.Step(100);
            run.Key(Keys.Down, false);
            Assert.True(run.Get<bool>("isGameOver"));
            Assert.Equal("Game over !", run.Ui.overMessage);
            // A whole frame draws the game-over screen before Enter returns to the title.
            run.Frames(1);
            run.Press(Keys.Enter);
            Assert.Equal("TITLE", run.State);
        }

        [Fact]
        public void EscapeLeavesAGameForTheTitle()
        {
            var run = new TetrisRun();
            // Escape during a game goes back to the title instead of closing the game, as Escape
            // on the title does.
            run.Press(Keys.Enter, Keys.Escape);
            Assert.Equal("TITLE", run.State);
        }

        [Fact]
        public void ABetterScoreBecomesTheBestAtOnceIsSavedAndIsShownAfterARestart()
        {
            var run = new TetrisRun();
            run.Press(Keys.Enter);
            // One update after the score is raised above the best makes it the 2D best at once and
            // updates the shown text. It also writes highscores.xml in a Tetris3D folder under
            // SaveRoot, because .NET on Linux maps local application data to XDG_DATA_HOME, which
            // TetrisRun points there.
            run.Set("score", 7);
            run.Step(1);
            Assert.Equal(7, run.Get<int>("highScore2D"));
            Assert.Equal("7", run.Ui.highScore2DMessage);
            Assert.True(File.Exists(Path.Combine(TetrisRun.SaveRoot, "Tetris3D", "highscores.xml")));

            // keepSavedScores leaves the file in place, so once a game has started the new run
            // holds 7 as the 2D best and 0 for 3D.
            var restarted = new TetrisRun(keepSavedScores: true);
            restarted.Press(Keys.Enter);
            Assert.Equal((7, 0), (restarted.Get<int>("highScore2D"), restarted.Get<int>("highScore3D")));
            // Escape, two Downs and Enter open the instructions screen, which shows the saved 7.
            restarted.Press(Keys.Escape, Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal("7", restarted.Ui.highScore2DMessage);
        }

        /// <summary>
        /// Reports whether pressing the keys on a fresh run raises the game's Exiting event.
        /// </summary>
        static bool Closes(params Keys[] keys)
        {
            var run = new TetrisRun();
            bool closed = false;
            run.Game.Exiting += (s, e) => closed = true;
            run.Press(keys);
            return closed;
        }

        [Fact]
        public void EnterOnExitOrEscapeOnTheTitleClosesTheGame()
        {
            // Five Downs reach Exit without closing the game; Enter there closes it, and so does
            // Escape on the title.
            Assert.False(Closes(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down));
            Assert.True(Closes(Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Enter));
            Assert.True(Closes(Keys.Escape));
        }
    }
}
