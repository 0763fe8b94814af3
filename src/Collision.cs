/*
 * Keeps simulated objects inside a cubic world and resolves contacts among particles, players and
 * terrain once per frame. A three-dimensional grid with one cell per terrainScale units on each
 * axis records the id of the particle whose position falls in each cell. The constructor writes
 * every particle into it once, and each Update rewrites only the moving ones. Update first clamps
 * every position into the world box, which keeps the grid indices in range. It then runs the
 * contact passes, which may stop particles, change player health or manna, or move players onto
 * the ground, and finally lets the object library advance its objects.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ElementalGame
{
    public class Collision
    {
        /// <summary>
        /// Grid of particle ids indexed by position divided by terrainScale on X, Y and Z. A cell
        /// shared by several particles keeps the id written last, in the order air, earth, water
        /// and then the static lists.
        /// </summary>
        uint[, ,] lookupMap;
        /// <summary>
        /// Cells per axis, taken from the terrain's vertex map size; mapSize * terrainScale is the
        /// world's extent on each axis.
        /// </summary>
        int mapSize;
        int terrainScale;

        public Collision( ObjectLibrary objectLibrary )
        {
            mapSize = objectLibrary.terrain.vertexMapSize;
            terrainScale = objectLibrary.terrain.terrainScaleFactor;
            lookupMap = new uint[mapSize, mapSize,mapSize];

            // Every cell starts at 0 before any particle id is written.
            for (int i = 0; i < mapSize; i++)
            {
                for (int j = 0; j < mapSize; j++)
                {
                    for (int k = 0; k < mapSize; k++)
                    {
                        lookupMap[i, j, k] = 0;
                    }
                }
            }

            // Passing true writes static particles as well. Only this first pass does so, because
            // Update passes false and static particles are not rewritten afterwards.
            UpdateParticles( objectLibrary ,true);
        }

        /// <summary>
        /// Maps each particle to its cell by truncating each coordinate to an int and then
        /// integer-dividing by terrainScale. With terrainScale 4, a position of (9.8, 0.5, 255.0)
        /// lands in cell (2, 0, 63). Positions must lie in [0, mapSize * terrainScale) for the
        /// indices to be valid, which CheckObjectBoundaries provides on the per-frame path.
        /// </summary>
        private void UpdateParticles( ObjectLibrary objectLibrary, bool staticUpdate)
        {
            ElementManager e = objectLibrary.elementManager;

            for( int i=0; i<e.air.dynamicParticles.Count; i++)
            {
                lookupMap[ (int)e.air.dynamicParticles[i].mass.currentPosition.X / terrainScale,
                           (int)e.air.dynamicParticles[i].mass.currentPosition.Y / terrainScale,
                           (int)e.air.dynamicParticles[i].mass.currentPosition.Z / terrainScale] = e.air.dynamicParticles[i].id;
            }
            for (int i = 0; i < e.earth.dynamicParticles.Count; i++)
            {
                lookupMap[(int)e.earth.dynamicParticles[i].mass.currentPosition.X / terrainScale,
                           (int)e.earth.dynamicParticles[i].mass.currentPosition.Y / terrainScale,
                           (int)e.earth.dynamicParticles[i].mass.currentPosition.Z / terrainScale] = e.earth.dynamicParticles[i].id;
            }
            for (int i = 0; i < e.water.dynamicParticles.Count; i++)
            {
                lookupMap[(int)e.water.dynamicParticles[i].mass.currentPosition.X / terrainScale,
                           (int)e.water.dynamicParticles[i].mass.currentPosition.Y / terrainScale,
                           (int)e.water.dynamicParticles[i].mass.currentPosition.Z / terrainScale] = e.water.dynamicParticles[i].id;
            }

            // Static particles are written only when staticUpdate is true, which happens only in
            // the constructor.
            if (staticUpdate)
            {
                for (int i = 0; i < e.air.staticParticles.Count; i++)
                {
                    lookupMap[(int)e.air.staticParticles[i].mass.currentPosition.X / terrainScale,
                               (int)e.air.staticParticles[i].mass.currentPosition.Y / terrainScale,
                               (int)e.air.staticParticles[i].mass.currentPosition.Z / terrainScale] = e.air.staticParticles[i].id;
                }
                for (int i = 0; i < e.earth.staticParticles.Count; i++)
                {
                    lookupMap[(int)e.earth.staticParticles[i].mass.currentPosition.X / terrainScale,
                               (int)e.earth.staticParticles[i].mass.currentPosition.Y / terrainScale,
                               (int)e.earth.staticParticles[i].mass.currentPosition.Z / terrainScale] = e.earth.staticParticles[i].id;
                }
                for (int i = 0; i < e.water.staticParticles.Count; i++)
                {
                    lookupMap[(int)e.water.staticParticles[i].mass.currentPosition.X / terrainScale,
                               (int)e.water.staticParticles[i].mass.currentPosition.Y / terrainScale,
                               (int)e.water.staticParticles[i].mass.currentPosition.Z / terrainScale] = e.water.staticParticles[i].id;
                }
            }
        }

        /// <summary>
        /// Clamping must run before UpdateParticles, because an unclamped position would give a
        /// grid index outside lookupMap. objectLibrary.Update comes last, so objects advance with
        /// the positions and isMoving flags set by the passes above.
        /// </summary>
        public void Update( ObjectLibrary objectLibrary )
        {
            CheckObjectBoundaries( objectLibrary );
            UpdateParticles( objectLibrary,false );
            ParticleCollision( objectLibrary.elementManager );
            PlayerCollision( objectLibrary.humans,objectLibrary.bots );
            PropsCollision( objectLibrary.props );
            ParticleTerrain( objectLibrary.elementManager, objectLibrary.terrain );
            ParticleProp( objectLibrary.elementManager, objectLibrary.props );
            ParticlePlayer( objectLibrary.elementManager, objectLibrary.humans, objectLibrary.bots );
            PropTerrain( objectLibrary.props, objectLibrary.terrain );
            PropPlayer( objectLibrary.props, objectLibrary.humans, objectLibrary.bots );
            PlayerTerrain( objectLibrary.humans, objectLibrary.bots, objectLibrary.terrain );

            objectLibrary.Update();
        }

        /// <summary>
        /// Humans and bots are only pushed back inside the world box. Air, water and earth dynamic
        /// particles that had to be clamped also stop moving.
        /// </summary>
        public void CheckObjectBoundaries( ObjectLibrary objectLibrary )
        {
            for (int i = 0; i < objectLibrary.humans.Count; i++)
            {
                BoundaryChecking( ref objectLibrary.humans[i].mass.currentPosition );
            }
            for (int i = 0; i < objectLibrary.bots.Count; i++)
            {
                BoundaryChecking( ref objectLibrary.bots[i].mass.currentPosition );
            }
            for( int i=0;i<objectLibrary.elementManager.air.dynamicParticles.Count;i++)
            {
                if (BoundaryChecking( ref objectLibrary.elementManager.air.dynamicParticles[i].mass.currentPosition ))
                {
                    objectLibrary.elementManager.air.dynamicParticles[i].isMoving = false;
                }
            }
            for (int i = 0; i < objectLibrary.elementManager.water.dynamicParticles.Count; i++)
            {
                if( BoundaryChecking( ref objectLibrary.elementManager.water.dynamicParticles[i].mass.currentPosition ))
                {
                    objectLibrary.elementManager.water.dynamicParticles[i].isMoving = false;
                }
            }
            for (int i = 0; i < objectLibrary.elementManager.earth.dynamicParticles.Count; i++)
            {
                if (BoundaryChecking( ref objectLibrary.elementManager.earth.dynamicParticles[i].mass.currentPosition ))
                {
                    objectLibrary.elementManager.earth.dynamicParticles[i].isMoving = false;
                }
            }
        }

        /// <summary>
        /// Clamps each axis into [0, mapSize * terrainScale - 1] in place through the ref parameter
        /// and reports whether any axis had to change. With mapSize 64 and terrainScale 4 the limit
        /// is 255: (-3, 100, 300) becomes (0, 100, 255) and the method returns true. A point
        /// already inside is left as it is and returns false.
        /// </summary>
        public bool BoundaryChecking( ref Vector3 position )
        {
            bool stop = false;
            if (position.X < 0)
            {
                position.X = 0;
                stop = true;
            }
            if (position.X >= mapSize*terrainScale)
            {
                position.X = (mapSize * terrainScale)-1;
                stop = true;
            }

            if (position.Y < 0)
            {
                position.Y = 0;
                stop = true;
            }
            if (position.Y >= mapSize * terrainScale)
            {
                position.Y = (mapSize * terrainScale) - 1;
                stop = true;
            }

            if (position.Z < 0)
            {
                position.Z = 0;
                stop = true;
            }
            if (position.Z >= mapSize * terrainScale)
            {
                position.Z = (mapSize * terrainScale) - 1;
                stop = true;
            }

            return stop;
        }

        private void ParticleCollision( ElementManager elementManager )
        {
        }
        /// <summary>
        /// Tests each unordered pair of living humans once. Because j starts after i, the outer
        /// loop can stop one short of the end. Bots are not included in these tests.
        /// </summary>
        private void PlayerCollision( List<Human> humans ,List<AI> bots )
        {
            for (int i = 0; i < humans.Count - 1; i++)
            {
                if (humans[i].IsAlive())
                {
                    for (int j = i + 1; j < humans.Count; j++)
                    {
                        if (humans[j].IsAlive())
                        {
                            if (humans[i].boundingSphere.Intersects(humans[j].boundingSphere))
                            {
                            }
                        }
                    }
                }
            }
        }
        private void PropsCollision( List<Prop> props )
        {
        }

        /// <summary>
        /// Stops an earth or water particle once its Y drops below the terrain height sampled at
        /// its truncated X and Z; air particles are not tested. The raw coordinates, not divided by
        /// terrainScale, index collisionHeightData, so they must be valid indices into it.
        /// </summary>
        private void ParticleTerrain( ElementManager elementManager, Terrain terrain )
        {
            for( int i=0; i<elementManager.earth.dynamicParticles.Count; i++)
            {
                int x = (int)(elementManager.earth.dynamicParticles[i].mass.currentPosition.X);
                int z = (int)(elementManager.earth.dynamicParticles[i].mass.currentPosition.Z);

                if( elementManager.earth.dynamicParticles[i].mass.currentPosition.Y < terrain.collisionHeightData[x,z] )
                {
                    elementManager.earth.dynamicParticles[i].isMoving = false;
                }
            }
            for (int i = 0; i < elementManager.water.dynamicParticles.Count; i++)
            {
                int x = (int)(elementManager.water.dynamicParticles[i].mass.currentPosition.X);
                int z = (int)(elementManager.water.dynamicParticles[i].mass.currentPosition.Z);

                if (elementManager.water.dynamicParticles[i].mass.currentPosition.Y < terrain.collisionHeightData[x, z])
                {
                    elementManager.water.dynamicParticles[i].isMoving = false;
                }
            }
        }
        private void ParticleProp( ElementManager elementManager, List<Prop> props )
        {
        }
        /// <summary>
        /// For every living human, each earth or water particle touching the human's bounding
        /// sphere is used up. A matching shield (earth shield for earth, water shield for water)
        /// turns the hit into 5 manna; otherwise the human loses 1 health. The particle's velocity
        /// is then zeroed and it moves from the dynamic list to the static list, so it stays in
        /// place and the per-frame passes here no longer see it.
        /// </summary>
        private void ParticlePlayer( ElementManager elementManager, List<Human> humans, List<AI> bots )
        {
            for (int i = 0; i < humans.Count; i++)
            {
                if (humans[i].IsAlive())
                {
                    for (int j = 0; j < elementManager.earth.dynamicParticles.Count; j++)
                    {
                        if (humans[i].boundingSphere.Intersects(elementManager.earth.dynamicParticles[j].boundingSphere))
                        {
                            if (humans[i].activeShield == Player.ShieldType.EARTH_SHIELD)
                            {
                                humans[i].ChangeManna( 5 );
                            }
                            else
                            {
                                humans[i].ChangeHealth(-1);
                            }
                            elementManager.earth.dynamicParticles[j].mass.velocity = new Vector3(0, 0, 0);
                            elementManager.earth.staticParticles.Add(elementManager.earth.dynamicParticles[j]);
                            // RemoveAt shifts later particles down one slot, so j is stepped back
                            // to test the particle now at j. For example, removing index 2 from
                            // five particles puts the old index 3 at 2.
                            elementManager.earth.dynamicParticles.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }
            for (int i = 0; i < humans.Count; i++)
            {
                if (humans[i].IsAlive())
                {
                    for (int j = 0; j < elementManager.water.dynamicParticles.Count; j++)
                    {
                        if (humans[i].boundingSphere.Intersects(elementManager.water.dynamicParticles[j].boundingSphere))
                        {
                            if (humans[i].activeShield == Player.ShieldType.WATER_SHIELD)
                            {
                                humans[i].ChangeManna( 5 );
                            }
                            else
                            {
                                humans[i].ChangeHealth(-1);
                            }
                            elementManager.water.dynamicParticles[j].mass.velocity = new Vector3(0, 0, 0);
                            elementManager.water.staticParticles.Add(elementManager.water.dynamicParticles[j]);
                            elementManager.water.dynamicParticles.RemoveAt(j);
                            j--;
                        }
                    }
                }
            }
        }
        private void PropTerrain( List<Prop> props, Terrain terrain )
        {
        }
        private void PropPlayer( List<Prop> props, List<Human> humans, List<AI> bots )
        {
        }
        /// <summary>
        /// Places each living human on the ground by averaging the four height samples around its
        /// position. X and Z are truncated and increased by one to give the upper corner, and the
        /// three neighbours one step lower are added in. The upper index is capped at
        /// collisionMapSize - 1, so a human at X 10.7 samples columns 10 and 11, and one at X 0
        /// samples columns 0 and 1.
        /// </summary>
        private void PlayerTerrain( List<Human> humans, List<AI> bots, Terrain terrain )
        {
            for( int i=0; i<humans.Count; i++)
            {
                if (humans[i].IsAlive())
                {
                    float height = 0;
                    int positionX = (int)humans[i].mass.currentPosition.X + 1;
                    int positionZ = (int)humans[i].mass.currentPosition.Z + 1;

                    if (positionX >= terrain.collisionMapSize)
                        positionX = terrain.collisionMapSize - 1;
					
                    if (positionZ >= terrain.collisionMapSize)
                        positionZ = terrain.collisionMapSize - 1;

                    height += terrain.collisionHeightData[positionX, positionZ];
                    height += terrain.collisionHeightData[positionX - 1, positionZ];
                    height += terrain.collisionHeightData[positionX, positionZ - 1];
                    height += terrain.collisionHeightData[positionX - 1, positionZ - 1];

                    // Ground height is the mean of the four samples, and the player rests the
                    // default player height above it.
                    float collisionY = (height / 4) + Player.DEFAULT_PLAYER_HEIGHT;
                    // The human is moved to the target height unless the target lies 20 or more
                    // units above the current Y; any downward change is applied. With a target of
                    // 50, a human at Y 40 rises by 10, while one at Y 25 stays where it is.
                    float amount = collisionY - humans[i].mass.currentPosition.Y;

                    if (amount < 20)
                    {
                        humans[i].mass.ChangeY( amount );
                    }
                }
            }
        }
    }
}
