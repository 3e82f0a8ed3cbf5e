/*
 * Defines a hill as a truncated pyramid made of eight colored vertices and 36 indices. The base is
 * a 10×10 square at height 0 and the top is a 4×4 square at height 3. The constructor fills both
 * arrays and then calls Init with the graphics device. Game1 scales and positions the result.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MarsRoover
{
    class Hill : GameObject
    {
        public Hill(GraphicsDevice graphics)
        {
            // Vertices 0–3 are the base corners. Each hill's scale multiplies these sizes, so
            // scale 4 gives a base 40 wide and a height of 12.
            vertices = new VertexPositionColor[8];
            vertices[0] = new VertexPositionColor(new Vector3(-5, 0, -5), Color.OrangeRed);
            vertices[1] = new VertexPositionColor(new Vector3(5, 0, -5), Color.OrangeRed);
            vertices[2] = new VertexPositionColor(new Vector3(-5, 0, 5), Color.OrangeRed);
            vertices[3] = new VertexPositionColor(new Vector3(5, 0, 5), Color.OrangeRed);
            // Vertices 4–7 are the top corners, colored darker than the base. The colors shade
            // from base to top across each side.
            vertices[4] = new VertexPositionColor(new Vector3(-2, 3, -2), Color.Maroon);
            vertices[5] = new VertexPositionColor(new Vector3(2, 3, -2), Color.Maroon);
            vertices[6] = new VertexPositionColor(new Vector3(-2, 3, 2), Color.Maroon);
            vertices[7] = new VertexPositionColor(new Vector3(2, 3, 2), Color.Maroon);

            // The 36 indices form 12 triangles, two for each of the six faces.
            indices = new short[36];
            // The first two triangles cover the base, and the next two (from index 6) cover the
            // top.
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 3;
            indices[3] = 0;
            indices[4] = 2;
            indices[5] = 3;
            indices[6] = 4;
            indices[7] = 5;
            indices[8] = 7;
            indices[9] = 4;
            indices[10] = 6;
            indices[11] = 7;
            // The four remaining pairs cover the sides at z = −5, z = 5, x = 5 and x = −5. Each
            // side joins two base corners with the two top corners above them.
            indices[12] = 0;
            indices[13] = 1;
            indices[14] = 5;
            indices[15] = 0;
            indices[16] = 4;
            indices[17] = 5;
            indices[18] = 2;
            indices[19] = 3;
            indices[20] = 7;
            indices[21] = 2;
            indices[22] = 6;
            indices[23] = 7;
            indices[24] = 1;
            indices[25] = 3;
            indices[26] = 7;
            indices[27] = 1;
            indices[28] = 5;
            indices[29] = 7;
            indices[30] = 0;
            indices[31] = 2;
            indices[32] = 6;
            indices[33] = 0;
            indices[34] = 4;
            indices[35] = 6;
            // Init is called only after both arrays are filled.
            Init(graphics);
        }
    }
}
