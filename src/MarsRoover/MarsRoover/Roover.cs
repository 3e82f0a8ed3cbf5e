/*
 * Builds the rover's mesh and six wheels. InitializeVertices writes an 8-vertex box for the body,
 * one for a tapered antenna, and one for each leg through CreateLeg. InitializeIndices turns each
 * 8-vertex group into 12 triangles with one shared corner pattern, so group k uses vertices k*8 to
 * k*8+7 and indices k*36 to k*36+35. The constructor hands both arrays to GameObject.Init and then
 * creates the Wheel children.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MarsRoover
{
    class Roover : GameObject
    {
        public Roover(GraphicsDevice graphics)
        {
            // Both array builders must run before Init, which sizes and fills the GPU buffers from
            // these arrays.
            InitializeVertices();
            InitializeIndices();
            Init(graphics);
            // The array is a Wheel[] held as GameObject[], so storing any other GameObject subtype
            // in it would throw ArrayTypeMismatchException.
            children = new Wheel[6];
            for(int i = 0; i < 6; ++i)
            {
                children[i] = new Wheel(graphics);
                // position.Y is still 0 here, so every wheel gets Y = 0 + 2 = 2; the body is
                // raised to 10 only after the loop, and all wheels keep X = 0 and Z = 0.
                children[i].position.Y = position.Y+2;
            }
            position.Y = 10;
            scale = 0.9f;
        }

        void InitializeVertices()
        {
            // 192 slots are allocated but the eight groups fill only entries 0 to 63; the rest
            // keep default values and no index refers to them. Vertices 0 to 3 form the top face
            // at y = 1.5 and 4 to 7 the bottom; within each four, bit 0 of the index picks the +x
            // side and bit 1 the +z side, the order every box in InitializeIndices relies on.
            vertices = new VertexPositionColor[192];
            // main
            vertices[0] = new VertexPositionColor(
                new Vector3(-2.5f, 1.5f, -4f), Color.LightGray);
            vertices[1] = new VertexPositionColor(
                new Vector3(2.5f, 1.5f, -4f), Color.LightGray);
            vertices[2] = new VertexPositionColor(
                new Vector3(-2.5f, 1.5f, 4f), Color.LightGray);
            vertices[3] = new VertexPositionColor(
                new Vector3(2.5f, 1.5f, 4f), Color.LightGray);
            vertices[4] = new VertexPositionColor(
                new Vector3(-2.5f, -1f, -4f), Color.Gray);
            vertices[5] = new VertexPositionColor(
                new Vector3(2.5f, -1f, -4f), Color.Gray);
            vertices[6] = new VertexPositionColor(
                new Vector3(-2.5f, -1f, 4f), Color.Gray);
            vertices[7] = new VertexPositionColor(
                new Vector3(2.5f, -1.05f, 4f), Color.Gray);
            // antena 1
            vertices[8] = new VertexPositionColor(
                new Vector3(1.05f, 10f, 2.45f), Color.DarkGray);
            vertices[9] = new VertexPositionColor(
                new Vector3(1.25f, 10f, 2.45f), Color.DarkGray);
            vertices[10] = new VertexPositionColor(
                new Vector3(1.05f, 10f, 2.65f), Color.DarkGray);
            vertices[11] = new VertexPositionColor(
                new Vector3(1.25f, 10f, 2.65f), Color.DarkGray);
            // The antenna base is a 0.3-wide square on the body's top face at y = 1.5, and the
            // square above is 0.2 wide at y = 10, so the post tapers.
            vertices[12] = new VertexPositionColor(
                new Vector3(1f, 1.5f, 2.4f), Color.DarkGray);
            vertices[13] = new VertexPositionColor(
                new Vector3(1.3f, 1.5f, 2.4f), Color.DarkGray);
            vertices[14] = new VertexPositionColor(
                new Vector3(1f, 1.5f, 2.7f), Color.DarkGray);
            vertices[15] = new VertexPositionColor(
                new Vector3(1.3f, 1.5f, 2.7f), Color.DarkGray);


            // legs
            CreateLeg(16, -2.5f, -3, -4.3f, -5.7f);
            // Each call fills 8 slots starting at its first argument, so the offsets 16, 24 and so
            // on are spaced 8 apart. Feet move from the side wall at x = -2.5 out to -4.3; front
            // and back feet spread from z = ±3 to ±5.7, while the middle foot keeps z = 0.
            CreateLeg(24, -2.5f, 0, -4.3f, 0f);
            CreateLeg(32, -2.5f, 3, -4.3f, 5.7f);

            // The +x legs mirror the three -x legs by flipping the sign of x and xTo.
            CreateLeg(40, 2.5f, -3, 4.3f, -5.7f);
            CreateLeg(48, 2.5f, 0, 4.3f, 0f);
            CreateLeg(56, 2.5f, 3, 4.3f, 5.7f);
        }
        /// <summary>
        /// Writes 8 vertices from index onward: a 0.4-wide square at y = 0 centred on (x, z) and a
        /// 0.4-wide square at y = -1.7 centred on (xTo, zTo). They use the body's corner order, so
        /// the shared index pattern forms a slanted prism. For example, CreateLeg(16, -2.5f, -3,
        /// -4.3f, -5.7f) puts the top corners at x -2.7/-2.3 and z -3.2/-2.8, and the foot around
        /// (-4.3, -1.7, -5.7). index is a local copy, so the caller's value is not advanced.
        /// </summary>
        void CreateLeg(int index, float x, float z, float xTo, float zTo)
        {
            vertices[index++] = new VertexPositionColor(
                new Vector3(x-0.2f, 0, z-0.2f), Color.Gray);
            vertices[index++] = new VertexPositionColor(
                new Vector3(x+0.2f, 0, z-0.2f), Color.Gray);
            vertices[index++] = new VertexPositionColor(
                new Vector3(x-0.2f, 0, z+0.2f), Color.Gray);
            vertices[index++] = new VertexPositionColor(
                new Vector3(x+0.2f, 0, z+0.2f), Color.Gray);
            vertices[index++] = new VertexPositionColor(
                new Vector3(xTo-0.2f, -1.7f, zTo-0.2f), Color.DarkGray);
            vertices[index++] = new VertexPositionColor(
                new Vector3(xTo+0.2f, -1.7f, zTo-0.2f), Color.DarkGray);
            vertices[index++] = new VertexPositionColor(
                new Vector3(xTo-0.2f, -1.7f, zTo+0.2f), Color.DarkGray);
            vertices[index++] = new VertexPositionColor(
                new Vector3(xTo+0.2f, -1.7f, zTo+0.2f), Color.DarkGray);
        }

        void InitializeIndices()
        {
            // Ten groups of 36 are reserved but only eight are written (slots 0 to 287). Slots 288
            // to 359 stay 0, so the last 24 of the 120 triangles Draw issues join vertex 0 to
            // itself and cover no area.
            indices = new short[36 * 10];
            // main
            indices[0] = 0;
            // Each box is six faces of two triangles: top (0,1,3)(0,2,3), bottom (4,5,7)(4,6,7),
            // then the z-min side from 0,1,5,4, the z-max side from 2,3,7,6, the x-max side from
            // 1,3,7,5 and the x-min side from 0,2,6,4.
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

            // antena
            indices[36] = 8;
            // The antenna repeats the body's 36 indices shifted by 8.
            indices[37] = 9;
            indices[38] = 11;
            indices[39] = 8;
            indices[40] = 10;
            indices[41] = 11;
            indices[42] = 12;
            indices[43] = 13;
            indices[44] = 15;
            indices[45] = 12;
            indices[46] = 14;
            indices[47] = 15;
            indices[48] = 8;
            indices[49] = 9;
            indices[50] = 13;
            indices[51] = 8;
            indices[52] = 12;
            indices[53] = 13;
            indices[54] = 10;
            indices[55] = 11;
            indices[56] = 15;
            indices[57] = 10;
            indices[58] = 14;
            indices[59] = 15;
            indices[60] = 9;
            indices[61] = 11;
            indices[62] = 15;
            indices[63] = 9;
            indices[64] = 13;
            indices[65] = 15;
            indices[66] = 8;
            indices[67] = 10;
            indices[68] = 14;
            indices[69] = 8;
            indices[70] = 12;
            indices[71] = 14;

            //legs
            for(int i = 2; i < 8; ++i)
            {
                // Groups 0 and 1 are written by hand above, so the loop starts at 2. Group i
                // applies the same pattern with offset i*8 at slot i*36: i = 2 covers vertices 16
                // to 23 and indices 72 to 107, and i = 7 ends at vertex 63 and index 287, well
                // inside short range.
                indices[i * 36] = (short)(i * 8);
                indices[i * 36 + 1] = (short)(i * 8 + 1);
                indices[i * 36 + 2] = (short)(i * 8 + 3);
                indices[i * 36 + 3] = (short)(i * 8);
                indices[i * 36 + 4] = (short)(i * 8 + 2);
                indices[i * 36 + 5] = (short)(i * 8 + 3);
                indices[i * 36 + 6] = (short)(i * 8 + 4);
                indices[i * 36 + 7] = (short)(i * 8 + 5);
                indices[i * 36 + 8] = (short)(i * 8 + 7);
                indices[i * 36 + 9] = (short)(i * 8 + 4);
                indices[i * 36 + 10] = (short)(i * 8 + 6);
                indices[i * 36 + 11] = (short)(i * 8 + 7);
                indices[i * 36 + 12] = (short)(i * 8);
                indices[i * 36 + 13] = (short)(i * 8 + 1);
                indices[i * 36 + 14] = (short)(i * 8 + 5);
                indices[i * 36 + 15] = (short)(i * 8);
                indices[i * 36 + 16] = (short)(i * 8 + 4);
                indices[i * 36 + 17] = (short)(i * 8 + 5);
                indices[i * 36 + 18] = (short)(i * 8 + 2);
                indices[i * 36 + 19] = (short)(i * 8 + 3);
                indices[i * 36 + 20] = (short)(i * 8 + 7);
                indices[i * 36 + 21] = (short)(i * 8 + 2);
                indices[i * 36 + 22] = (short)(i * 8 + 6);
                indices[i * 36 + 23] = (short)(i * 8 + 7);
                indices[i * 36 + 24] = (short)(i * 8 + 1);
                indices[i * 36 + 25] = (short)(i * 8 + 3);
                indices[i * 36 + 26] = (short)(i * 8 + 7);
                indices[i * 36 + 27] = (short)(i * 8 + 1);
                indices[i * 36 + 28] = (short)(i * 8 + 5);
                indices[i * 36 + 29] = (short)(i * 8 + 7);
                indices[i * 36 + 30] = (short)(i * 8);
                indices[i * 36 + 31] = (short)(i * 8 + 2);
                indices[i * 36 + 32] = (short)(i * 8 + 6);
                indices[i * 36 + 33] = (short)(i * 8);
                indices[i * 36 + 34] = (short)(i * 8 + 4);
                indices[i * 36 + 35] = (short)(i * 8 + 6);

            }
        }

    }
}
