using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Tetris
{
    /// <summary>
    /// Members are declared with new, so they hide the base ones rather than override them. A call
    /// through a HandleInput reference gets the base version.
    /// </summary>
    public class HandleInput2D : HandleInput
    {
        public HandleInput2D()
            : base()
        {
        }


        new public bool MoveLeft
        {
            get
            {
                // Held state: true on every frame the button or key is down.
                return currentGamePadState.DPad.Left == ButtonState.Pressed ||
                currentKeyboardState.IsKeyDown(Keys.Left);
            }

        }

        new public bool MoveRight
        {
            get
            {
                return currentGamePadState.DPad.Right == ButtonState.Pressed ||
                currentKeyboardState.IsKeyDown(Keys.Right);
            }
        }

        new public bool Rotate
        {
            get
            {
                // && binds tighter than ||, so this is (A pressed now and released last frame) or
                // (Up down now and up last frame). That gives one rotation per press.
                return currentGamePadState.Buttons.A == ButtonState.Pressed &&
                           lastGamePadState.Buttons.A == ButtonState.Released ||
                           currentKeyboardState.IsKeyDown(Keys.Up) &&
                           lastKeyboardState.IsKeyUp(Keys.Up);
            }
        }

        new public bool Fall
        {
            get
            {
                return currentGamePadState.DPad.Down == ButtonState.Pressed ||
                       currentKeyboardState.IsKeyDown(Keys.Down);
            }
        }
    }
}
