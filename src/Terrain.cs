/*
 * Builds a textured heightmap terrain mesh and a finer collision height grid from one texture. It
 * lets a player raise or lower the ground where their view ray meets it, and it draws the mesh
 * with either BasicEffect or a custom shader. CreateTerrain reads one height per texel and fills
 * the vertices, the collision grid (terrainScaleFactor times denser), the triangle indices and
 * averaged normals. ModifyTerrain edits the vertex and collision arrays in place and sets
 * terrainChanged; Update then copies the vertex array to the GPU buffer. The mesh is built in grid
 * units, and Draw scales X and Z by terrainScaleFactor so the mesh lines up with the collision
 * grid.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    public class Terrain : GameObject
    {
        private Texture2D heightMapTexture;
        /// <summary>
        /// Heights indexed [x, z] in vertex units, one per heightmap texel.
        /// </summary>
        private float[,] vertexHeightData;
        public int vertexMapSize;
        /// <summary>
        /// A height for every world unit in X and Z, sized vertexMapSize * terrainScaleFactor per
        /// side, so world position (x, z) reads cell [(int)x, (int)z].
        /// </summary>
        public float[,] collisionHeightData;
        public int collisionMapSize;

        VertexBuffer vertexBuffer;
        VertexPositionNormalTexture[] vertices;
        VertexDeclaration vertexDeclaration;

        IndexBuffer meshIndexBuffer;
        int[] meshIndices;

        /// <summary>
        /// World units between neighbouring vertices in X and Z; Draw scales the mesh by it, and
        /// each vertex fills this many collision cells per axis.
        /// </summary>
        public int terrainScaleFactor = 8;
        /// <summary>
        /// Multiplies the red channel, so heights run from 0 to 255 at the current scale.
        /// </summary>
        private float terrainHeightScale = 1.0f;
        /// <summary>
        /// How many one-step ray advances ModifyTerrain tries before giving up.
        /// </summary>
        private int terrainModRange = 70;

        float[] materialDiffuse = { 0.7f, 0.7f, 0.7f, 0.7f };
        float[] materialSpecular = { 0.5f, 0.5f, 0.5f, 1.0f };
        /// <summary>
        /// Light data passed as a whole matrix to the shader's light parameters; the second light
        /// differs from this one only in the sign of its third value.
        /// </summary>
        Matrix lightInfo1 = new Matrix(256, 500, 256, 0, 
                                    0.3f, 0.3f, 0.3f, 0,
                                    1, 1, 1, 0,
                                    1, 1, 1, 0);
        Matrix lightInfo2 = new Matrix(256, 500, -256, 0, 
                                    0.3f, 0.3f, 0.3f, 0,
                                    1, 1, 1, 0,
                                    1, 1, 1, 0);

        /// <summary>
        /// Set by ModifyTerrain and read by Update to decide whether to copy vertices to the GPU.
        /// </summary>
        private bool terrainChanged = false;

        public Terrain()
        {
        }

        /// <summary>
        /// The heightmap must be loaded before CreateTerrain runs, because every array is sized
        /// from its height.
        /// </summary>
        public override void LoadContent(GraphicsDeviceManager graphics, ContentManager content)
        {
            effect = content.Load<Effect>("Shaders/ConsolidatedShaders");
            heightMapTexture = content.Load<Texture2D>("GameObjects/HeightMaps/height");
            textureList.Add(content.Load<Texture2D>("_textures/Wind Level Texture"));
            
            basicEffect = new BasicEffect(graphics.GraphicsDevice, null);          
            
            CreateTerrain(graphics);
        }

        private void CreateTerrain(GraphicsDeviceManager graphics)
        {
            // Only the texture height is read, so the grid is vertexMapSize by vertexMapSize.
            vertexMapSize = heightMapTexture.Height;
            // For example, a 128-texel map gives 1024 collision cells per side.
            collisionMapSize = vertexMapSize * terrainScaleFactor;
            vertexHeightData = new float[vertexMapSize, vertexMapSize];
            collisionHeightData = new float[collisionMapSize, collisionMapSize];
            int k = 0;
            float texScale = 1.0f / vertexMapSize;
            Color[] heights = new Color[vertexMapSize * vertexMapSize];
            // The texels come back row by row and k walks them in the same order as the loops, so
            // texel row i becomes vertex x = i and texel column j becomes z = j.
            heightMapTexture.GetData(heights);
            
            vertexDeclaration = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionNormalTexture.VertexElements);
            vertexBuffer = new VertexBuffer(graphics.GraphicsDevice, VertexPositionNormalTexture.SizeInBytes * vertexMapSize * vertexMapSize, ResourceUsage.None, ResourceManagementMode.Automatic);
            vertices = new VertexPositionNormalTexture[vertexMapSize * vertexMapSize];

            for (int i = 0; i < vertexMapSize; ++i)
            {
                for (int j = 0; j < vertexMapSize; ++j)
                {
                    // Only the red channel sets the height.
                    vertexHeightData[i, j] = heights[k].R * terrainHeightScale;
                    // Vertices are stored row by row at j + i * vertexMapSize, with position (i,
                    // height, j) in grid units.
                    vertices[j + i * vertexMapSize].Position = new Vector3(i, vertexHeightData[i, j], j);
                    // The normal is zeroed so the triangle normals summed later start from
                    // nothing.
                    vertices[j + i * vertexMapSize].Normal = new Vector3(0, 0, 0);
                    // Texture coordinates step by 1/vertexMapSize, so the last vertex reaches
                    // (size-1)/size, just short of 1.
                    vertices[j + i * vertexMapSize].TextureCoordinate = new Vector2(i * texScale, j * texScale);
                    ++k;
                    // Seeds the corner cell of each collision block; the next pass writes the same
                    // value there again at indexI = indexJ = 0.
                    collisionHeightData[i * terrainScaleFactor, j * terrainScaleFactor] = vertexHeightData[i, j];
                }
            }

            for (int i = 0; i < vertexMapSize; ++i)
            {
                for (int j = 0; j < vertexMapSize; ++j)
                {
                    float firstDx = 0.0f, firstDz = 0.0f;

                    // Forward slopes toward the next vertex in X and Z. At the last row or column
                    // the missing neighbour leaves that slope at zero, and the far corner stays
                    // flat in both.
                    if (i != (vertexMapSize - 1) && j != (vertexMapSize - 1))
                    {
                        firstDx = vertexHeightData[i + 1, j] - vertexHeightData[i, j];
                        firstDz = vertexHeightData[i, j + 1] - vertexHeightData[i, j];
                    }
                    else
                    {
                        if (i == (vertexMapSize - 1) && j != (vertexMapSize - 1))
                        {
                            firstDz = vertexHeightData[i, j + 1] - vertexHeightData[i, j];
                        }
                        else if (j == (vertexMapSize - 1) && i != (vertexMapSize - 1))
                        {
                            firstDx = vertexHeightData[i + 1, j] - vertexHeightData[i, j];
                        }
                    }

                    // Each vertex fills a terrainScaleFactor-square block starting at its own
                    // cell. The last row and column also fill full blocks, which is why the grid
                    // is vertexMapSize * terrainScaleFactor per side and not one less.
                    for (int indexI = 0; indexI < terrainScaleFactor; indexI++)
                    {
                        for (int indexJ = 0; indexJ < terrainScaleFactor; indexJ++)
                        {
                            float currentDx = (float)indexI / terrainScaleFactor;
                            float currentDz = (float)indexJ / terrainScaleFactor;

                            float tempH1 = vertexHeightData[i, j] + (currentDx * firstDx);
                            float tempH2 = vertexHeightData[i, j] + (currentDz * firstDz);

                            // Adds the two one-axis ramps, so each reaches its full slope at the
                            // next vertex. Example with scale 8, slopes dx=4 and dz=0 at
                            // indexI=4: h+2 + h - h = h+2.
                            collisionHeightData[i * terrainScaleFactor + indexI, j * terrainScaleFactor + indexJ] = tempH1 + tempH2 - vertexHeightData[i, j];
                        }
                    }
                }
            }
            
            // Two triangles of three indices per grid cell; for example, a 128 map has 127 * 127
            // cells, giving 96774 ints.
            meshIndexBuffer = new IndexBuffer(graphics.GraphicsDevice, sizeof(int) * (vertexMapSize - 1) * (vertexMapSize - 1) * 3 * 2, ResourceUsage.None, ResourceManagementMode.Automatic, IndexElementSize.ThirtyTwoBits);
            meshIndices = new int[(vertexMapSize - 1) * (vertexMapSize - 1) * 3 * 2];

            Vector3 normal = new Vector3();
            Vector3 edge1 = new Vector3();
            Vector3 edge2 = new Vector3();

            for (int i = 0; i < vertexMapSize - 1; ++i)
            {
                for (int j = 0; j < vertexMapSize - 1; ++j)
                {
                    // Cell (i, j) owns six consecutive slots starting at (j + i * (vertexMapSize -
                    // 1)) * 6; the first triangle is (i, j), (i, j+1), (i+1, j+1).
                    meshIndices[0 + ((j + i * (vertexMapSize - 1)) * 6)] = j + i * vertexMapSize;
                    meshIndices[1 + ((j + i * (vertexMapSize - 1)) * 6)] = j + 1 + (i) * vertexMapSize;
                    meshIndices[2 + ((j + i * (vertexMapSize - 1)) * 6)] = j + 1 + (i + 1) * vertexMapSize;
                    
                    // Crossing the second edge with the first points the normal upward (+Y) for
                    // the winding used; the other order flips the lighting.
                    edge1 = vertices[j + 1 + (i) * vertexMapSize].Position - vertices[j + i * vertexMapSize].Position;
                    edge2 = vertices[j + (i) * vertexMapSize].Position - vertices[j + 1 + (i + 1) * vertexMapSize].Position;
                    normal = Vector3.Cross(edge2, edge1);
                    normal.Normalize();

                    // Each unit face normal is added unweighted to its three corners; the final
                    // pass normalizes the sums, so each vertex normal points along the mean of its
                    // adjacent faces.
                    vertices[j + i * vertexMapSize].Normal += normal;
                    vertices[j + 1 + (i) * vertexMapSize].Normal += normal;
                    vertices[j + 1 + (i + 1) * vertexMapSize].Normal += normal;
                    
                    // The second triangle is (i+1, j), (i, j), (i+1, j+1); it shares the diagonal
                    // from (i, j) to (i+1, j+1) with the first.
                    meshIndices[3 + ((j + i * (vertexMapSize - 1)) * 6)] = j + (i + 1) * vertexMapSize;
                    meshIndices[4 + ((j + i * (vertexMapSize - 1)) * 6)] = j + i * vertexMapSize;
                    meshIndices[5 + ((j + i * (vertexMapSize - 1)) * 6)] = j + 1 + (i + 1) * vertexMapSize;
                    
                    edge1 = vertices[j + (i) * vertexMapSize].Position - vertices[j + (i + 1) * vertexMapSize].Position;
                    edge2 = vertices[j + (i + 1) * vertexMapSize].Position - vertices[j + 1 + (i + 1) * vertexMapSize].Position;
                    normal = Vector3.Cross(edge2, edge1);
                    normal.Normalize();

                    vertices[j + (i + 1) * vertexMapSize].Normal += normal;
                    vertices[j + (i) * vertexMapSize].Normal += normal;
                    vertices[j + 1 + (i + 1) * vertexMapSize].Normal += normal;
                }
            }

            // Turns each summed normal back into a unit vector.
            for (int i = 0; i < vertexMapSize * vertexMapSize; i++)
            {
                vertices[i].Normal.Normalize();
            }

            // Vertices and indices are uploaded here once; later edits reach the GPU through
            // Update.
            vertexBuffer.SetData<VertexPositionNormalTexture>(vertices);
            meshIndexBuffer.SetData<int>(meshIndices);
        }
        /// <summary>
        /// Marches from the player's position along their facing, one normal vector per step, for
        /// up to terrainModRange steps, and stops at the first point that lies below the collision
        /// height there.
        /// </summary>
        public void ModifyTerrain(float modFactor, GameObject player)
        {
            Vector3 rayPosition = player.mass.currentPosition;
            Vector3 rayDirection = player.mass.normalVector.GetVector();
            Vector3 tempNormal = new Vector3();
            Vector3 edge1 = new Vector3();
            Vector3 edge2 = new Vector3();

            int x = -1, z = -1;

            for (int i = 0; i < terrainModRange; i++)
            {
                rayPosition += rayDirection;

                // Points outside the collision grid are skipped but still use up a step, so the
                // ray can enter the map later on.
                if (rayPosition.X < 0 || rayPosition.X >= vertexMapSize * terrainScaleFactor
                    || rayPosition.Z >= vertexMapSize * terrainScaleFactor || rayPosition.Z < 0)
                    continue;

                // X and Z are non-negative here, so the int casts take the floor.
                if (rayPosition.Y < collisionHeightData[(int)rayPosition.X, (int)rayPosition.Z])
                {
                    // Converts a collision cell to a vertex index: X = 83.6 with scale 8 gives
                    // vertex 10.
                    x = (int)(rayPosition.X / terrainScaleFactor);
                    z = (int)(rayPosition.Z / terrainScaleFactor);
                    break;
                }
            }

            // x stays -1 when the ray never went below the ground, and then nothing is edited.
            if (x >= 0)
            {
                // Each unit of modFactor moves the vertex by 10 height units; a negative modFactor
                // lowers it.
                vertexHeightData[x, z] += 10 * modFactor;
                // Keeps the mesh vertex equal to the height array.
                vertices[z + x * vertexMapSize].Position.Y = vertexHeightData[x, z];
                // The collision cells that ramp from or to the edited vertex are built again as
                // CreateTerrain builds them, so walking and boulders meet the new ground.
                for (int i = Math.Max(x - 1, 0); i <= x; ++i)
                {
                    for (int j = Math.Max(z - 1, 0); j <= z; ++j)
                    {
                        // Applies the same edge rule as CreateTerrain: the slope toward a missing
                        // neighbour is zero.
                        float firstDx = (i != vertexMapSize - 1) ? vertexHeightData[i + 1, j] - vertexHeightData[i, j] : 0.0f;
                        float firstDz = (j != vertexMapSize - 1) ? vertexHeightData[i, j + 1] - vertexHeightData[i, j] : 0.0f;

                        for (int indexI = 0; indexI < terrainScaleFactor; indexI++)
                        {
                            for (int indexJ = 0; indexJ < terrainScaleFactor; indexJ++)
                            {
                                // Gives h + tx * dx + tz * dz, the same value CreateTerrain writes
                                // as tempH1 + tempH2 - h.
                                collisionHeightData[i * terrainScaleFactor + indexI, j * terrainScaleFactor + indexJ] = vertexHeightData[i, j]
                                    + ((float)indexI / terrainScaleFactor) * firstDx + ((float)indexJ / terrainScaleFactor) * firstDz;
                            }
                        }
                    }
                }
                // Clears the edited vertex's normal so it is rebuilt only from the faces summed
                // below.
                vertices[z + x * vertexMapSize].Normal = new Vector3(0, 0, 0);
                int minX = x - 1;
                int maxX = x + 1;
                int minZ = z - 1;
                int maxZ = z + 1;

                // Clamps the 3x3 vertex neighbourhood to the grid.
                if (maxX >= vertexMapSize) maxX = vertexMapSize - 1;
                if (minX < 0) minX = 0;
                if (maxZ >= vertexMapSize) maxZ = vertexMapSize - 1;
                if (minZ < 0) minZ = 0;

                // Walks the up to four grid cells that share the edited vertex, using the same
                // triangle split and cross order as CreateTerrain; at a map edge fewer cells
                // exist.
                for (int i = minX; i < maxX; ++i)
                {
                    for (int j = minZ; j < maxZ; ++j)
                    {
                        if ((i > x && j < z) || (i < x && j > z))
                            continue;

                        edge1 = vertices[j + 1 + (i) * vertexMapSize].Position - vertices[j + i * vertexMapSize].Position;
                        edge2 = vertices[j + (i) * vertexMapSize].Position - vertices[j + 1 + (i + 1) * vertexMapSize].Position;
                        tempNormal = Vector3.Cross(edge2, edge1);
                        tempNormal.Normalize();

                        vertices[j + i * vertexMapSize].Normal += tempNormal;
                        vertices[j + 1 + (i) * vertexMapSize].Normal += tempNormal;
                        vertices[j + 1 + (i + 1) * vertexMapSize].Normal += tempNormal;
                        
                        edge1 = vertices[j + (i) * vertexMapSize].Position - vertices[j + (i + 1) * vertexMapSize].Position;
                        edge2 = vertices[j + (i + 1) * vertexMapSize].Position - vertices[j + 1 + (i + 1) * vertexMapSize].Position;
                        tempNormal = Vector3.Cross(edge2, edge1);
                        tempNormal.Normalize();

                        vertices[j + (i + 1) * vertexMapSize].Normal += tempNormal;
                        vertices[j + (i) * vertexMapSize].Normal += tempNormal;
                        vertices[j + 1 + (i + 1) * vertexMapSize].Normal += tempNormal;
                    }
                }

                // Normalizes each vertex in the clamped 3x3 block around the edit.
                for (int i = minX; i <= maxX; ++i)
                {
                    for (int j = minZ; j <= maxZ; ++j)
                    {
                        vertices[j + i * vertexMapSize].Normal.Normalize();
                    }
                }

                // Tells Update to copy the changed vertex array into the vertex buffer.
                terrainChanged = true;
            }
            
        }
        private void AdjustHeightValueByBrush(int x, int z, float modFactor, int brushSize)
        {

        }
        /// <summary>
        /// Copies the whole vertex array, not just the edited part.
        /// </summary>
        public override void Update()
        {
            if (terrainChanged)
            {
                vertexBuffer.SetData<VertexPositionNormalTexture>(vertices);
            }
        }

        public override void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection)
        {
            // Binds the vertex layout, the vertex stream and the index buffer that both shader
            // paths draw from.
            graphicsDevice.VertexDeclaration = vertexDeclaration;
            graphicsDevice.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionNormalTexture.SizeInBytes);
            graphicsDevice.Indices = meshIndexBuffer;

            // Stretches the grid-unit mesh to world units in X and Z only, so world (x, z) lines
            // up with collision cell [x, z].
            Matrix worldMatrix = Matrix.CreateScale(new Vector3(terrainScaleFactor, 1, terrainScaleFactor));

            // A static flag picks BasicEffect or the custom shader.
            if (ElementalGame.ENABLE_BASIC_SHADERS)
            {
                basicEffect.Projection = matrixProjection;
                basicEffect.View = matrixModelView;
                basicEffect.World = worldMatrix;
                basicEffect.Texture = textureList[0];
                basicEffect.TextureEnabled = true;

                basicEffect.Begin();

                foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
                {
                    pass.Begin();

                    // Draws all vertexMapSize squared vertices as (size-1) squared times 2
                    // triangles, matching the index buffer.
                    graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, vertexMapSize * vertexMapSize, 0, (vertexMapSize - 1) * (vertexMapSize - 1) * 2);

                    pass.End();
                }

                basicEffect.End();
            }
            else
            {
                // World, view and projection are combined in XNA's row-vector order.
                effect.Parameters["coreWorldViewProj"].SetValue(worldMatrix * matrixModelView * matrixProjection);
                effect.Parameters["coreWorld"].SetValue(worldMatrix);
                // The inverse transpose keeps normals correct under the non-uniform X and Z scale.
                effect.Parameters["coreWorldInverseTranspose"].SetValue(Matrix.Transpose(Matrix.Invert(worldMatrix)));
                // The inverse of the view matrix gives the camera's world transform.
                effect.Parameters["coreViewInverse"].SetValue(Matrix.Invert(matrixModelView));
                effect.Parameters["coreShininess"].SetValue(70.0f);

                effect.Parameters["coreDiffuseTexture"].SetValue(textureList[0]);

                effect.Parameters["coreMaterialDiffuse"].SetValue(materialDiffuse);
                effect.Parameters["coreMaterialSpecular"].SetValue(materialSpecular);

                effect.Parameters["coreLight0"].SetValue(lightInfo1);
                effect.Parameters["coreLight1"].SetValue(lightInfo2);

                // The technique is looked up by name, so the loaded effect must contain it.
                effect.CurrentTechnique = effect.Techniques["coreTextured"];

                effect.Begin();

                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();

                    // Same triangle count as the BasicEffect path.
                    graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, vertexMapSize * vertexMapSize, 0, (vertexMapSize - 1) * (vertexMapSize - 1) * 2);

                    pass.End();
                }

                effect.End();
            }
            
        }
    }
}
