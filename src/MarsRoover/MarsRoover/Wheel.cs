/*
 * Builds an eight-sided wheel lying along the x axis: two octagon rings of radius 3 at x = -1.5
 * and x = 1.5. Each ring is closed by a fan of triangles around a white centre vertex, and the two
 * rings are joined by a band of side quads. The constructor fills both arrays before
 * GameObject.Init uploads them, then sets scale to 0.6.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MarsRoover
{
    class Wheel : GameObject
    {
        public Wheel(GraphicsDevice graphics)
        {
            InitializeVertices();
            InitializeIndices();
            Init(graphics);
            scale = 0.6f;
        }

        void InitializeVertices()
        {
            // Ring vertex k (0 to 7) sits at angle k·45° in the yz-plane, starting at +y and
            // turning toward +z. 2.1 approximates 3·sin 45° ≈ 2.12, so the diagonal points lie
            // close to the radius-3 circle. Vertices 8 to 15 repeat the ring at x = 1.5, so vertex
            // k+8 faces vertex k.
            vertices = new VertexPositionColor[18];
            // cylenders
            vertices[0] = new VertexPositionColor(
                new Vector3(-1.5f, 3, 0), Color.Gray);
            vertices[1] = new VertexPositionColor(
                new Vector3(-1.5f, 2.1f, 2.1f), Color.Gray);
            vertices[2] = new VertexPositionColor(
                new Vector3(-1.5f, 0, 3), Color.Gray);
            vertices[3] = new VertexPositionColor(
                new Vector3(-1.5f, -2.1f, 2.1f), Color.Gray);
            vertices[4] = new VertexPositionColor(
                new Vector3(-1.5f, -3, 0), Color.Gray);
            vertices[5] = new VertexPositionColor(
                new Vector3(-1.5f, -2.1f, -2.1f), Color.Gray);
            vertices[6] = new VertexPositionColor(
                new Vector3(-1.5f, 0, -3), Color.Gray);
            vertices[7] = new VertexPositionColor(
                new Vector3(-1.5f, 2.1f, -2.1f), Color.Gray);
            vertices[8] = new VertexPositionColor(
                new Vector3(1.5f, 3, 0), Color.Gray);
            vertices[9] = new VertexPositionColor(
                new Vector3(1.5f, 2.1f, 2.1f), Color.Gray);
            vertices[10] = new VertexPositionColor(
                new Vector3(1.5f, 0, 3), Color.Gray);
            vertices[11] = new VertexPositionColor(
                new Vector3(1.5f, -2.1f, 2.1f), Color.Gray);
            vertices[12] = new VertexPositionColor(
                new Vector3(1.5f, -3, 0), Color.Gray);
            vertices[13] = new VertexPositionColor(
                new Vector3(1.5f, -2.1f, -2.1f), Color.Gray);
            vertices[14] = new VertexPositionColor(
                new Vector3(1.5f, 0, -3), Color.Gray);
            vertices[15] = new VertexPositionColor(
                new Vector3(1.5f, 2.1f, -2.1f), Color.Gray);
            // centers
            vertices[16] = new VertexPositionColor(
                new Vector3(-1.5f, 0, 0), Color.White);
            // The centres are the fan hubs: 16 for the -x cap and 17 for the +x cap.
            vertices[17] = new VertexPositionColor(
                new Vector3(1.5f, 0, 0), Color.White);

        }

        void InitializeIndices()
        {
            // 96 = 3 indices × 4 triangles per segment × 8 segments. Each of the 8 ring edges gets
            // one cap triangle at each end and two side triangles, 32 triangles in total.
            indices = new short[3*4*8];
            // The cap at x = -1.5 uses triangle (16, k, k+1) for each edge, and the eighth
            // triangle wraps from 7 back to 0 to close the fan.
            indices[0] = 16;
            indices[1] = 0;
            indices[2] = 1;
            indices[3] = 16;
            indices[4] = 1;
            indices[5] = 2;
            indices[6] = 16;
            indices[7] = 2;
            indices[8] = 3;
            indices[9] = 16;
            indices[10] = 3;
            indices[11] = 4;
            indices[12] = 16;
            indices[13] = 4;
            indices[14] = 5;
            indices[15] = 16;
            indices[16] = 5;
            indices[17] = 6;
            indices[18] = 16;
            indices[19] = 6;
            indices[20] = 7;
            indices[21] = 16;
            indices[22] = 7;
            indices[23] = 0;
            // The cap at x = 1.5 uses hub 17 with ring 8 to 15 in the same order, and its last
            // triangle wraps from 15 back to 8.
            indices[24] = 17;
            indices[25] = 8;
            indices[26] = 9;
            indices[27] = 17;
            indices[28] = 9;
            indices[29] = 10;
            indices[30] = 17;
            indices[31] = 10;
            indices[32] = 11;
            indices[33] = 17;
            indices[34] = 11;
            indices[35] = 12;
            indices[36] = 17;
            indices[37] = 12;
            indices[38] = 13;
            indices[39] = 17;
            indices[40] = 13;
            indices[41] = 14;
            indices[42] = 17;
            indices[43] = 14;
            indices[44] = 15;
            indices[45] = 17;
            indices[46] = 15;
            indices[47] = 8;
            // In the side band, edge k becomes the quad k, k+1, k+9, k+8, split into (k, k+8, k+9)
            // and (k, k+1, k+9); for example, k = 2 gives (2,10,11) and (2,3,11).
            indices[48] = 0;
            indices[49] = 8;
            indices[50] = 9;
            indices[51] = 0;
            indices[52] = 1;
            indices[53] = 9;
            indices[54] = 1;
            indices[55] = 9;
            indices[56] = 10;
            indices[57] = 1;
            indices[58] = 2;
            indices[59] = 10;
            indices[60] = 2;
            indices[61] = 10;
            indices[62] = 11;
            indices[63] = 2;
            indices[64] = 3;
            indices[65] = 11;
            indices[66] = 3;
            indices[67] = 11;
            indices[68] = 12;
            indices[69] = 3;
            indices[70] = 4;
            indices[71] = 12;
            indices[72] = 4;
            indices[73] = 12;
            indices[74] = 13;
            indices[75] = 4;
            indices[76] = 5;
            indices[77] = 13;
            indices[78] = 5;
            indices[79] = 13;
            indices[80] = 14;
            indices[81] = 5;
            indices[82] = 6;
            indices[83] = 14;
            indices[84] = 6;
            indices[85] = 14;
            indices[86] = 15;
            indices[87] = 6;
            indices[88] = 7;
            indices[89] = 15;
            // The last segment wraps, pairing 7 with 0 and 15 with 8, which gives (7,15,8) and
            // (7,0,8).
            indices[90] = 7;
            indices[91] = 15;
            indices[92] = 8;
            indices[93] = 7;
            indices[94] = 0;
            indices[95] = 8;

        }
    }
}
