/*
 * Maps keyboard, D-pad, thumbstick and face buttons onto moves along two axes, a drop, and
 * rotations about X, Y and Z for the 3D field. Level-triggered properties stay true while held and
 * are paced by the caller's 80 ms gate; edge-triggered ones compare with the last snapshot and
 * fire once per press. CheckStateInput3D in GameTetris reads each of them once per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Tetris
{
    public class HandleInput3D : HandleInput
    {
        public HandleInput3D()
            : base()
        {
        }


        public bool MoveLeft
        {
            get
            {
                // Any negative stick X counts, with no threshold here, so the smallest left
                // deflection reads as pressed.
                return currentGamePadState.ThumbSticks.Left.X < 0 ||
                 currentGamePadState.DPad.Left == ButtonState.Pressed ||
                currentKeyboardState.IsKeyDown(Keys.Left);
            }

        }

        public bool MoveRight
        {
            get
            {
                return currentGamePadState.ThumbSticks.Left.X > 0 ||
                currentGamePadState.DPad.Right == ButtonState.Pressed ||
                currentKeyboardState.IsKeyDown(Keys.Right);
            }
        }

        public bool MoveUp
        {
            get
            {
                // Unlike MoveDown, this is edge-triggered: holding Up or A moves the shape one
                // step per press rather than repeating.
                return currentGamePadState.Buttons.A == ButtonState.Pressed &&
                           lastGamePadState.Buttons.A == ButtonState.Released ||
                           currentKeyboardState.IsKeyDown(Keys.Up) &&
                           lastKeyboardState.IsKeyUp(Keys.Up);
            }
        }

        public bool MoveDown
        {
            get
            {
                return currentGamePadState.ThumbSticks.Left.Y < 0 ||
                       currentGamePadState.DPad.Down == ButtonState.Pressed ||
                       currentKeyboardState.IsKeyDown(Keys.Down);
            }
        }

        public bool Fall
        {
            get
            {
                // There is no last-state check here and no timing gate in the caller, so holding
                // Space or Y calls Fall every frame.
                return currentGamePadState.Buttons.Y == ButtonState.Pressed ||
                       currentKeyboardState.IsKeyDown(Keys.Space);
            }
        }

        public bool RotateX
        {
            get
            {
                // Rotation properties fire once per press: X or NumPad3 rotates about X, B or
                // NumPad2 about Y, and A or NumPad1 about Z.
                return currentGamePadState.Buttons.X == ButtonState.Pressed &&
                           lastGamePadState.Buttons.X == ButtonState.Released ||
                           currentKeyboardState.IsKeyDown(Keys.NumPad3) &&
                           lastKeyboardState.IsKeyUp(Keys.NumPad3);
            }

        }

        public bool RotateY
        {
            get
            {
                return currentGamePadState.Buttons.B == ButtonState.Pressed &&
                           lastGamePadState.Buttons.B == ButtonState.Released ||
                           currentKeyboardState.IsKeyDown(Keys.NumPad2) &&
                           lastKeyboardState.IsKeyUp(Keys.NumPad2);
            }

        }

        public bool RotateZ
        {
            get
            {
                return currentGamePadState.Buttons.A == ButtonState.Pressed &&
                           lastGamePadState.Buttons.A == ButtonState.Released ||
                           currentKeyboardState.IsKeyDown(Keys.NumPad1) &&
                           lastKeyboardState.IsKeyUp(Keys.NumPad1);
            }

        }

    }
}
