/*
 * Holds every on-screen text of the menu, pause, game-over and high-score screens, together with
 * its measured size and draw position. The constructor measures each string with the sprite font
 * and centres it horizontally in the screen rectangle. Menu entries form a column, and each helper
 * or title line sits directly above its main line. Because sizes and positions are precomputed
 * fields, RefreshHighScore and RefreshCredit redo this for the score values and the credit entry
 * after their text changes.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Tetris
{
    public class UIString
    {
        /// <summary>
        /// Font and screen rectangle are kept so the Refresh methods can remeasure and recentre
        /// text after construction.
        /// </summary>
        private SpriteFont defaultSpriteFont = null;
        private Rectangle screenRect;
        public string quitMessage = "Press 'Back' or 'Escape' to quit.";
        public string overMessage = "Game over !";
        public string overHelperMessage = "Press 'Start' or 'Enter' to continue.";       
        public string pauseMessage = "Game paused.";
        public string pauseHelperMessage = "Press 'Start' or 'Enter to resume.";
        public string menu2DMessage = "Play in 2D mode";
        public string menu3DMessage = "Play in 3D mode";
        public string menuCreditMessage = "Credit";
        public string menuHighestMessage = "Instructions/High score";
        public string menuExitMessage = "Exit";
        public string highScore2DTitleMessage = "2D:  Up arrow to rotate blocks, left/right/down to move.\n\nYour high score in 2D is: ";
        public string highScore3DTitleMessage = "3D:  Arrow keys for movement, NumerPad 1,2,3 to rotate.\n\nYour high score in 3D is:";
        public string highScore2DMessage = " ";
        public string highScore3DMessage = " ";
        public string menuSoundOnMessage = "Sound On";
        public string menuSoundOffMessage = "Sound Off";

        /// <summary>
        /// Pixel sizes from MeasureString, filled by the constructor and updated by the Refresh
        /// methods.
        /// </summary>
        public Vector2 overMessageSize;
        public Vector2 overHelperMessageSize;

        public Vector2 pauseMessageSize;
        public Vector2 pauseHelperMessageSize;

        public Vector2 menu2DMessageSize;
        public Vector2 menu3DMessageSize;
        public Vector2 menuCreditMessageSize;
        public Vector2 menuHighestMessageSize;
        public Vector2 menuExitMessageSize;
        public Vector2 highScore2DMessageSize;
        public Vector2 highScore3DMessageSize;
        public Vector2 highScore2DTitleMessageSize;
        public Vector2 highScore3DTitleMessageSize;
        public Vector2 menuSoundOnMessageSize;
        public Vector2 menuSoundOffMessageSize;

        /// <summary>
        /// Top-left corners of each text in screen coordinates, where Y grows downward.
        /// </summary>
        public Vector2 overMessagePosition;
        public Vector2 overHelperMessagePosition;

        public Vector2 pauseMessagePosition;
        public Vector2 pauseHelperMessagePosition;

        public Vector2 menu2DMessagePosition;
        public Vector2 menu3DMessagePosition;
        public Vector2 menuCreditMessagePosition;
        public Vector2 menuHighestMessagePosition;
        public Vector2 menuExitMessagePosition;
        public Vector2 highScore2DMessagePosition;
        public Vector2 highScore3DMessagePosition;
        public Vector2 highScore2DTitleMessagePosition;
        public Vector2 highScore3DTitleMessagePosition;
        public Vector2 menuSoundOnMessagePosition;
        public Vector2 menuSoundOffMessagePosition;

        public UIString(SpriteFont spriteFont, Rectangle screenrect)
        {
            defaultSpriteFont = spriteFont;
            screenRect = screenrect;
            overMessageSize = defaultSpriteFont.MeasureString(overMessage);
            overHelperMessageSize = defaultSpriteFont.MeasureString(overHelperMessage);
            pauseMessageSize = defaultSpriteFont.MeasureString(pauseMessage);
            pauseHelperMessageSize = defaultSpriteFont.MeasureString(pauseHelperMessage);
            menu2DMessageSize = defaultSpriteFont.MeasureString(menu2DMessage);
            menu3DMessageSize = defaultSpriteFont.MeasureString(menu3DMessage);
            menuHighestMessageSize = defaultSpriteFont.MeasureString(menuHighestMessage);
            menuCreditMessageSize = defaultSpriteFont.MeasureString(menuCreditMessage);
            menuExitMessageSize = defaultSpriteFont.MeasureString(menuExitMessage);
            highScore2DMessageSize = defaultSpriteFont.MeasureString(highScore2DMessage);
            highScore3DMessageSize = defaultSpriteFont.MeasureString(highScore3DMessage);
            highScore2DTitleMessageSize = defaultSpriteFont.MeasureString(highScore2DTitleMessage);
            highScore3DTitleMessageSize = defaultSpriteFont.MeasureString(highScore3DTitleMessage);
            menuSoundOnMessageSize = defaultSpriteFont.MeasureString(menuSoundOnMessage);
            menuSoundOffMessageSize = defaultSpriteFont.MeasureString(menuSoundOffMessage);

            // The column starts at 3.5/5 of the free height. On an 800 by 600 screen with a 200 by
            // 30 label, X = (800 - 200) / 2 = 300 and Y = (600 - 30) * 0.7 = 399.
            menu2DMessagePosition = new Vector2(
                (screenRect.Width - menu2DMessageSize.X) / 2,
                (screenRect.Height - menu2DMessageSize.Y) * 3.5f / 5);

            // Each following entry sits one text height below the previous one, so with 30-pixel
            // text this entry is at Y = 429.
            menu3DMessagePosition = new Vector2(
                (screenRect.Width - menu3DMessageSize.X) / 2,
                menu2DMessagePosition.Y + menu3DMessageSize.Y);

            menuHighestMessagePosition = new Vector2(
                (screenRect.Width - menuHighestMessageSize.X) / 2,
                menu3DMessagePosition.Y + menuHighestMessageSize.Y);

            // Spaced by the height of the entry above it rather than by its own height.
            menuCreditMessagePosition = new Vector2(
                (screenRect.Width - menuCreditMessageSize.X) / 2,
                menuHighestMessagePosition.Y + menuHighestMessageSize.Y);

            // Sound On and Sound Off get the same slot below Credit, so either one fills it; their
            // X still differs because their widths differ.
            menuSoundOnMessagePosition = new Vector2(
                 (screenRect.Width - menuSoundOnMessageSize.X) / 2,
                 menuCreditMessagePosition.Y + menuExitMessageSize.Y);

            menuSoundOffMessagePosition = new Vector2(
                (screenRect.Width - menuSoundOffMessageSize.X) / 2,
                menuCreditMessagePosition.Y + menuExitMessageSize.Y);

            // Exit goes one line below the sound slot.
            menuExitMessagePosition = new Vector2(
                (screenRect.Width - menuExitMessageSize.X) / 2,
                menuSoundOnMessagePosition.Y + menuExitMessageSize.Y);

            overMessagePosition = new Vector2(
                (screenRect.Width - overMessageSize.X) / 2,
                (screenRect.Height - overMessageSize.Y) / 2);

            // Helper lines subtract their own height, so they appear just above the centred main
            // message.
            overHelperMessagePosition = new Vector2(
                (screenRect.Width - overHelperMessageSize.X) / 2,
                overMessagePosition.Y - overHelperMessageSize.Y);

            pauseMessagePosition = new Vector2(
                (screenRect.Width - pauseMessageSize.X) / 2,
                (screenRect.Height - pauseMessageSize.Y) / 2);

            pauseHelperMessagePosition = new Vector2(
                (screenRect.Width - pauseHelperMessageSize.X) / 2,
                pauseMessagePosition.Y - pauseHelperMessageSize.Y);

            // The two score values sit at 2/5 and 3/5 of the free height, one above the other.
            highScore2DMessagePosition = new Vector2(
                (screenRect.Width - highScore2DMessageSize.X) / 2,
                (screenRect.Height - highScore2DMessageSize.Y) * 2 / 5);

            // Titles contain blank lines and MeasureString counts every line, so subtracting the
            // full title height ends the title just where the score begins.
            highScore2DTitleMessagePosition = new Vector2(
                (screenRect.Width - highScore2DTitleMessageSize.X) / 2,
                highScore2DMessagePosition.Y - highScore2DTitleMessageSize.Y);

            highScore3DMessagePosition = new Vector2(
                (screenRect.Width - highScore3DMessageSize.X) / 2,
                (screenRect.Height - highScore3DMessageSize.Y) * 3 / 5);

            highScore3DTitleMessagePosition = new Vector2(
                (screenRect.Width - highScore3DTitleMessageSize.X) / 2,
                highScore3DMessagePosition.Y - highScore3DTitleMessageSize.Y);
        }

        /// <summary>
        /// Replaces the score text with the numbers, remeasures it and recentres it using the
        /// constructor's formulas. Title positions are not recomputed, so they stay where the
        /// construction-time measure of the placeholder score put them.
        /// </summary>
        public void RefreshHighScore(int highScore2D, int highScore3D)
        {
            highScore2DMessage = highScore2D.ToString();
            highScore3DMessage = highScore3D.ToString();
            highScore2DMessageSize = defaultSpriteFont.MeasureString(highScore2DMessage);
            highScore3DMessageSize = defaultSpriteFont.MeasureString(highScore3DMessage);

            highScore2DMessagePosition = new Vector2(
                (screenRect.Width - highScore2DMessageSize.X) / 2,
                (screenRect.Height - highScore2DMessageSize.Y) * 2 / 5);

            highScore3DMessagePosition = new Vector2(
                (screenRect.Width - highScore3DMessageSize.X) / 2,
                (screenRect.Height - highScore3DMessageSize.Y) * 3 / 5);
        }

        /// <summary>
        /// Remeasures menuCreditMessage after a caller has changed it and recentres it
        /// horizontally. Its Y uses the constructor's formula and so stays the same, and the
        /// entries below it are not moved.
        /// </summary>
        public void RefreshCredit()
        {
            menuCreditMessageSize = defaultSpriteFont.MeasureString(menuCreditMessage);
            menuCreditMessagePosition = new Vector2(
               (screenRect.Width - menuCreditMessageSize.X) / 2,
               menuHighestMessagePosition.Y + menuHighestMessageSize.Y);

        }
    }
}
