using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetris //name space for the blocky source code
{
    /// <summary>
    /// 3D controls: four held directions for moving across the field, and three once-per-press
    /// rotations.
    /// </summary>
    public class HandleInput3D : HandleInput
    {
        public HandleInput3D() : base()
	    {
	    }

        public bool MoveLeft
        {
            get { return currentGamePadState.DPad.Left == ButtonState.Pressed || currentKeyboardState.IsKeyDown(Keys.Left); }
        }

        public bool MoveRight
        {
            get { return currentGamePadState.DPad.Right == ButtonState.Pressed || currentKeyboardState.IsKeyDown(Keys.Right); }
        }

        public bool MoveUp
        {
            get { return currentGamePadState.DPad.Up == ButtonState.Pressed || currentKeyboardState.IsKeyDown(Keys.Up); }
        }
        /// <summary>
        /// Down is shared with Fall, so pressing it both moves the shape and drops it in the same
        /// frame.
        /// </summary>
        public bool MoveDown
        {
            get { return currentGamePadState.DPad.Down == ButtonState.Pressed || currentKeyboardState.IsKeyDown(Keys.Down); }
        }
        /// <summary>
        /// Y on keyboard and pad rotates around X; X rotates around Y, and N or A rotates around Z.
        /// </summary>
        public bool RotateX
        {
            get 
            {
                if (currentGamePadState.Buttons.Y == ButtonState.Pressed && lastGamePadState.Buttons.Y == ButtonState.Released)
                    return true;
                if (currentKeyboardState.IsKeyDown(Keys.Y) && lastKeyboardState.IsKeyUp(Keys.Y))
                    return true;

                return false; 
            }
        }

        public bool RotateY
        {
            get
            {
                if (currentGamePadState.Buttons.X == ButtonState.Pressed && lastGamePadState.Buttons.X == ButtonState.Released)
                    return true;
                if (currentKeyboardState.IsKeyDown(Keys.X) && lastKeyboardState.IsKeyUp(Keys.X))
                    return true;
                
                return false;
            }
        }

        public bool RotateZ
        {
            get
            {
                if (currentGamePadState.Buttons.A == ButtonState.Pressed && lastGamePadState.Buttons.A == ButtonState.Released)
                    return true;
                if (currentKeyboardState.IsKeyDown(Keys.N) && lastKeyboardState.IsKeyUp(Keys.N))
                    return true;

                return false;
            }
        }

        public bool Fall
        {
            get { return currentGamePadState.DPad.Down == ButtonState.Pressed || currentKeyboardState.IsKeyDown(Keys.Down); }
        }
    }
}
