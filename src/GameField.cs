/*
 * Keeps a grid of cells for a falling-block game, each holding a ShapeType or None, and moves the
 * active shape around inside it. The active shape's blocks are written into the grid while it
 * moves, so every move first checks the target cells, then blanks the shape's old cells, then
 * writes its new ones. When checking a target cell, any cell that belongs to the shape itself is
 * treated as free. Y counts rows downward, so Fall and WillCollide look at Y + 1 and the bottom
 * row is y - 1, while MoveUp and MoveDown shift along Z.
 */
using System;
using System.Linq;

namespace Tetris
{
    public class GameField
    {
        /// <summary>
        /// Indexed as [x, y, z], meaning column, row and depth layer, with sizes x, y and z taken
        /// from the constructor.
        /// </summary>
        private ShapeType[,,] shapes;
        private int x;
        private int y;
        private int z;

        public int X { get { return x; } }
        public int Y { get { return y; } }
        public int Z { get { return z; } }

        /// <summary>
        /// Builds a flat field with a single depth layer (z = 1), so every Z position must be 0.
        /// </summary>
        public GameField(int x, int y)
        {
            this.x = x;
            this.y = y;
            this.z = 1;
            this.shapes = new ShapeType[x,y,z];
            for (int w = 0; w < x; w++)
                for (int h = 0; h < y; h++)
                    for (int d = 0; d < z; d++)
                        shapes[w, h, d] = ShapeType.None;

        }

        public GameField(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.shapes = new ShapeType[x, y, z];
            for (int w = 0; w < x; w++)
                for (int h = 0; h < y; h++)
                    for (int d = 0; d < z; d++)
                        shapes[w, h, d] = ShapeType.None;
        }

        /// <summary>
        /// Scans rows from 0 downward; a row counts as cleared only when no cell in any column or
        /// depth layer is None. Returns the number of rows it cleared.
        /// </summary>
        public int RemoveClearedFaces()
        {
            int cleared = 0;
            bool clear = true;
            for (int h = 0; h < y; h++)
            {
                clear = true;
                for (int w = 0; w < x; w++)
                    for (int d = 0; d < z; d++)
                        if (shapes[w,h,d] == ShapeType.None)
                            clear = false;
                // Each full row is removed by shifting everything above it down one row, so the
                // row count and the array size stay the same.
                if (clear)
                {
                    cleared++;
                    // Copies each row into the one below it, from h up to row 1. For example, with
                    // y = 20, clearing row 19 moves rows 0 to 18 into rows 1 to 19. Row 0 is then
                    // emptied.
                    for (int k = h; k > 0; k--)
                        for (int w = 0; w < x; w++)
                            for (int d = 0; d < z; d++)
                                shapes[w, k, d] = shapes[w, k - 1, d];
                    // Row 0 has nothing above it to copy from, so it is left empty after a shift.
                    for (int w = 0; w < x; w++)
                        for (int d = 0; d < z; d++)
                            shapes[w, 0, d] = ShapeType.None;
                }
            }
            return cleared;
        }

