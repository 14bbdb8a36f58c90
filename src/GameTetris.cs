using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Tetris
{
    /// <summary>
    /// Game loop owner: shows the title menu, runs one game in the mode chosen there, and keeps the
    /// best score for each mode. Everything is rebuilt by Initialize each time a mode is started
    /// from the menu.
    /// </summary>
    public class GameTetris : Microsoft.Xna.Framework.Game
    {
        // Drawing related 
        private DrawGraphics drawGraphics; 
        private GraphicsDeviceManager graphics;
        private ContentManager content;

        //Score File
        private ScoreFile scoreFile;
        //High scores
        int highScore2D = 0;
        int highScore3D = 0;

        // Sound related
        private AudioEngine audioEngine;
        private SoundBank soundBank;
        private WaveBank waveBank;

        //Load File
        private StorageDevice storageDevice;

        // Handling input related
        private HandleInputMenu handleInputMenu;
        private HandleInput2D handleInput2D;
        private HandleInput3D handleInput3D;
        private HandleInputCamera handleInputCamera;

        /// <summary>
        /// Index 0 holds the 2D best score and index 1 the 3D best score; ScoreFile reads and
        /// writes this list directly.
        /// </summary>
        public static List<int> HighScores = null; //Lists of high scores

        // Game related
        private GameField gameField;

        private GameState gameState;

        /// <summary>
        /// Static because the drawing and shape code read the chosen mode too; it picks 2D or 3D
        /// setup in Initialize, and which input and drawing path runs each frame.
        /// </summary>
        public static TitleMenu titleMenuState; //Contains the value of the state the menu is in

        private Shape currentShape;
        private Shape nextShape;

        private int score;
        private int level;
        private int clearedLines;

        private double lastFallTime;
        private double lastMoveTime;

        private bool isGameOver; // To tell if game is over
        private bool isGamePaused; // If game is paused
        /// <summary>
        /// Set when the shape can fall no further; the next shape is only spawned if the shape
        /// still collides on a later frame, so a last move or rotation can get it free.
        /// </summary>
        private bool hasShapeCollided; // So give shape time to move before it falls
        private bool isSoundOn; //Checks if sounds is on or off

        public GameTetris()
        {
            //Init
            graphics = new GraphicsDeviceManager(this);           
            content = new ContentManager(Services);
            Window.Title = "Tetris";
            storageDevice = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));

            //Sound related things
            audioEngine = new AudioEngine("Content/Sounds/Tetris.xgs"); 
            soundBank = new SoundBank(audioEngine, "Content/Sounds/Sound Bank.xsb"); 
            waveBank = new WaveBank(audioEngine, "Content/Sounds/Wave Bank.xwb");
            // Music starts in the constructor, so it plays on the title screen before any game
            // begins.
            soundBank.PlayCue("TetrisMetalSong");
            isSoundOn = true;
        }

        protected override void Initialize()
        {
            //DrawGraphics 
            drawGraphics = new DrawGraphics(graphics, content);

            lastFallTime = 0.0;
            lastMoveTime = 0.0;

            score = 0;
            level = 1;
            clearedLines = 0;

            hasShapeCollided = false; //shape has not yet collided

            isGameOver = false; //game is not over
            isGamePaused = false; //game is not paused

            // Initialize runs again each time a mode is chosen from the menu, so this resets the
            // score, level and field for a fresh game.
            if (titleMenuState == TitleMenu._2D) // If 2D mode is selected start 2D Initilization
            {
                Initialize2DField(); // Initiliaze Fields

                //Set First Person Camera Position
                drawGraphics.camera.SetCamera2D();

                //Matrixes
                drawGraphics.camera.SetCameraMatrix(graphics);
            }
            else if (titleMenuState == TitleMenu._3D) //If 3D mode is selected start 3D Initilization
            {
                Initialize3DField(); //Initialize Fields

                //Set First Person Camera Position
                drawGraphics.camera.SetCamera3D();

                //Matrixes
                drawGraphics.camera.SetCameraMatrix(graphics);
            }

            //------------------------------------

            //Score Files
            HighScores = new List<int>();
            scoreFile = new ScoreFile(storageDevice);
            HighScores.Add(highScore2D); //Add scores when load
            HighScores.Add(highScore3D); 
            scoreFile.LoadHighScores(); //Load the scores
            highScore2D = HighScores[0]; //Put scores in respective fields
            highScore3D = HighScores[1]; //Put scores in respective fields

            //HandleInput
            handleInput2D = new HandleInput2D();
            handleInput3D = new HandleInput3D();
            handleInputMenu = new HandleInputMenu();
            handleInputCamera = new HandleInputCamera(drawGraphics.camera, graphics);
            //------------------------------------
            base.Initialize(); // Done Initializing 
        }

        protected override void LoadContent()
        {
            drawGraphics.Load(highScore2D, highScore3D); //Load Content (Shapes)
        }

        protected override void Update(GameTime gameTime)
        {
            //Turn off sound if sound is off
            if (isSoundOn == false)
            {
                // MonoGame's SoundBank.Dispose leaves its cues playing, so they are stopped here.
                audioEngine.GetCategory("Global").Stop(AudioStopOptions.Immediate);
                soundBank.Dispose();
            }
            else if (soundBank.IsDisposed == true)
            {
                soundBank = new SoundBank(audioEngine, "Content/Sounds/Sound Bank.xsb");
                soundBank.PlayCue("TetrisMetalSong");
            }
            //Update Controllers 
            handleInput2D.UpdateCurrent();
            handleInput3D.UpdateCurrent();
            handleInputMenu.UpdateCurrent();
            handleInputCamera.UpdateCurrent();
            //---------------

            if (gameState == GameState.TITLE) //Execute Title 
            {
                MenuInput();
            }
            else if (gameState == GameState.RUNNING) //If game is not on title it is on "running"
            {
                // Escape or Back leaves the game at once, even while paused or after game over.
                if(handleInput2D.MenuBack == true || handleInput3D.MenuBack == true) //Get out of game
                {
                    gameState = GameState.TITLE;
                    if (soundBank.IsDisposed == false)
                    {
                        soundBank.PlayCue("TetrisMenuBack");
                    }
                }
                if (isGameOver == true || isGamePaused == true) //If the game is either paused or overded
                {
                    if (isGameOver == true)
                    {
                        if (handleInput2D.Enter == true || handleInput3D.Enter == true)
                        {
                            gameState = GameState.TITLE;
                            if (soundBank.IsDisposed == false)
                            {
                                soundBank.PlayCue("TetrisMenuAdvance");
                            }
                        }
                    }
                    if (isGamePaused == true)
                    {
                        if (handleInput2D.Enter == true || handleInput3D.Enter == true)
                        {
                            isGamePaused = false;
                            if (soundBank.IsDisposed == false)
                            {
                                soundBank.PlayCue("TetrisMenuBack");
                            }
                        }
                    }
                }
                else
                {
                    if (handleInput2D.Enter == true || handleInput3D.Enter == true)
                    {
                        isGamePaused = true;
                        if (soundBank.IsDisposed == false)
                        {
                            soundBank.PlayCue("TetrisMenuBack");
                        }
                    }
                    //Accumulate measurements
                    lastMoveTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                    lastFallTime += gameTime.ElapsedGameTime.TotalMilliseconds;

                    if (titleMenuState == TitleMenu._2D) //If 2d mode is true
                    {
                        CheckStateInput2D(); //Check Input of Keyboard

                        if (score > highScore2D)//Record High scores
                        {
                            HighScores[0] = score;

                            highScore2D = score; //Store Highscores

                            // The file is saved every frame the score sets a new record, not just
                            // once at game over.
                            scoreFile.SaveHighScores(); //Put HighScores In File 

                            drawGraphics.uiString.RefreshHighScore(highScore2D, highScore3D); //Refresh the High Score
                        }
                    }
                    else if (titleMenuState == TitleMenu._3D) //If 3D mode is true
                    {
                        CheckStateInput3D(); //Check Input fo Keyboard

                        if (score > highScore3D)//Record High scores
                        {
                            HighScores[1] = score;

                            highScore3D = score; //Store Highscores

                            scoreFile.SaveHighScores(); //Put HighScores In File 

                            drawGraphics.uiString.RefreshHighScore(highScore2D, highScore3D); //Refresh the High Score
                        }
                    }

                    //Check whether the gameField has been updated for the next shape
                    if (hasShapeCollided == true && gameField.WillCollide(currentShape) == true)
                    {
                        int cleared = gameField.RemoveClearedFaces();

                        if (cleared > 0)
                        {
                            // Logic for increasing the clearedLines and levels
                            score += (cleared * (level + 1)) + (cleared * (level + 1) * 8 / 10);
                            clearedLines += cleared;

                            // The level goes up once clearedLines exceeds level*10, for example
                            // from 1 to 2 when the 11th line is cleared, and never rises by more
                            // than one per clear.
                            if ((clearedLines - (level * 10)) > 0)
                            {
                                level++;
                            }
                            if (soundBank.IsDisposed == false)
                            {
                                soundBank.PlayCue("TetrisLineCleared");
                            }
                        }

                        hasShapeCollided = false;

                        currentShape = nextShape;
                        nextShape = Shape.CreateRandomShape(); // Create a random next shape, to coincide with the display
                        nextShape.ToCenter(titleMenuState); //Put on center to render

                        //If the new shape collides immediately than it is game over
                        if (gameField.AddShape(currentShape) == true)
                        {
                            isGameOver = true;
                            if (soundBank.IsDisposed == false)
                            {
                                soundBank.PlayCue("TetrisGameOver");
                            }
                        }
                    }

                    // Time passed since last time the shape moved (fell)
                    if (lastFallTime > 1000 - (100 * level))
                    {
                        gameField.Fall(currentShape);
                        hasShapeCollided = gameField.WillCollide(currentShape);

                        lastFallTime = 0;
                    }
                }
            }
            else if (gameState == GameState.HIGHEST) //IF not in other modes game is in high score "HIGHEST"
            {
                if (handleInputMenu.MenuBack)
                {
                    gameState = GameState.TITLE;
                    if (soundBank.IsDisposed == false)
                    {
                        soundBank.PlayCue("TetrisMenuBack");
                    }
                }
            }

            //Update Controllers 
            handleInputMenu.UpdateLast();
            handleInput2D.UpdateLast();
            handleInput3D.UpdateLast();
            handleInputCamera.UpdateLast();
            //---------
            base.Update(gameTime); //Done Updating 
        }

        protected override void Draw(GameTime gameTime)
        {
            //Clear the Game for another round
            graphics.GraphicsDevice.Clear(Color.Black);

            //Rendering Settings Declarations
            RenderState renderState = graphics.GraphicsDevice.RenderState;

            // Culling is off so block faces show from any camera angle in 3D mode.
            renderState.CullMode = CullMode.None;
            renderState.AlphaBlendEnable = false;
            renderState.DepthBufferEnable = true;
            renderState.AlphaTestEnable = false;

            if (gameState == GameState.TITLE) //Draw Title
            {
               drawGraphics.DrawTitle();
               drawGraphics.DrawMenu(isSoundOn);
            }
            else if (gameState == GameState.RUNNING) //Draw game if gameState is running
            {
                if (titleMenuState == TitleMenu._2D)
                    drawGraphics.DrawGrid(GridPosition.GRID2D);
                else if (titleMenuState == TitleMenu._3D)
                {
                    drawGraphics.DrawGrid(GridPosition.GRID3DXY);
                    drawGraphics.DrawGrid(GridPosition.GRID3DXZ);
                    drawGraphics.DrawGrid(GridPosition.GRID3DYZ);
                }

                drawGraphics.DrawBlocks(gameField);
                drawGraphics.DrawNextShape(nextShape);

                drawGraphics.DrawText(titleMenuState, level, clearedLines, score);


                if (isGameOver == true)
                {
                    drawGraphics.DrawGameOver(); //Game Over UI
                }
                if (isGamePaused == true)
                {
                    drawGraphics.DrawPause(); //Pause UI
                }
            }
            else if (gameState == GameState.HIGHEST) //Draw High Score if gameState is Highest
            {
               drawGraphics.DrawHighScore();
            }

            //Done and on to next round 
            base.Draw(gameTime);
        }

        private void CheckStateInput2D()
        {
            if (handleInput2D.Rotate)// Rotate Around Z
            {
                currentShape = gameField.RotateRight(currentShape, ShapeRotation.Z);
            }
            // Sideways moves repeat no faster than every 80 ms while the key is held; left and
            // right share one timer, so in a given frame only the first of them moves.
            if (lastMoveTime > 80 && handleInput2D.MoveLeft) // if last moved more than 80 ms ago
            {
                lastMoveTime = 0;

                //Move to left
                gameField.MoveLeft(currentShape);
            }
            if (lastMoveTime > 80 && handleInput2D.MoveRight) // if last moved more than 80 ms ago
            {
                lastMoveTime = 0;

                // Move to right
                gameField.MoveRight(currentShape);
            }
            // Fall is not throttled, so holding down drops one step every frame.
            if (handleInput2D.Fall) //Fall
            {
                gameField.Fall(currentShape);
            }
        }

        private void CheckStateInput3D()
        {
            //Set Camera 
            handleInputCamera.CameraSet();
            //-----------------------------------
            if (handleInput3D.RotateZ)
            {
                currentShape = gameField.RotateRight(currentShape, ShapeRotation.Z);
            }
            if (handleInput3D.RotateY)
            {
                currentShape = gameField.RotateRight(currentShape, ShapeRotation.Y);
            }
            if (handleInput3D.RotateX)
            {
                currentShape = gameField.RotateRight(currentShape, ShapeRotation.X);
            }
            if (lastMoveTime > 80 && handleInput3D.MoveUp)
            {
                lastMoveTime = 0;

                gameField.MoveUp(currentShape);
            }
            if (lastMoveTime > 80 && handleInput3D.MoveDown)
            {
                lastMoveTime = 0;

                gameField.MoveDown(currentShape);
            }
            if (lastMoveTime > 80 && handleInput3D.MoveLeft)
            {
                lastMoveTime = 0;

                gameField.MoveLeft(currentShape);
            }
            if (lastMoveTime > 80 && handleInput3D.MoveRight)
            {
                lastMoveTime = 0;

                gameField.MoveRight(currentShape);
            }
            if (handleInput3D.Fall)
            {
                gameField.Fall(currentShape);
            }

        }


        /// <summary>
        /// The 2D field is 10 wide, 20 high and 1 deep.
        /// </summary>
        private void Initialize2DField()
        {
            // Set up a 10x20 game Field
            gameField = new GameField(10, 20, 1);

            // Attach the first shape we are going to play with
            currentShape = Shape.CreateRandomShape();
            nextShape = Shape.CreateRandomShape();

            currentShape.ToCenter(TitleMenu._2D);
            nextShape.ToCenter(TitleMenu._2D);

            gameField.AddShape(currentShape);
        }

        private void Initialize3DField()
        {
            //Set up a 6x12x6 game Field
            gameField = new GameField(6,12,6);

            //Attach the first shape we are going to play with
            currentShape = Shape.CreateRandomShape();
            nextShape = Shape.CreateRandomShape();

            currentShape.ToCenter(TitleMenu._3D);
            nextShape.ToCenter(TitleMenu._3D);

            gameField.AddShape(currentShape);
        }

        //Takes Input From Title Menu
        private void MenuInput()
        {
            if (handleInputMenu.Up) //If Key Is Pushed The States of Menu Selection Is Incremented or Decremented
            {
                // Menu selection is clamped to the first and last entries and does not wrap.
                if (titleMenuState > TitleMenu._2D)
                    titleMenuState = (TitleMenu)(((int)titleMenuState) - 1);

            }
            if (handleInputMenu.Down)
            {
                if (titleMenuState < TitleMenu.EXIT)
                    titleMenuState = (TitleMenu)(((int)titleMenuState) + 1);
            }
            if (handleInputMenu.MenuBack) //Leave Game
            {
                this.Exit();
            }
            if (handleInputMenu.Enter) //Do Action of State
            {
                switch (titleMenuState)
                {
                    case TitleMenu._2D: //Contrl 2D Mode
                        Initialize();
                        gameState = GameState.RUNNING;
                        if (soundBank.IsDisposed == false)
                        {
                            soundBank.PlayCue("TetrisMenuAdvance");
                        }
                        break;
                    case TitleMenu._3D: //Control 3D Mode
                        Initialize();
                        gameState = GameState.RUNNING;
                        if (soundBank.IsDisposed == false)
                        {
                            soundBank.PlayCue("TetrisMenuAdvance");
                        }
                        break;
                    case TitleMenu.CREDIT:
                        // no functionality
                        break;
                    // Only flips the flag; Update disposes or rebuilds the sound bank on the next
                    // frame.
                    case TitleMenu.SOUND:
                        isSoundOn = !(isSoundOn);
                        break;
                    case TitleMenu.EXIT:
                        this.Exit();
                        break;
                    case TitleMenu.HIGHEST:
                        gameState = GameState.HIGHEST;
                        break;
                }
            }
        }

    }
}
