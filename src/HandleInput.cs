/*
 * Reads the keyboard and the first gamepad into two snapshots per device, one for this frame and
 * one for the previous frame, so derived classes can tell a fresh press from a held key.
 * GameTetris calls UpdateCurrent on every handler at the start of Update, queries the properties,
 * then calls UpdateLast at the end.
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
    public class HandleInput
    {
        // Variables to process the game controller input
        public GamePadState currentGamePadState;
        public GamePadState lastGamePadState;

        // Variables to process the keyboard input
        public KeyboardState currentKeyboardState;
        public KeyboardState lastKeyboardState;



        /// <summary>
        /// Both snapshots start from the state at construction, so a key already held then is not
        /// reported as a new press on the first frame.
        /// </summary>
        public HandleInput()
        {
            //inits
            currentKeyboardState = Keyboard.GetState();
            currentGamePadState = GamePad.GetState(PlayerIndex.One);
            lastKeyboardState = Keyboard.GetState();
            lastGamePadState = GamePad.GetState(PlayerIndex.One);
        }

        //Updates the current states of the controllers 
        public void UpdateCurrent()
        {
            currentKeyboardState = Keyboard.GetState();
            currentGamePadState = GamePad.GetState(PlayerIndex.One);
        }

        //Updates thet last states of the controllers
        public void UpdateLast()
        {
            // Must run after the frame's queries: once last equals current, every press check
            // compares a state with itself and yields false.
            lastKeyboardState = currentKeyboardState;
            lastGamePadState = currentGamePadState;
        }
        //-------------

        public bool MenuBack
        {
            get { return currentGamePadState.Buttons.Back == ButtonState.Pressed && lastGamePadState.Buttons.Back == ButtonState.Released || currentKeyboardState.IsKeyDown(Keys.Escape) && lastKeyboardState.IsKeyUp(Keys.Escape); }
        }

        public bool Enter 
        {
            get { return currentGamePadState.Buttons.Start == ButtonState.Pressed && lastGamePadState.Buttons.Start == ButtonState.Released || currentKeyboardState.IsKeyDown(Keys.Enter) && lastKeyboardState.IsKeyUp(Keys.Enter); }
        }
    }
}
