/*
 * Builds and moves a falling piece of four blocks whose coordinates are offsets from block 0,
 * which every factory shape places at the origin. CreateShape lays out the seven block patterns in
 * the XY plane with Z = 0, and CreateRandomShape picks one of them. The three Rotate methods turn
 * blocks 1 to 3 a quarter turn about block 0 in place. ToCenter shifts every block toward the
 * middle of the board for the chosen mode, and the Contains overloads test whether any block sits
 * at a given cell.
 */
using System;
using Microsoft.Xna.Framework;
namespace Tetris
{
    public class Shape
    {
        private Block[] blocks;
        private ShapeType type;
        /// <summary>
        /// Shared by all shapes and seeded from the current millisecond, so the seed only ranges
        /// from 0 to 999.
        /// </summary>
        private static System.Random random = new System.Random(DateTime.Now.Millisecond);
        public Point3 position;

        public Block[] Blocks
        {
            set { blocks = value; }
            get { return blocks; }
        }


        public ShapeType Type
        {
            set { type = value; }
            get { return type; }
        }

        public Shape()
        {
            blocks = new Block[4];
            position = new Point3(0, 0, 0);

        }

        /// <summary>
        /// Copies the type and the four Block references but not position, which starts at the
        /// origin. Block is a class, so both shapes share the same Block objects and rotating or
        /// moving one moves the other; CreateShape(Shape) builds new blocks instead.
        /// </summary>
        public Shape(Shape shape)
        {
            blocks = new Block[4];
            position = new Point3(0, 0, 0);
            for (int i = 0; i < 4; i++)
            {
                blocks[i] = shape.Blocks[i];
            }
            type = shape.Type;
        }

