/*
 * Loads the font, textures and box models the Tetris screens use, then draws the title, menu, high
 * scores, pause and game-over text as 2D sprites, and the field's blocks and background grid as
 * textured 3D boxes. The constructor only asks for a 1024x768 back buffer; Load must run once the
 * graphics device exists, because it creates the SpriteBatch, sizes rectangles from the real back
 * buffer and builds the UIString that holds the message texts and positions. Each 2D draw method
 * opens and closes its own SpriteBatch pass. The 3D methods set each BasicEffect of the model from
 * the shared camera before drawing each mesh.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Tetris
{
    //This class holds the graphics device and content, and draws the game screens
    public class DrawGraphics
    {
        /// <summary>
        /// Content manager handed in by the caller; Load and DrawGrid both load assets through it.
        /// </summary>
        ContentManager content;
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Set in Load from the preferred sizes, so with 1024x768 it is 1024 / 768 ≈ 1.333.
        /// </summary>
        float aspectRatio;

        //camera used to provide a object for draw method
        public Camera camera;

        //textures used for drawing
        Texture2D titleTexture;
        /// <summary>
        /// Sprite sheet for the 2D preview; blocksRectSrc picks one 24x24 tile out of it per shape
        /// type.
        /// </summary>
        Texture2D blocksTexture;
        /// <summary>
        /// One texture per non-None ShapeType, read with (int)type - 1, so ShapeType.I (1) uses
        /// slot 0 and ShapeType.Z (7) uses slot 6.
        /// </summary>
        Texture2D[] blockTextures;
        /// <summary>
        /// Replaced inside DrawGrid for each face, so between calls it holds whichever texture the
        /// last face used.
        /// </summary>
        Texture2D gridTexture;

        //draw destination rectangle of title texture
        Rectangle titleRectDst;

        //src rectangles provided to blocks texture
        Rectangle[] blocksRectSrc;

        //complete screen size
        public Rectangle screenRect;

        //used for draw 2D sprite
        public SpriteBatch defaultSpriteBatch;
        public SpriteFont defaultSpriteFont;

        //used for draw 3D ui texts
        public UIString uiString;

        //initial draw position of position and block sizes
        Vector2 gamePreviewPosition;
        /// <summary>
        /// Pixel size of one preview tile, not world units: 4 * 6 = 24, which equals the 24-pixel
        /// source tile, so tiles draw at 1:1.
        /// </summary>
        Vector3 gamePreviewBlockSize;
        /// <summary>
        /// World-space spacing between field blocks along each axis, 4 units.
        /// </summary>
        Vector3 gameFieldBlockSize;
        /// <summary>
        /// Scratch position rewritten for each occupied cell in DrawBlocks before being passed by
        /// value to DrawModel.
        /// </summary>
        Vector3 cubePosition = Vector3.Zero;

        /// <summary>
        /// Both fields load the same asset name, and ContentManager returns its cached object for a
        /// repeated name, so they are one Model; each draw method therefore resets the effect
        /// settings it relies on.
        /// </summary>
        Model cubeModel;
        Model gridModel;

        /// <summary>
        /// Only stores the device manager and content and creates the camera; no asset is touched,
        /// so nothing can be drawn until Load runs.
        /// </summary>
        public DrawGraphics(GraphicsDeviceManager graphicsIn, ContentManager contentIn)
        {
            this.graphics = graphicsIn;
            this.content = contentIn;

            //Use the default look of camera.
            camera = new Camera();

            // These preferred sizes only take effect when the device is created or changes are
            // applied, which is why Load reads the real size from PresentationParameters.
            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;
        }

        /// <summary>
        /// Needs graphics.GraphicsDevice to exist; the two high scores are only forwarded to
        /// uiString for display.
        /// </summary>
        public void Load(int highScore2D, int highScore3D)
        {
            //aspect ratio of screen
            this.aspectRatio = (float)graphics.PreferredBackBufferWidth / (float)graphics.PreferredBackBufferHeight;
            // Built from the actual back buffer, so every screen-relative value below follows the
            // real resolution even if it differs from 1024x768.
            screenRect = new Rectangle(0, 0, graphics.GraphicsDevice.PresentationParameters.BackBufferWidth, graphics.GraphicsDevice.PresentationParameters.BackBufferHeight);
            
            //get basic SpriteBatch object, to enable 2D drawing
            defaultSpriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            //Load Default font
            defaultSpriteFont = content.Load<SpriteFont>("Content/Fonts/DefaultFont");

            //Load pictures
            titleTexture = content.Load<Texture2D>("Content/Textures/TitleTexture");
            blocksTexture = content.Load<Texture2D>("Content/Textures/BlocksTexture");

            //Calculating position and size of drawing title
            //--------------------------------------------
            int titleDstX = screenRect.Width / 4;
            int titleDstY = screenRect.Height / 12;
            int titleDstWidth = screenRect.Width / 2;
            int titleDstHeight = screenRect.Height / 2;

            // With a 1024x768 buffer this gives x = 256, y = 64, width 512, height 384: centred
            // across, starting one twelfth down.
            titleRectDst = new Rectangle(titleDstX, titleDstY, titleDstWidth, titleDstHeight);

            //-----------------------------------------------------------
            //Calculating position and size of drawing the grid2d/3d
            float blockSize;

            // One block is 4 world units; the field and preview sizes below are all derived from
            // this value.
            blockSize = 4;

            //calculate textures src size
            blocksRectSrc = new Rectangle[7];

            // Slices the top row of the sheet into seven 24x24 tiles left to right; index 3, for
            // example, starts at x = 72.
            for (int index = 0; index < blocksRectSrc.Length; index++)
            {
                blocksRectSrc[index] = new Rectangle(index * 24, 0, 24, 24);
            }

            //calculate field block size (unified style)
            gameFieldBlockSize.X = blockSize;
            gameFieldBlockSize.Y = blockSize;
            gameFieldBlockSize.Z = blockSize;

            //calculate draw preview size
            gamePreviewBlockSize.X = gameFieldBlockSize.X * 6;
            gamePreviewBlockSize.Y = gameFieldBlockSize.Y * 6;
            gamePreviewBlockSize.Z = gameFieldBlockSize.Z * 6;
            // With a 1024-wide, 768-high buffer the preview anchor is (768, 76); the integer
            // division happens before the float assignment, so 76.8 becomes 76.
            gamePreviewPosition.X = screenRect.Width * 3 / 4;
            gamePreviewPosition.Y = screenRect.Height / 10;

            // The grid uses the same box as the blocks, stretched per face by DrawGrid's scale.
            cubeModel = content.Load<Model>("Content/box");
            gridModel = content.Load<Model>("Content/box");
            gridTexture = content.Load<Texture2D>("Content/Textures/back");

            //Load Textures
            blockTextures = new Texture2D[7];

            // Slot i holds the texture for ShapeType value i + 1, matching the index arithmetic in
            // DrawBlocks.
            blockTextures[0] = content.Load<Texture2D>("Content/Textures/0");
            blockTextures[1] = content.Load<Texture2D>("Content/Textures/1");
            blockTextures[2] = content.Load<Texture2D>("Content/Textures/2");
            blockTextures[3] = content.Load<Texture2D>("Content/Textures/3");
            blockTextures[4] = content.Load<Texture2D>("Content/Textures/4");
            blockTextures[5] = content.Load<Texture2D>("Content/Textures/5");
            blockTextures[6] = content.Load<Texture2D>("Content/Textures/6");

            //Prepare UI strings
            uiString = new UIString(defaultSpriteFont, screenRect);

            //initialize high score display
            uiString.RefreshHighScore(highScore2D, highScore3D);
        }

        //Draw messages and initalizing messages position parameters
        public void DrawMenu(bool isSoundOn)
        {
            //set color of characters
            Color menu2DColor = Color.Gray;
            Color menu3DColor = Color.Gray;
            Color menuHighestColor = Color.Gray;
            Color menuCreditColor = Color.Gray;
            Color menuExitColor = Color.Gray;
            Color menuSoundColor = Color.Gray;

            // The credit entry's text is swapped while CREDIT is highlighted, and RefreshCredit
            // runs after either assignment on every menu draw.
            if (GameTetris.titleMenuState == TitleMenu.CREDIT)
            {
                uiString.menuCreditMessage =  "Alex Sample CIS 297 Final Project April 2010";
                uiString.RefreshCredit();
            }
            else
            {
                uiString.menuCreditMessage = "Credit";
                uiString.RefreshCredit();
            }

            // All six entries start gray and only the entry matching the shared
            // GameTetris.titleMenuState turns white.
            switch (GameTetris.titleMenuState)
            {
                case TitleMenu._2D:
                    menu2DColor = Color.White;
                    break;
                case TitleMenu._3D:
                    menu3DColor = Color.White;
                    break;
                case TitleMenu.CREDIT:
                    menuCreditColor = Color.White;
                    break;
                case TitleMenu.EXIT:
                    menuExitColor = Color.White;
                    break;
                case TitleMenu.HIGHEST:
                    menuHighestColor = Color.White;
                    break;
                case TitleMenu.SOUND:
                    menuSoundColor = Color.White;
                    break;
            }

            // All six strings go into one SpriteBatch pass, so no other Begin may be open when
            // DrawMenu is called.
            defaultSpriteBatch.Begin();
            defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.menu2DMessage, uiString.menu2DMessagePosition, menu2DColor);
            defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.menu3DMessage, uiString.menu3DMessagePosition, menu3DColor);
            defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.menuHighestMessage, uiString.menuHighestMessagePosition, menuHighestColor);
            defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.menuCreditMessage, uiString.menuCreditMessagePosition, menuCreditColor);
            
            //draw the sound option that matches the current sound setting
            if (isSoundOn)
            {
                // While sound is on, the sound-off message is drawn at its own position, otherwise
                // the sound-on one; only one of the two appears at a time.
                defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.menuSoundOffMessage, uiString.menuSoundOffMessagePosition, menuSoundColor);
            }
            else
            {
                defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.menuSoundOnMessage, uiString.menuSoundOnMessagePosition, menuSoundColor);
            }

            defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.menuExitMessage, uiString.menuExitMessagePosition, menuExitColor);
            defaultSpriteBatch.End();
        }

        /// <summary>
        /// Draws one stretched, textured box as a background face of the field; which face, its
        /// size and offset come from gridPosition.
        /// </summary>
        public void DrawGrid(GridPosition gridPosition)
        {
            // Fallback size and offset, used only if gridPosition matches none of the four cases.
            Vector3 gridSize = new Vector3(4 * 10, 8 * 10, 0);
            Vector3 gridMargin = new Vector3(18, -38, -1.25F);

            // Reloaded on each call so a face drawn after GRID3DXZ does not keep the grid texture;
            // ContentManager returns the cached asset, so this is a lookup rather than a new load.
            gridTexture = content.Load<Texture2D>("Content/Textures/back");

            switch (gridPosition)
            {
                // 2D back wall: 40 by 80 units and 0.01 deep, pushed to z = -2 behind the blocks.
                case GridPosition.GRID2D:
                    gridSize = new Vector3(4 * 10, 8 * 10, 0.01F);
                    gridMargin = new Vector3(18, -38, -2);
                    break;
                // 3D back wall: 24 by 48 units, the same thin depth and z offset as the 2D wall.
                case GridPosition.GRID3DXY:
                    gridSize = new Vector3(4 * 6, 8 * 6, 0.01F);
                    gridMargin = new Vector3(10, -22, -2);
                    break;
                // 3D floor: 24 by 24 in X and Z with zero height, at y = -46, and the only face
                // with the grid texture.
                case GridPosition.GRID3DXZ:
                    gridSize = new Vector3(4 * 6, 0, 4 * 6);
                    gridMargin = new Vector3(10, -46, 10);
                    gridTexture = content.Load<Texture2D>("Content/Textures/grid");
                    break;
                // 3D side wall: 48 high and 24 deep in the YZ plane, moved to x = -2.
                case GridPosition.GRID3DYZ:
                    gridSize = new Vector3(0.01F, 8 * 6, 4 * 6);
                    gridMargin = new Vector3(-2, -22, 10);
                    break;
            }
            //draw box model
            foreach (ModelMesh mesh in gridModel.Meshes)
            {
                // The cast in foreach requires the box model's effects to be BasicEffect; any
                // other effect type throws InvalidCastException.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;

                    //Set the world matrix for texture, and depend on camera's 
                    //property to rotate the matrix and view
                    effect.World = Matrix.CreateFromYawPitchRoll(0, 0, 0) *
                                   Matrix.CreateScale(gridSize.X, gridSize.Y, gridSize.Z) *
                                   Matrix.CreateTranslation(gridMargin.X, gridMargin.Y, gridMargin.Z) *
                                   camera.WorldRotation();
                    // Projection and view come from the shared camera, so the grid and the blocks
                    // from DrawModel share one view.
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;

                    effect.TextureEnabled = true;
                    effect.Texture = gridTexture;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws the 2D and 3D high-score titles and values as white text, all in one SpriteBatch
        /// pass.
        /// </summary>
        public void DrawHighScore()
        {
            //Draw high scores
            defaultSpriteBatch.Begin();
            defaultSpriteBatch.DrawString(defaultSpriteFont,
                                          uiString.highScore2DTitleMessage,
                                          uiString.highScore2DTitleMessagePosition,
                                          Color.White);
            defaultSpriteBatch.DrawString(defaultSpriteFont,
                                      uiString.highScore2DMessage,
                                      uiString.highScore2DMessagePosition,
                                      Color.White);

            defaultSpriteBatch.DrawString(defaultSpriteFont,
                                              uiString.highScore3DTitleMessage,
                                              uiString.highScore3DTitleMessagePosition,
                                              Color.White);
            defaultSpriteBatch.DrawString(defaultSpriteFont,
                                          uiString.highScore3DMessage,
                                          uiString.highScore3DMessagePosition,
                                          Color.White);
            defaultSpriteBatch.End();
        }

        //Draw the blocks
        public void DrawBlocks(GameField gameField)
        {
            // Holds the cell just read; None means empty and is skipped, so the texture index
            // below never sees 0.
            ShapeType shapeType;

            //iterate all blocks
            for (int x = 0; x < gameField.X; x++)
            {
                // For each column the two y loops together cover rows 0 to Y - 1: with Y = 20 the
                // first loop visits y = -19 to -11 and the second y = 0 down to -10, each row
                // once; with Y = 21 they give -20 to -11 and 0 to -10.
                for (int z = 0; z < gameField.Z; z++)
                {
                    //From position 1 to insight field
                    for (int y = 1 - gameField.Y; y < -(gameField.Y / 2); y++)
                    {
                        // The loop variable is the negated row, so row = -y and row 0 is read when
                        // y = 0.
                        shapeType = gameField.GetShape(x, -y, z);
                        //has block, draw, otherwise ignore
                        if (shapeType != ShapeType.None)
                        {
                            cubePosition.X = x * gameFieldBlockSize.X;
                            cubePosition.Y = y * gameFieldBlockSize.Y;
                            cubePosition.Z = z * gameFieldBlockSize.Z;

                            // The world Y is y * 4, so row 0 sits at 0 and row 5 at -20, and
                            // higher rows are drawn further down.
                            DrawModel(cubeModel, cubePosition, blockTextures[(int)shapeType - 1]);
                        }
                    }

                    //From top position to outside of field
                    for (int y = 0; y >= -(gameField.Y / 2); y--)
                    {
                        shapeType = gameField.GetShape(x, -y, z);
                        //has block, draw, otherwise ignore
                        if (shapeType != ShapeType.None)
                        {
                            cubePosition.X = x * gameFieldBlockSize.X;
                            cubePosition.Y = y * gameFieldBlockSize.Y;
                            cubePosition.Z = z * gameFieldBlockSize.Z;

                            DrawModel(cubeModel, cubePosition, blockTextures[(int)shapeType - 1]);
                        }
                    }
                }
            }
        }

        //Draw the given model
        public void DrawModel(Model model, Vector3 modelPosition, Texture2D texture)
        {
            //draw box model
            foreach (ModelMesh mesh in model.Meshes)
            {
                // Same effect setup as DrawGrid, except the scale and the white diffuse colour.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;

                    //Set the world matrix for texture, and depend on camera's 
                    //property to rotate the matrix and view
                    effect.World = Matrix.CreateFromYawPitchRoll(0, 0, 0) *
                                   Matrix.CreateScale(3.8F) *
                                   Matrix.CreateTranslation(modelPosition) *
                                   camera.WorldRotation();
                    effect.Projection = camera.projectionMatrix;
                    effect.View = camera.viewMatrix;
                    // Reset to white on each draw because the box model is shared with the grid.
                    effect.DiffuseColor = Color.White.ToVector3();

                    effect.TextureEnabled = true;
                    effect.Texture = texture;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draw next shape (2D) on upper right corner, in preview area.
        /// </summary>
        public void DrawNextShape(Shape nextShape)
        {
            defaultSpriteBatch.Begin();

            // Each block is placed relative to the preview anchor: a block at (3, 1) lands at x =
            // 768 + (3 - 2) * 24 = 792, y = 76 + 1 * 24 = 100, as a 24x24 tile taken from its
            // type's slot in blocksRectSrc.
            foreach (Block block in nextShape.Blocks)
            {
                defaultSpriteBatch.Draw(
                    blocksTexture, 
                    new Rectangle((int)gamePreviewPosition.X + (block.Position.X - 2) * (int)gamePreviewBlockSize.X,
                                  (int)gamePreviewPosition.Y + block.Position.Y * (int)gamePreviewBlockSize.Y,
                                  (int)gamePreviewBlockSize.X, (int)gamePreviewBlockSize.Y),
                    blocksRectSrc[(int)block.Type - 1],
                    Color.White);
            }
            defaultSpriteBatch.End();
        }

        /// <summary>
        /// Draw text below the preview area.
        /// </summary>
        public void DrawText(TitleMenu titleMenuState, int level, int clearedLines, int score)
        {
            defaultSpriteBatch.Begin();

            // Stays a single space for any state other than _2D or _3D, so the second line then
            // shows only the number.
            string typeText = " ";

            if (titleMenuState == TitleMenu._2D)
            {
                typeText = "Lines: ";
            }
            else if (titleMenuState == TitleMenu._3D)
            {
                typeText = "Faces: ";
            }

            // Level 3 with 12 lines and 450 points in 2D gives "Level: 3", "Lines: 12" and "Score:
            // 450" on three lines.
            string text = "Level: " + level + "\n" +
                           typeText + clearedLines + "\n" +
                           "Score: " + score;

            // A fixed pixel position that, unlike the other layout, does not scale with
            // screenRect.
            defaultSpriteBatch.DrawString(defaultSpriteFont, text,
                                          new Vector2(105, 85),
                                          Color.White);
            defaultSpriteBatch.End();
        }

        /// <summary>
        /// Draw game over text.
        /// </summary>
        public void DrawGameOver()
        {
            // Draws the game-over message and its helper line, with texts and positions taken from
            // uiString.
            defaultSpriteBatch.Begin();
            defaultSpriteBatch.DrawString(defaultSpriteFont,
                                          uiString.overMessage,
                                          uiString.overMessagePosition,
                                          Color.White);

            defaultSpriteBatch.DrawString(defaultSpriteFont,
                                              uiString.overHelperMessage,
                                              uiString.overHelperMessagePosition,
                                              Color.White);
            defaultSpriteBatch.End();
        }

        /// <summary>
        /// Draw pause text
        /// </summary>
        public void DrawPause()
        {
            // Draws the pause message and its helper line at the positions stored in uiString.
            defaultSpriteBatch.Begin();
            defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.pauseMessage, uiString.pauseMessagePosition, Color.White);
            defaultSpriteBatch.DrawString(defaultSpriteFont, uiString.pauseHelperMessage, uiString.pauseHelperMessagePosition, Color.White);
            defaultSpriteBatch.End();
        }

        /// <summary>
        /// Draw title by its texture.
        /// </summary>
        public void DrawTitle()
        {
            // Stretches the whole title texture into the rectangle computed in Load.
            defaultSpriteBatch.Begin();
            defaultSpriteBatch.Draw(titleTexture, titleRectDst, Color.White);
            defaultSpriteBatch.End();
        }
    }

    /// <summary>
    /// Current position of grid
    /// </summary>
    public enum GridPosition
    { 
        /// <summary>
        /// Selects one of the four face layouts in DrawGrid's switch.
        /// </summary>
        GRID2D,
        GRID3DXY,
        GRID3DXZ,
        GRID3DYZ
    }

    /// <summary>
    /// Current game state
    /// </summary>
    enum GameState
    {
        TITLE,
        RUNNING,
        HIGHEST,
        CREDIT
    }
}