        /// <summary>
        /// Returns true if any block of shape is outside the grid or lands on a filled cell. Cells
        /// that oldShape still occupies are not counted, because those cells are freed when
        /// oldShape is replaced.
        /// </summary>
        public bool Collide(Shape shape, Shape oldShape)
        {
            Block[] blocks = shape.Blocks;
            for (int i = 0; i < blocks.Length; i++)
            {
                Block block = blocks[i];
                if (block.Position.X < 0 || block.Position.X > x - 1 || block.Position.Y < 0 || block.Position.Y > y - 1 || block.Position.Z < 0 || block.Position.Z > z - 1)
                {
                    return true;
                }
                // The bounds check above must come first, or this array read would throw for an
                // out-of-range block.
                if (shapes[block.Position.X, block.Position.Y, block.Position.Z] != ShapeType.None && !oldShape.Contains(block.Position.X, block.Position.Y, block.Position.Z))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports whether shape can no longer fall: some block is already on the bottom row, or
        /// the cell under it is filled by something other than the shape.
        /// </summary>
        public bool WillCollide(Shape shape)
        {
            for (int i = 0; i < shape.Blocks.Length; i++)
            {
                Block block = shape.Blocks[i];
                // Returning here also keeps the Y + 1 read on the next line inside the array.
                if (block.Position.Y == y-1)
                    return true;
                if (shapes[block.Position.X, block.Position.Y + 1, block.Position.Z] != ShapeType.None && !shape.Contains(block.Position.X, block.Position.Y + 1, block.Position.Z))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the shape one column left only if every block can move; otherwise nothing changes.
        /// </summary>
        public void MoveLeft(Shape shape)
        {
            foreach (Block block in shape.Blocks)
            {
                if (block.Position.X <= 0)
                    return;
                if (shapes[block.Position.X - 1, block.Position.Y, block.Position.Z] != ShapeType.None && !shape.Contains(block.Position.X - 1, block.Position.Y, block.Position.Z))
                    return;
            }
            // All old cells are blanked before any new cell is written. If this were done one
            // block at a time, a block moving into a cell its neighbour has just left could be
            // blanked when that neighbour's old cell is cleared.
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = ShapeType.None;
                block.Position.X--;
            }

            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = block.Type;
            }
        }

        public void MoveRight(Shape shape)
        {
            foreach (Block block in shape.Blocks)
            {
                if (block.Position.X >= x - 1)
                    return;
                if (shapes[block.Position.X + 1, block.Position.Y, block.Position.Z] != ShapeType.None && !shape.Contains(block.Position.X + 1, block.Position.Y, block.Position.Z))
                    return;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = ShapeType.None;
                block.Position.X++;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = block.Type;
            }
        }

        /// <summary>
        /// Moves along Z toward layer 0, using the same check, clear, then write steps as MoveLeft.
        /// </summary>
        public void MoveUp(Shape shape)
        {
            foreach (Block block in shape.Blocks)
            {
                if (block.Position.Z <= 0)
                    return;
                if (shapes[block.Position.X, block.Position.Y, block.Position.Z - 1] != ShapeType.None && !shape.Contains(block.Position.X, block.Position.Y, block.Position.Z - 1))
                    return;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = ShapeType.None;
                block.Position.Z--;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = block.Type;
            }
        }

        /// <summary>
        /// Moves along Z toward layer Z - 1. With the two-argument constructor, Z is 1, so this
        /// always returns at once.
        /// </summary>
        public void MoveDown(Shape shape)
        {
            foreach (Block block in shape.Blocks)
            {
                if (block.Position.Z >= Z - 1)
                    return;
                if (shapes[block.Position.X, block.Position.Y, block.Position.Z + 1] != ShapeType.None && !shape.Contains(block.Position.X, block.Position.Y, block.Position.Z + 1))
                    return;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = ShapeType.None;
                block.Position.Z++;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = block.Type;
            }
        }

        /// <summary>
        /// Builds a rotated copy and returns it if it fits; otherwise returns the same shape
        /// unchanged. Callers must keep the returned Shape, because on success the grid holds the
        /// copy's blocks.
        /// </summary>
        public Shape RotateRight(Shape shape, ShapeRotation shapeRotation)
        {
            Shape c = Shape.CreateShape(shape);

            // Block 0 of the original is the pivot. For example, with block 0 at (4,2,0) and
            // another block at (5,2,0), the copy's offsets become (0,0,0) and (1,0,0) before
            // rotation.
            Point3 origo = new Point3(shape.Blocks[0].Position.X, shape.Blocks[0].Position.Y, shape.Blocks[0].Position.Z);

            foreach (Block block in c.Blocks)
            {
                block.Position.X -= origo.X;
                block.Position.Y -= origo.Y;
                block.Position.Z -= origo.Z;
            }
            switch (shapeRotation)
            {
                case ShapeRotation.Z:
                    c.RotateZ();
                    break;
                case ShapeRotation.Y:
                    c.RotateY();
                    break;
                case ShapeRotation.X:
                    c.RotateX();
                    break;
                    
            }

            // Moves the rotated offsets back so that block 0's offset is measured from the pivot
            // again.
            foreach (Block block in c.Blocks)
            {
                block.Position.X += origo.X;
                block.Position.Y += origo.Y;
                block.Position.Z += origo.Z;
            }
            // The original shape is passed as oldShape, so cells the copy shares with the original
            // do not count as a collision.
            if (!Collide(c, shape))
            {
                foreach (Block block in shape.Blocks)
                {
                    shapes[block.Position.X, block.Position.Y, block.Position.Z] = ShapeType.None;
                }
                foreach (Block block in c.Blocks)
                {
                    shapes[block.Position.X, block.Position.Y, block.Position.Z] = block.Type;
                }
                return c;
            }
            return shape;
        }

        /// <summary>
        /// Drops the shape one row if every block has an empty cell below it, or a cell taken by
        /// the shape itself; otherwise nothing changes.
        /// </summary>
        public void Fall(Shape shape)
        {
            foreach (Block block in shape.Blocks)
            {
                if (block.Position.Y >= y - 1)
                    return;
                if (shapes[block.Position.X, block.Position.Y + 1, block.Position.Z] != ShapeType.None && !shape.Contains(block.Position.X, block.Position.Y + 1, block.Position.Z))
                    return;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = ShapeType.None;
                block.Position.Y++;
            }
            foreach (Block block in shape.Blocks)
            {
                shapes[block.Position.X, block.Position.Y, block.Position.Z] = block.Type;
            }
        }

        /// <summary>
        /// Returns true without writing anything when the new shape would already be resting or
        /// blocked. Returns false after writing its blocks into the grid.
        /// </summary>
        public bool AddShape(Shape shape)
        {
            if (WillCollide(shape))
                return true;
            else
            {
                foreach (Block block in shape.Blocks)
                {
                    shapes[block.Position.X, block.Position.Y, block.Position.Z] = block.Type;
                }
                return false;
            }
        }



        /// <summary>
        /// Reads one cell; coordinates outside the array throw IndexOutOfRangeException.
        /// </summary>
        public ShapeType GetShape(int x, int y, int z)
        {
            return shapes[x, y, z];
        }
    }

    
}
