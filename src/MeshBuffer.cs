/*
 * Holds a mesh as a managed array of position-color-texture vertices plus 16-bit indices, filled
 * through SetVertexData and drawn as a triangle list straight from those arrays. Draw applies each
 * pass of the given effect with face culling turned off, then restores the device's previous
 * rasterizer state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Effect = Common.Effect;
using Matrix = Common.Matrix;

namespace CommonMonoGame
{
    public class MeshBuffer : Common.IMeshBuffer
    {
        VertexPositionColorTexture[] vertex;
        short[] indices;
        public VertexBuffer vb;
        GraphicsDevice dev;
        RasterizerState rasterizerState;
        public MeshBuffer(int vertexCount, ushort[] indices)
        {
            dev = FrameworkMonoGame.instance.gdImpl.impl;
            vertex = new VertexPositionColorTexture[vertexCount];
            this.indices = new short[indices.Length];
            // The cast keeps each 16-bit pattern, so an index of 40000 is stored as -25536.
            for (int i = 0; i < indices.Length; ++i)
                this.indices[i] = (short)indices[i];
            // This buffer is created but never filled or bound, and is disposed by DestroyMeshBuffer.
            // Drawing uses the managed vertex array.
            vb = new VertexBuffer(dev, typeof(VertexPositionColorTexture), vertexCount, BufferUsage.None);
            rasterizerState = new RasterizerState();
            rasterizerState.CullMode = CullMode.None;
        }

        void Common.IMeshBuffer.Draw(Common.Texture2D texture, Effect effect)
        {
            var effectimpl = ((EffectImpl)effect).impl;

            // Saved so the culling change doesn't carry over to later draws; an exception inside
            // the pass loop skips the restore.
            var oldRasterizerState = FrameworkMonoGame.instance.gdImpl.impl.RasterizerState;
            FrameworkMonoGame.instance.gdImpl.impl.RasterizerState = rasterizerState;

            foreach (var pass in effectimpl.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Set after Apply, which fills the slots from the effect's own texture parameters.
                dev.Textures[0] = texture != null ? ((Texture2DImpl)texture).impl : null;
                // Draws indices.Length / 3 triangles, so 6 indices give 2 triangles and any
                // leftover one or two indices are ignored.
                dev.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertex, 0, vertex.Length, indices, 0, indices.Length / 3);
            }
            FrameworkMonoGame.instance.gdImpl.impl.RasterizerState = oldRasterizerState;
        }

        void Common.IMeshBuffer.SetVertexData(Common.VertexData[] inData)
        {
            // Writes vertex i for each input item: more items than the vertex count throws
            // IndexOutOfRangeException, and fewer leave the remaining vertices unchanged.
            for (int i = 0; i < inData.Length; i++)
            {
                var pos = inData[i].pos;
                var color = inData[i].color;
                var uv = inData[i].uv;
                vertex[i] = new VertexPositionColorTexture(new Vector3(pos.X, pos.Y, pos.Z),
                                                                        new Color(color.R, color.G, color.B, color.A),
                                                                        new Vector2(uv.X, uv.Y));
            }
        }
    }
}
