using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetris
{
    /// <summary>
    /// Specify a rotation to rotate around.
    /// </summary>
    public enum ShapeRotation
    {
        /// <summary>
        /// These values name the axis a shape turns around.
        /// </summary>
        Z,
        Y,
        X
    }

    /// <summary>
    /// The enum to hold the types of a shape.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// None must stay first with value 0, because the drawing code subtracts one from each type
        /// to index the block textures.
        /// </summary>
        None,
        I,
        T,
        O,
        L,
        J,
        S,
        Z,
    }
}
