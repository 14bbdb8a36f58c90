/*
 * Maps the arrow keys and the gamepad D-pad and A button onto 2D moves. Move and fall read only
 * the current state, so they stay true while held; the caller's 80 ms lastMoveTime gate sets the
 * sideways repeat rate, while Fall has no gate and steps once per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Tetris
{
    public class HandleInput2D : HandleInput
    {
        public HandleInput2D()
            : base()
        {
        }


        public bool MoveLeft
        {
            get
            {
                return currentGamePadState.DPad.Left == ButtonState.Pressed ||
                currentKeyboardState.IsKeyDown(Keys.Left);
            }

        }

        public bool MoveRight
        {
            get
            {
                return currentGamePadState.DPad.Right == ButtonState.Pressed ||
                currentKeyboardState.IsKeyDown(Keys.Right);
            }
        }

        public bool Rotate
        {
            get
            {
                // Edge-triggered: true only on the frame A or Up goes down, so one press rotates
                // once.
                return currentGamePadState.Buttons.A == ButtonState.Pressed &&
                           lastGamePadState.Buttons.A == ButtonState.Released ||
                           currentKeyboardState.IsKeyDown(Keys.Up) &&
                           lastKeyboardState.IsKeyUp(Keys.Up);
            }
        }

        public bool Fall
        {
            get
            {
                return currentGamePadState.DPad.Down == ButtonState.Pressed ||
                       currentKeyboardState.IsKeyDown(Keys.Down);
            }
        }
    }
}
