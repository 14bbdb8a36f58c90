// Stand-in for XNA 3.1's GraphicsDevice.RenderState, which MonoGame does not have: each setter
// applies the matching XNA 4 state object to the device.
namespace Microsoft.Xna.Framework.Graphics
{
    public class RenderState
    {
        private readonly GraphicsDevice device;

        public RenderState(GraphicsDevice device)
        {
            this.device = device;
        }

        public CullMode CullMode
        {
            set
            {
                if (value == CullMode.None)
                    device.RasterizerState = RasterizerState.CullNone;
                else if (value == CullMode.CullClockwiseFace)
                    device.RasterizerState = RasterizerState.CullClockwise;
                else
                    device.RasterizerState = RasterizerState.CullCounterClockwise;
            }
        }

        public bool AlphaBlendEnable
        {
            set { device.BlendState = value ? BlendState.AlphaBlend : BlendState.Opaque; }
        }

        public bool DepthBufferEnable
        {
            set { device.DepthStencilState = value ? DepthStencilState.Default : DepthStencilState.None; }
        }

        // XNA 4 has no alpha test; with it off, nothing differs.
        public bool AlphaTestEnable
        {
            set { }
        }
    }

    public static class GraphicsDeviceRenderState
    {
        extension(GraphicsDevice device)
        {
            public RenderState RenderState
            {
                get { return new RenderState(device); }
            }
        }
    }
}
