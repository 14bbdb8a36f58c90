using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Tetris
{
    public class Camera
    {
        public Vector3 position;
        public Vector3 lookAt;

        public Matrix projectionMatrix;
        public Matrix viewMatrix;

        public float rotateX;
        public float rotateY;
        public float rotateZ;


            /// <summary>
            /// All three rotations begin at zero, so WorldRotation starts as the identity matrix.
            /// </summary>
            public Camera()
            {
                //Init
                rotateX = 0;
                rotateY = 0;
                rotateZ = 0;
            }

        // Camera settings for centered view for shapes (2D)
        public void SetCamera2D()
        {
            // The camera looks straight along Z at the same X and Y, so the 2D field is seen
            // face-on without skew.
            position = new Vector3(20, -40, 110);
            lookAt = new Vector3(20, -40, 0);
        }

        // Camera settings for centered view for shapes (3D)
        public void SetCamera3D()
        {
            position = new Vector3(25,45,80);
            lookAt = new Vector3(0, -20, 0);
        }

        // Camera settings for birds eye view for shapes (3D)
        public void SetCamera3DB()
        {
            position = new Vector3(25,100,20);
            lookAt = new Vector3(0, -20, 0);
        }

        /// <summary>
        /// Must be called again after position or lookAt change; otherwise the view matrix keeps
        /// the old view.
        /// </summary>
        public void SetCameraMatrix(GraphicsDeviceManager graphics)
        {
            // Matrixes for the Camera
            viewMatrix = Matrix.CreateLookAt(position, lookAt, Vector3.Up);   // "Up" is Y axis
            // A 45 degree field of view, the viewport's aspect ratio and depth from 1 to 10000.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), graphics.GraphicsDevice.Viewport.AspectRatio, 1, 10000);
        }

        // This function will be used to rotate the model around itself
        public Matrix WorldRotation()
        {
            // Create a Rotation Matrix for each of the X, Y and Z axis and then multiply the 3 Rotation matricies.
            return Matrix.CreateRotationX(rotateX) * Matrix.CreateRotationY(rotateY) * Matrix.CreateRotationZ(rotateZ);
        }
    }
}
