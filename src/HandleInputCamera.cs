/*
 * Lets numpad keys steer the Camera shared with the renderer; GameTetris passes in
 * drawGraphics.camera, so changes here show up in the next draw. CameraSet switches between two
 * fixed viewpoints on a fresh press and rebuilds the matrices, while ChangeCamera and RotateCamera
 * adjust position or rotation angles by a fixed step for every frame a key is held.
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
    public class HandleInputCamera : HandleInput
    {
        //Variables To Control Camera Responses To Input
        Camera camera;
        GraphicsDeviceManager graphics;

        //Constructor
        public HandleInputCamera(Camera cameraIn, GraphicsDeviceManager graphicsIn)
            : base()
        {
            //init
            camera = cameraIn;
            graphics = graphicsIn;
            // Both keyboard snapshots come from construction time, so a numpad key already held
            // then is not taken as a press here.
            CameraSet();
        }

        //Changes position of Camera
        public void ChangeCamera()
        {
            if (currentKeyboardState.IsKeyDown(Keys.NumPad4))
            {
                // Only position changes; viewMatrix is built from position in
                // Camera.SetCameraMatrix, so the view follows only once that is called again.
                camera.position.X += 1;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad7))
            {
                camera.position.X -= 1;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad5))
            {
                camera.position.Y += 1;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad8))
            {
                camera.position.Y -= 1;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad6))
            {
                camera.position.Z += 1;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad9))
            {
                camera.position.Z -= 1;
            }
        }

        //Rotates the Camera
        public void RotateCamera()
        {
            if (currentKeyboardState.IsKeyDown(Keys.NumPad4))
            {
                // Angles are radians fed to Matrix.CreateRotationX/Y/Z in WorldRotation; holding
                // NumPad4 for 10 frames adds 1.0 to rotateX.
                camera.rotateX += .1f;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad7))
            {
                camera.rotateX -= .1f;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad5))
            {
                camera.rotateY += .1f;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad8))
            {
                camera.rotateY -= .1f;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad6))
            {
                camera.rotateZ += .1f;
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad9))
            {
                camera.rotateZ -= .1f;
            }
        }

        public void CameraSet()
        {
            if (currentKeyboardState.IsKeyDown(Keys.NumPad4) && lastKeyboardState.IsKeyUp(Keys.NumPad4))
            {
                camera.SetCamera3D();
                // Rebuilding is needed because SetCamera3D only writes position and lookAt;
                // without it the view matrix would keep the old viewpoint.
                camera.SetCameraMatrix(graphics);
            }
            if (currentKeyboardState.IsKeyDown(Keys.NumPad5) && lastKeyboardState.IsKeyUp(Keys.NumPad5))
            {
                camera.SetCamera3DB();
                camera.SetCameraMatrix(graphics);
            }
        }
    }
}