        public bool Contains(Point3 point)
        {
            return Contains(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// True only when the point lies on layer z and a block occupies it; the point's own Z is
        /// what gets matched, so z acts as a filter.
        /// </summary>
        public bool Contains(Point3 point, int z)
        {
            return point.Z == z && Contains(point.X, point.Y, point.Z);
        }

        public bool Contains(int x, int y, int z)
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i].Position.X == x && blocks[i].Position.Y == y && blocks[i].Position.Z == z)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ignores Z: matches a block on any layer with the given X and Y.
        /// </summary>
        public bool Contains(int x, int y)
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i].Position.X == x && blocks[i].Position.Y == y)
                {
                    return true;
                }
            }
            return false;
        }

        public static Shape CreateRandomShape()
        {
            // random.Next() is non-negative, so the modulo gives 0 to 6 and the +1 gives 1 to 7
            // before the cast.
            ShapeType type = (ShapeType)(random.Next() % 7 + 1);
            return CreateShape(type);
        }

        public static Shape CreateShape(ShapeType type)
        {
            // Every case puts block 0 at (0, 0), the pivot the Rotate methods leave untouched; the
            // other three are offsets from it.
            Shape shape = new Shape();
            shape.Type = type;
            switch (type)
            {
                case ShapeType.I:

                    shape.blocks[0] = new Block(new Point(0, 0), ShapeType.I);
                    shape.blocks[1] = new Block(new Point(-1, 0), ShapeType.I);
                    shape.blocks[2] = new Block(new Point(1, 0), ShapeType.I);
                    shape.blocks[3] = new Block(new Point(2, 0), ShapeType.I);

                    break;
                case ShapeType.J:

                    shape.blocks[0] = new Block(new Point(0, 0), ShapeType.J);
                    shape.blocks[1] = new Block(new Point(-1, 0), ShapeType.J);
                    shape.blocks[2] = new Block(new Point(1, 0), ShapeType.J);
                    shape.blocks[3] = new Block(new Point(1, 1), ShapeType.J);

                    break;
                case ShapeType.L:

                    shape.blocks[0] = new Block(new Point(0, 0), ShapeType.L);
                    shape.blocks[1] = new Block(new Point(-1, 0), ShapeType.L);
                    shape.blocks[2] = new Block(new Point(1, 0), ShapeType.L);
                    shape.blocks[3] = new Block(new Point(-1, 1), ShapeType.L);

                    break;
                case ShapeType.O:

                    shape.blocks[0] = new Block(new Point(0, 0), ShapeType.O);
                    shape.blocks[1] = new Block(new Point(0, 1), ShapeType.O);
                    shape.blocks[2] = new Block(new Point(1, 0), ShapeType.O);
                    shape.Blocks[3] = new Block(new Point(1, 1), ShapeType.O);

                    break;
                case ShapeType.S:

                    shape.blocks[0] = new Block(new Point(0, 0), ShapeType.S);
                    shape.blocks[1] = new Block(new Point(1, 0), ShapeType.S);
                    shape.blocks[2] = new Block(new Point(-1, 1), ShapeType.S);
                    shape.blocks[3] = new Block(new Point(0, 1), ShapeType.S);

                    break;
                case ShapeType.T:

                    shape.blocks[0] = new Block(new Point(0, 0), ShapeType.T);
                    shape.blocks[1] = new Block(new Point(0, 1), ShapeType.T);
                    shape.blocks[2] = new Block(new Point(-1, 0), ShapeType.T);
                    shape.blocks[3] = new Block(new Point(1, 0), ShapeType.T);

                    break;
                case ShapeType.Z:

                    shape.blocks[0] = new Block(new Point(0, 0), ShapeType.Z);
                    shape.blocks[1] = new Block(new Point(-1, 0), ShapeType.Z);
                    shape.blocks[2] = new Block(new Point(0, 1), ShapeType.Z);
                    shape.blocks[3] = new Block(new Point(1, 1), ShapeType.Z);

                    break;
            }
            return shape;
        }

        /// <summary>
        /// Deep copy: each block is rebuilt from its X, Y and Z and tagged with the source type;
        /// position is not copied and starts at the origin.
        /// </summary>
        public static Shape CreateShape(Shape shape)
        {
            Shape newShape = new Shape();
            newShape.type = shape.type;
            for (int i = 0; i < newShape.blocks.Length; i++)
            {
                newShape.blocks[i] = new Block(new Point3(shape.blocks[i].Position.X, shape.blocks[i].Position.Y, shape.blocks[i].Position.Z), shape.type);
            }
            return newShape;
        }

        /// <summary>
        /// Turns blocks 1 to 3 a quarter turn in the XY plane, leaving Z alone. Every branch
        /// reduces to (x, y) becoming (-y, x), since the axis cases differ only in the sign of a
        /// zero. For example, (1, 0) becomes (0, 1), (0, 1) becomes (-1, 0) and (1, 1) becomes (-1,
        /// 1). Block 0 is skipped because it is the pivot at the origin.
        /// </summary>
        public void RotateZ()
        {
            Point3 oldBlockPosition;

            for (int i = 1; i < 4; i++)
            {
                // The snapshot is needed because Y is overwritten first while X must still be
                // computed from the old Y.
                oldBlockPosition = new Point3(blocks[i].Position);
                if (blocks[i].Position.X == 0)
                {
                    blocks[i].Position.Y = -oldBlockPosition.X;
                    blocks[i].Position.X = -oldBlockPosition.Y;
                }
                else
                {
                    if (blocks[i].Position.Y == 0)
                    {
                        blocks[i].Position.Y = oldBlockPosition.X;
                        blocks[i].Position.X = oldBlockPosition.Y;
                    }
                    else
                    {
                        blocks[i].Position.Y = oldBlockPosition.X;
                        blocks[i].Position.X = -oldBlockPosition.Y;
                    }
                }
            }

        }

        /// <summary>
        /// Quarter turn in the XZ plane with Y unchanged: every branch reduces to (x, z) becoming
        /// (-z, x), so (1, 0) becomes (0, 1) and (0, 1) becomes (-1, 0).
        /// </summary>
        public void RotateY()
        {
            Point3 oldBlockPosition;

            for (int i = 1; i < 4; i++)
            {
                oldBlockPosition = new Point3(blocks[i].Position);
                if (blocks[i].Position.X == 0)
                {
                    blocks[i].Position.Z = -oldBlockPosition.X;
                    blocks[i].Position.X = -oldBlockPosition.Z;
                }
                else
                {
                    if (blocks[i].Position.Z == 0)
                    {
                        blocks[i].Position.Z = oldBlockPosition.X;
                        blocks[i].Position.X = oldBlockPosition.Z;
                    }
                    else
                    {
                        blocks[i].Position.Z = oldBlockPosition.X;
                        blocks[i].Position.X = -oldBlockPosition.Z;
                    }
                }
            }
        }

        /// <summary>
        /// Quarter turn in the YZ plane with X unchanged: every branch reduces to (y, z) becoming
        /// (-z, y), so y = 1, z = 0 becomes y = 0, z = 1.
        /// </summary>
        public void RotateX()
        {
            Point3 oldBlockPosition;

            for (int i = 1; i < 4; i++)
            {
                oldBlockPosition = new Point3(blocks[i].Position);
                if (blocks[i].Position.Z == 0)
                {
                    blocks[i].Position.Y = oldBlockPosition.Z;
                    blocks[i].Position.Z = oldBlockPosition.Y;
                }
                else
                {
                    if (blocks[i].Position.Y == 0)
                    {
                        blocks[i].Position.Y = -oldBlockPosition.Z;
                        blocks[i].Position.Z = -oldBlockPosition.Y;
                    }
                    else
                    {
                        blocks[i].Position.Y = -oldBlockPosition.Z;
                        blocks[i].Position.Z = oldBlockPosition.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the blocks themselves, not the position field; any other mode leaves them
        /// unchanged.
        /// </summary>
        public void ToCenter(TitleMenu gameMode)
        {
            if (gameMode == TitleMenu._2D)
            {
                foreach (Block b in blocks)
                {
                    b.Position.X += 4;
                }
            }
            else
            {
                if (gameMode == TitleMenu._3D)
                {
                    foreach (Block b in blocks)
                    {
                        b.Position.X += 2;
                        // Z is assigned, not added, so every block lands on layer 2 whatever its
                        // earlier Z; X gets a smaller shift of 2.
                        b.Position.Z = 2;
                    }
                }
            }
        }
    }
}
