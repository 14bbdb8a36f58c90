/*
 * Holds an integer X, Y, Z grid coordinate and converts to and from XNA's 2D Point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Tetris
{
    public class Point3
    {
        public int X;
        public int Y;
        public int Z;

        //Constructors
        public Point3(Point point, int z)
        {
            X = point.X;
            Y = point.Y;
            Z = z;
        }

        public Point3(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Point3 is a class and is shared by reference, so this constructor gives an independent
        /// copy whose later edits leave point3 untouched.
        /// </summary>
        public Point3(Point3 point3)
        {
            X = point3.X;
            Y = point3.Y;
            Z = point3.Z;
        }

        public Point getXY()
        {
            // Drops Z, keeping only the X and Y plane.
            return new Point(X, Y);
        }
    }
}
