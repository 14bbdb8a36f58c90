/*
 * Holds one cell of a piece: its grid position and its shape type. The two-dimensional constructor
 * puts the cell on layer Z = 0.
 */
using System;
using Microsoft.Xna.Framework;

namespace Tetris
{
    public class Block
    {
        public Point3 Position;
        public ShapeType Type;

        public Block(Point position, ShapeType type) {
            Position = new Point3(position,0);
            Type = type;
        }

        public Block(Point3 position, ShapeType type)
        {
            Position = position;
            Type = type;
        }

    }
}
