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
    /// 2D controls: moving and falling report the held state each frame and are throttled by the
    /// caller, while rotation fires once per press.
    /// </summary>
    public class HandleInput2D : HandleInput
    {
        //Constructor
        public HandleInput2D() : base()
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


        /// <summary>
        /// Edge-triggered, so holding X rotates only once.
        /// </summary>
        public bool Rotate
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

        public bool Fall
        {
            get { return currentGamePadState.DPad.Down == ButtonState.Pressed || currentKeyboardState.IsKeyDown(Keys.Down); }
        }
    }
}
