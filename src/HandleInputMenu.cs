/*
 * Adds up and down menu navigation from the arrow keys or D-pad on top of the shared press
 * detection.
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
    public class HandleInputMenu : HandleInput
    {
        //Constructor
        public HandleInputMenu()
            : base()
        {

        }

        public bool Up
        {
            get
            {
                // Edge-triggered, so holding Up steps the title selection once, and
                // GameTetris.MenuInput clamps it at the first entry. The keyboard is checked
                // first, but either source alone returns true.
                if (currentKeyboardState.IsKeyDown(Keys.Up) && lastKeyboardState.IsKeyUp(Keys.Up))
                    return true;
                if (currentGamePadState.DPad.Up == ButtonState.Pressed && lastGamePadState.DPad.Up == ButtonState.Released)
                    return true;
                return false;
            }
        }

        public bool Down
        {
            get
            {
                // Mirror of Up; MenuInput stops at EXIT.
                if (currentKeyboardState.IsKeyDown(Keys.Down) && lastKeyboardState.IsKeyUp(Keys.Down))
                    return true;
                if (currentGamePadState.DPad.Down == ButtonState.Pressed && lastGamePadState.DPad.Down == ButtonState.Released)
                    return true;
                return false;
            }
        }
    }
}
