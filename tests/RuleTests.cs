/*
 * Checks the rules under the jobs directly on GameField, Shape, ScoreFile and the input classes,
 * mostly without a running game. Piece places a new shape, Drop enters it into a field and lets it
 * fall until it would collide, and Filled and Cells turn a field or a piece into coordinate lists
 * to compare. The score test works on the static GameTetris.HighScores and the save folder, and
 * the input test sets keyboard states by hand. Only the last test drives a TetrisRun, into which
 * it puts a prepared field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Tetris;
using Xunit;

namespace Tetris.Tests
{
    /// <summary>The rules the jobs rest on: the field, the pieces, the score file and the keys.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Makes a shape and shifts every block by x columns and y rows, but sets the depth to z
        /// outright, so any depth the shape had is replaced.
        /// </summary>
        static Shape Piece(ShapeType type, int x, int y, int z = 0)
        {
            Shape shape = Shape.CreateShape(type);
            foreach (Block block in shape.Blocks)
            {
                block.Position.X += x;
                block.Position.Y += y;
                block.Position.Z = z;
            }
            return shape;
        }

        /// <summary>
        /// AddShape returns false when the piece enters and true when it cannot, as the game-over
        /// test shows. After entering, the piece falls a row at a time until WillCollide reports it
        /// would hit the floor or a landed block.
        /// </summary>
        static Shape Drop(GameField field, Shape shape)
        {
            Assert.False(field.AddShape(shape));
            while (!field.WillCollide(shape))
                field.Fall(shape);
            return shape;
        }

        /// <summary>
        /// Lists every occupied cell, ordered by x, then y, then z, so the result can be compared
        /// with a fixed list.
        /// </summary>
        static List<(int, int, int)> Filled(GameField field)
        {
            var cells = new List<(int, int, int)>();
            for (int x = 0; x < field.X; x++)
                for (int y = 0; y < field.Y; y++)
                    for (int z = 0; z < field.Z; z++)
                        if (field.GetShape(x, y, z) != ShapeType.None)
                            cells.Add((x, y, z));
            return cells;
        }

        /// <summary>
        /// Gives the piece's cells in block order, block 0 first.
        /// </summary>
        static IEnumerable<(int, int, int)> Cells(Shape shape)
        {
            return shape.Blocks.Select(b => (b.Position.X, b.Position.Y, b.Position.Z));
        }

        [Fact]
        public void SidewaysMovesStopAtTheWallsAndAtLandedBlocksAndMoveTheWholePiece()
        {
            GameField field = new GameField(10, 20);
            field.AddShape(Piece(ShapeType.O, 8, 0));
            Shape bar = Piece(ShapeType.I, 4, 0);
            field.AddShape(bar);

            // The first move right gives columns 4 to 7; the second is refused because column 8 is
            // taken.
            field.MoveRight(bar);
            field.MoveRight(bar);
            Assert.Equal(new[] { (5, 0, 0), (4, 0, 0), (6, 0, 0), (7, 0, 0) }, Cells(bar));
            // Four moves left reach columns 0 to 3, and the last two are refused at the wall.
            for (int i = 0; i < 6; i++)
                field.MoveLeft(bar);
            Assert.Equal(new[] { (1, 0, 0), (0, 0, 0), (2, 0, 0), (3, 0, 0) }, Cells(bar));
            // The bar appears in the field only at its new cells, so a move clears the cells it
            // left.
            Assert.Equal(Cells(bar).Concat(new[] { (8, 0, 0), (8, 1, 0), (9, 0, 0), (9, 1, 0) }).OrderBy(c => c), Filled(field).OrderBy(c => c));
        }

        [Fact]
        public void PiecesFallToTheFloorOrOntoLandedBlocksAndThenCollide()
        {
            GameField field = new GameField(10, 20);
            // An O dropped at column 4 lands on the floor in rows 18 and 19 of the 20-row field.
            Shape first = Drop(field, Piece(ShapeType.O, 4, 0));
            Assert.Equal(new[] { (4, 18, 0), (4, 19, 0), (5, 18, 0), (5, 19, 0) }, Cells(first));
            // The T's stem, block 1 just below block 0, lands on the O at (5, 18), which leaves
            // the T's bar in row 16.
            Shape second = Drop(field, Piece(ShapeType.T, 5, 0));
            Assert.Equal(new[] { (5, 16, 0), (5, 17, 0), (4, 16, 0), (6, 16, 0) }, Cells(second));
            // A further Fall after the collision changes nothing: eight cells, two pieces of four,
            // stay filled.
            field.Fall(second);
            Assert.Equal(8, Filled(field).Count);
        }

        [Fact]
        public void ATurnOutOfTheFieldOrIntoABlockIsRefusedAndAnyOtherIsTaken()
        {
            GameField field = new GameField(10, 20);
            Shape bar = Piece(ShapeType.I, 4, 0);
            field.AddShape(bar);
            // In row 0, the turn would send the block left of block 0 to row -1, outside the
            // field, so the same shape comes back unturned.
            Assert.Same(bar, field.RotateRight(bar, ShapeRotation.Z));

            field.Fall(bar);
            field.Fall(bar);
            // After two falls the turn fits: offsets (-1, 0), (1, 0) and (2, 0) from block 0 at
            // (4, 2) become (0, -1), (0, 1) and (0, 2).
            Shape turned = field.RotateRight(bar, ShapeRotation.Z);
            Assert.Equal(new[] { (4, 2, 0), (4, 1, 0), (4, 3, 0), (4, 4, 0) }, Cells(turned));
            // Only the turned cells are filled, so the turn cleared the old ones.
            Assert.Equal(Cells(turned).OrderBy(c => c), Filled(field).OrderBy(c => c));

            // The next turn would move the cell above block 0 to (5, 2), where an O now sits, so
            // the same shape is returned.
            field.AddShape(Piece(ShapeType.O, 5, 2));
            Assert.Same(turned, field.RotateRight(turned, ShapeRotation.Z));
        }

        [Fact]
        public void FullRowsAreRemovedAndTheRowsAboveMoveDown()
        {
            GameField field = new GameField(10, 20);
            // Five O pieces fill all ten columns of rows 18 and 19.
            for (int x = 0; x < 10; x += 2)
                Drop(field, Piece(ShapeType.O, x, 0));
            // The T placed at column 1 rests on them, with its bar in row 16 and its stem in row
            // 17.
            Drop(field, Piece(ShapeType.T, 1, 0));

            // Both full rows are removed and the T moves down two rows; a second call finds
            // nothing to clear.
            Assert.Equal(2, field.RemoveClearedFaces());
            Assert.Equal(new[] { (0, 18, 0), (1, 18, 0), (1, 19, 0), (2, 18, 0) }, Filled(field));
            Assert.Equal(0, field.RemoveClearedFaces());
        }

        [Fact]
        public void AFaceIsClearedOnlyWhenItIsFullAcrossTheDepth()
        {
            // In a field 2 wide, 4 high and 2 deep, one O at depth 0 fills rows 2 and 3 only at
            // that depth, so no face is full.
            GameField field = new GameField(2, 4, 2);
            Drop(field, Piece(ShapeType.O, 0, 0, 0));
            Assert.Equal(0, field.RemoveClearedFaces());
            // A second O at depth 1 completes both faces, and both are removed, which empties the
            // field.
            Drop(field, Piece(ShapeType.O, 0, 0, 1));
            Assert.Equal(2, field.RemoveClearedFaces());
            Assert.Empty(Filled(field));
        }

        [Fact]
        public void ANewPieceThatCannotEnterIsNotAddedAndEndsTheGame()
        {
            // The first O rests in rows 1 and 2 of the 3-row field, so a new O in rows 0 and 1
            // overlaps it.
            GameField field = new GameField(4, 3);
            Drop(field, Piece(ShapeType.O, 0, 0));
            // AddShape returns true and writes nothing, leaving only the first piece in the field.
            Assert.True(field.AddShape(Piece(ShapeType.O, 0, 0)));
            Assert.Equal(new[] { (0, 1, 0), (0, 2, 0), (1, 1, 0), (1, 2, 0) }, Filled(field));
        }

        [Fact]
        public void A3DPieceStopsOnALandedBlockAtAnotherDepthOfItsOwnColumn()
        {
            // The O is added floating at rows 5 and 6 and depth 4, without falling.
            GameField field = new GameField(6, 12, 6);
            field.AddShape(Piece(ShapeType.O, 2, 5, 4));
            // The S is turned about Y and shifted by adding to its depth as well, unlike Piece, so
            // it lies across depths 2 to 4 in column 2.
            Shape s = Shape.CreateShape(ShapeType.S);
            s.RotateY();
            foreach (Block block in s.Blocks)
            {
                block.Position.X += 2;
                block.Position.Y += 3;
                block.Position.Z += 3;
            }
            Assert.False(field.AddShape(s));
            // One fall brings it to rows 4 and 5, where its block at (2, 4, 4) sits right above
            // the O's cell (2, 5, 4).
            field.Fall(s);
            Assert.Equal(new[] { (2, 4, 3), (2, 4, 4), (2, 5, 2), (2, 5, 3) }, Cells(s));

            // WillCollide finds that landed cell at one of the piece's depths, so a further Fall
            // leaves the piece in place.
            Assert.True(field.WillCollide(s));
            field.Fall(s);
            Assert.Equal(new[] { (2, 4, 3), (2, 4, 4), (2, 5, 2), (2, 5, 3) }, Cells(s));
            Assert.Equal(8, Filled(field).Count);
            // Both Contains overloads report (2, 4, 3) as part of the piece.
            Assert.Equal((true, true), (s.Contains(new Point3(2, 4, 3)), s.Contains(new Point3(2, 4, 3), 3)));
        }

        [Fact]
        public void EachTurnIsAQuarterTurnAboutBlockZeroAndFourTurnsRestoreThePiece()
        {
            for (ShapeType type = ShapeType.I; type <= ShapeType.Z; type++)
            {
                Shape shape = Piece(type, 0, 0, 0);
                // Block 1 gets depth 1 so that every axis turn moves something. For an O, that
                // cell (0, 1, 1) goes to (-1, 0, 1) about Z, to (-1, 1, 0) about Y and to (0, -1,
                // 1) about X.
                shape.Blocks[1].Position.Z = 1;
                var start = Cells(shape).ToList();

                shape.RotateZ();
                Assert.Equal(start.Select(c => (-c.Item2, c.Item1, c.Item3)), Cells(shape));
                // Three more turns make four quarter turns, which must bring back the start cells
                // exactly.
                shape.RotateZ(); shape.RotateZ(); shape.RotateZ();
                Assert.Equal(start, Cells(shape));

                shape.RotateY();
                Assert.Equal(start.Select(c => (-c.Item3, c.Item2, c.Item1)), Cells(shape));
                shape.RotateY(); shape.RotateY(); shape.RotateY();
                Assert.Equal(start, Cells(shape));

                shape.RotateX();
                Assert.Equal(start.Select(c => (c.Item1, -c.Item3, c.Item2)), Cells(shape));
                shape.RotateX(); shape.RotateX(); shape.RotateX();
                Assert.Equal(start, Cells(shape));
            }
        }

        [Fact]
        public void SavedBestScoresAreReadBackAndNothingIsReadWithoutADeviceOrAFile()
        {
            // Saves go under SaveRoot, which is cleared first so that no score file exists at the
            // start.
            System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", TetrisRun.SaveRoot);
            if (Directory.Exists(TetrisRun.SaveRoot))
                Directory.Delete(TetrisRun.SaveRoot, true);

            // With a device but no file yet, loading leaves the static list as it was.
            GameTetris.HighScores = new List<int> { 3, 4 };
            new ScoreFile(new StorageDevice()).LoadHighScores();
            Assert.Equal(new[] { 3, 4 }, GameTetris.HighScores);
            new ScoreFile(null).SaveHighScores();

            // With a null device, loading reads nothing and the zeros stay. A later load through a
            // device reads back 3 and 4 from what the earlier calls stored.
            GameTetris.HighScores = new List<int> { 0, 0 };
            new ScoreFile(null).LoadHighScores();
            Assert.Equal(new[] { 0, 0 }, GameTetris.HighScores);
            new ScoreFile(new StorageDevice()).LoadHighScores();
            Assert.Equal(new[] { 3, 4 }, GameTetris.HighScores);
        }

        /// <summary>
        /// Sets the previous and current keyboard states that an input class compares, and returns
        /// the object for the checks.
        /// </summary>
        static T Keyed<T>(T input, Keys[] last, Keys[] now) where T : HandleInput
        {
            input.lastKeyboardState = new KeyboardState(last);
            input.currentKeyboardState = new KeyboardState(now);
            return input;
        }

        [Fact]
        public void TurnsMenuKeysEnterAndEscapeFireOncePerPressWhileMovesAndDropsRepeat()
        {
            Keys[] none = new Keys[0];
            Keys[] all = { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Space, Keys.Enter, Keys.Escape, Keys.NumPad1, Keys.NumPad2, Keys.NumPad3 };
            // All keys are held now. With none held before, every action reads as a fresh press;
            // with all held before, only the repeating actions stay true.
            foreach (Keys[] last in new[] { none, all })
            {
                bool fresh = last == none;
                var in2D = Keyed(new HandleInput2D(), last, all);
                // In 2D only Rotate needs a fresh press, while the moves and Fall repeat.
                Assert.Equal((fresh, true, true, true), (in2D.Rotate, in2D.MoveLeft, in2D.MoveRight, in2D.Fall));
                var in3D = Keyed(new HandleInput3D(), last, all);
                // In 3D the three turns and MoveUp need a fresh press, while MoveDown, the
                // sideways moves and Fall repeat.
                Assert.Equal((fresh, fresh, fresh, fresh), (in3D.RotateZ, in3D.RotateY, in3D.RotateX, in3D.MoveUp));
                Assert.Equal((true, true, true, true), (in3D.MoveDown, in3D.MoveLeft, in3D.MoveRight, in3D.Fall));
                var menu = Keyed(new HandleInputMenu(), last, all);
                // Every menu key needs a fresh press.
                Assert.Equal((fresh, fresh, fresh, fresh), (menu.Up, menu.Down, menu.Enter, menu.MenuBack));
            }
            // In 3D, Down alone does not count as Fall.
            Assert.False(Keyed(new HandleInput3D(), new Keys[0], new[] { Keys.Down }).Fall);
            // With no keys held, the left thumbstick pushed fully down, at Y of -1, counts as
            // MoveDown.
            var stick = Keyed(new HandleInput3D(), none, none);
            stick.currentGamePadState = new GamePadState(new GamePadThumbSticks(new Vector2(0, -1), Vector2.Zero), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
            Assert.True(stick.MoveDown);
        }

        [Fact]
        public void ClearedRowsScoreByLevelAndTheLevelRisesOnceTheLinesPassTenALevel()
        {
            // The running game's field is swapped for a prepared one, so the update under test
            // works on known cells.
            var run = new TetrisRun();
            run.Press(Keys.Enter);
            GameField field = new GameField(10, 20);
            Shape last = null;
            // Five O pieces fill rows 18 and 19, and the last one becomes the current shape.
            for (int x = 0; x < 10; x += 2)
                last = Drop(field, Piece(ShapeType.O, x, 0));
            run.Set("gameField", field);
            run.Set("currentShape", last);
            // The current shape is marked as landed and 9 lines count as already cleared, so the
            // next update clears the full rows.
            run.Set("hasShapeCollided", true);
            run.Set("clearedLines", 9);
            run.Step(1);
            // The two rows give 7 points and 11 lines in all, and the level becomes 2 once the
            // count passes ten.
            Assert.Equal((7, 11, 2), (run.Get<int>("score"), run.Get<int>("clearedLines"), run.Get<int>("level")));
            // After the clear, only the new current piece is left in the field.
            Assert.Equal(Cells(run.Get<Shape>("currentShape")).OrderBy(c => c), Filled(field).OrderBy(c => c));
        }
    }
}
