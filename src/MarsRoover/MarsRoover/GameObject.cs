/*
 * Base for meshes built from colored vertices: a subclass fills vertices and indices, then calls
 * Init, which creates a BasicEffect and copies both arrays into GPU buffers. Draw later binds
 * those buffers and, under each effect pass, draws every three indices as one triangle. Draw does
 * not read position, rotation, scale or children.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace MarsRoover
{
    abstract class GameObject
    {
        GraphicsDevice graphics;
        VertexDeclaration vertexDeclaration;
        protected VertexPositionColor[] vertices;
        protected short[] indices;
        VertexBuffer vertexBuffer;
        IndexBuffer indexBuffer;
        public BasicEffect effect;

        public Vector3 position = Vector3.Zero;
        public Vector3 rotation = Vector3.Zero;
        public float scale = 1.0f;

        public GameObject[] children;

        public GameObject()
        {

        }

        /// <summary>
        /// Call only after vertices and indices are filled, because the buffer sizes come from
        /// their lengths; a null array here throws before any buffer exists.
        /// </summary>
        protected void Init(GraphicsDevice graphics)
        {
            this.graphics = graphics;
            effect = new BasicEffect(graphics);
            vertexDeclaration = VertexPositionColor.VertexDeclaration;
            vertexBuffer = new VertexBuffer(graphics, typeof(VertexPositionColor),
                vertices.Length, BufferUsage.WriteOnly);
            vertexBuffer.SetData(vertices);
            indexBuffer = new IndexBuffer(graphics, typeof(short),
                indices.Length, BufferUsage.WriteOnly);
            indexBuffer.SetData(indices);
        }

        public void Draw()
        {
            graphics.SetVertexBuffer(vertexBuffer);
            graphics.Indices = indexBuffer;

            // Each pass applies its state and then draws the whole mesh; primitiveCount is
            // indices.Length / 3, so the rover's 360 indices give 120 triangles.
            foreach(EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                graphics.DrawIndexedPrimitives(PrimitiveType.TriangleList, 
                    0, // baseVertex, 
                    0, // minVertexIndex, 
                    vertices.Length, // numVertices, 
                    0, // startIndex, 
                    indices.Length / 3); // primitiveCount
            }
        }

    }
}
