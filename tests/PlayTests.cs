/*
 * Plays one keyboard-and-mouse player in GAME_MODE and checks movement, turning, element switches,
 * attacks and their manna cost, terrain shaping, boulder hits, manna regain and clamping at the
 * map's boundary. Ground reads the collision height map at a position's whole-number X and Z.
 * HitVertex walks the view ray forward one unit at a time until it first drops below that ground
 * and turns that cell into a vertex index. DeviceVertex reads that vertex back from the buffer
 * bound to the graphics device, so a fact can check that a terrain change reached what is drawn,
 * and not just the height map.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ElementalGame.Tests
{
    public class PlayTests
    {
        private static float Ground(Terrain terrain, Vector3 position)
        {
            // X and Z must lie inside the height map. They are truncated, so (12.7, 3.2) reads
            // cell [12, 3].
            return terrain.collisionHeightData[(int)position.X, (int)position.Z];
        }

        [Fact]
        public void KeysMoveTheMouseTurnsAndThePlayerFollowsTheGroundInsideTheMap()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);
            Terrain terrain = run.Flow.objectLibrary.terrain;
            // After one frame with no input the player sits about 40 above the ground, and only
            // then is the start recorded.
            run.Hold(1);
            Vector3 start = player.mass.currentPosition;
            Assert.InRange(start.Y - Ground(terrain, start), 38, 42);

            // Facing +Z: W moves 3 units a frame along the view, D strafes to the right (-X).
            run.Hold(10, Keys.W);
            Assert.Equal(start.X, player.mass.currentPosition.X, 3);
            Assert.Equal(start.Z + 30, player.mass.currentPosition.Z, 3);
            run.Hold(10, Keys.D);
            Assert.Equal(start.X - 30, player.mass.currentPosition.X, 3);
            // A frame with nothing held is enough for the height to follow the ground at the new
            // spot.
            run.Hold(1);
            Assert.InRange(player.mass.currentPosition.Y - Ground(terrain, player.mass.currentPosition), 38, 42);

            // The mouse turns by 0.05 a pixel and tilts the view, its vertical sense as set.
            float azimuth = player.mass.normalVector.azimuth;
            float zenith = player.mass.normalVector.zenith;
            // 10 pixels right turn the azimuth by 0.5. 4 pixels down add 0.2 to the zenith with
            // the controls as StartPlay leaves them, which the lines below show to be inverted.
            run.MoveMouse(10, 0);
            Assert.Equal(azimuth + 0.5f, player.mass.normalVector.azimuth, 4);
            run.MoveMouse(0, 4);
            Assert.Equal(zenith + 0.2f, player.mass.normalVector.zenith, 4);
            float height = player.mass.currentPosition.Y;
            // One frame of strafing with the view tilted leaves Y unchanged, so the tilt neither
            // lifts nor lowers a strafe.
            run.Hold(1, Keys.A);
            Assert.Equal(height, player.mass.currentPosition.Y, 4);
            player.controlsInverted = false;
            // With inversion off, the same 4 pixels down take the 0.2 away again and bring back
            // the first zenith.
            run.MoveMouse(0, 4);
            Assert.Equal(zenith, player.mass.normalVector.zenith, 4);

            // Walking at the edge of the map stops there.
            player.mass.SetPosition(new Vector3(20, 40, 20), new Vector3(20, 40, 21));
            // S walks backward 3 a frame for 20 frames, which is 60 in all from Z 20, so Z would
            // reach -40, but it is held at 0.
            run.Hold(20, Keys.S);
            run.Hold(1);
            Assert.Equal(0, player.mass.currentPosition.Z);
        }

        [Fact]
        public void ElementsShowInTheHudAndAttacksCostManna()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);
            ElementManager elements = run.Flow.objectLibrary.elementManager;

            // This count of white pixels in the HUD strip is taken before any element is on, and
            // it must grow once Earth is switched on.
            int selected = run.Count(50, 50, 200, 18, GameRunner.White);
            run.Hold(1, Keys.D1);
            Assert.True(player.earthElementSelected);
            Assert.True(run.Count(50, 50, 200, 18, GameRunner.White) > selected);

            // The left button throws a boulder 15 units ahead, which flies a unit a frame.
            Vector3 eye = player.mass.currentPosition;
            Vector3 look = player.mass.normalVector.GetVector();
            // A one-frame left click leaves manna at 99 and puts the boulder 15 along the view
            // from the eye. Facing +Z, the next frame moves it 1 further in Z.
            run.Hold(1, ButtonState.Pressed, ButtonState.Released);
            Assert.Equal(99, player.manna);
            Particle boulder = Assert.Single(elements.earth.dynamicParticles);
            Assert.Equal(eye.Z + 15 * look.Z, boulder.mass.currentPosition.Z, 3);
            run.Hold(1);
            Assert.Equal(eye.Z + 15 * look.Z + 1, boulder.mass.currentPosition.Z, 3);

            // With only water on, the boulder is water; with no manna left to spend, nothing is thrown.
            run.Hold(1, Keys.D1);
            run.Hold(1);
            run.Hold(1, Keys.D3);
            run.Hold(1, ButtonState.Pressed, ButtonState.Released);
            Assert.Single(elements.water.dynamicParticles);
            player.manna = 1;
            run.Hold(1, ButtonState.Pressed, ButtonState.Released);
            Assert.Single(elements.water.dynamicParticles);

            // The right button raises the shield of the element last switched on.
            run.Hold(1, ButtonState.Released, ButtonState.Pressed);
            Assert.Equal(Player.ShieldType.WATER_SHIELD, player.activeShield);

            // An image in the HUD is drawn at its place, at its size and in its colour.
            Texture2D flame = ((ContentManager)run.Field("content")).Load<Texture2D>("_textures/Flame");
            // The image is 20 by 10 at (300, 200) in red. The 30 by 20 box around it must hold
            // exactly 200 strongly red pixels, 20 × 10, so the image is tinted, drawn at that size
            // and drawn nowhere else in the box.
            player.HUD.AddImageDisplay(flame, new Vector2(300, 200), 20, 10, Color.Red);
            run.Hold(1);
            Assert.Equal(200, run.Count(295, 195, 30, 20, p => p.R > 200 && p.G < 60 && p.B < 60));
        }

        [Fact]
        public void EarthRaisesAndLowersTheGroundThatTheViewMeetsAndTheDeviceGetsIt()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);
            Terrain terrain = run.Flow.objectLibrary.terrain;
            run.Hold(1, Keys.D1);
            // 16 pixels at 0.05 each give the 0.8 tilt noted below.
            run.MoveMouse(0, 16);

            // The view now points 0.8 below the horizon; the ray meets the ground within 70 units.
            int vertex = HitVertex(terrain, player);
            // The index holds X in the quotient and Z in the remainder, each scaled back to
            // height-map units. For instance, with vertexMapSize 10 and terrainScaleFactor 8,
            // vertex 23 is cell (2, 3) at height-map (16, 24).
            int x = vertex / terrain.vertexMapSize * terrain.terrainScaleFactor, z = vertex % terrain.vertexMapSize * terrain.terrainScaleFactor;
            float before = DeviceVertex(run, vertex).Position.Y;
            // Halfway along the mesh edge to the next vertex, the ground is halfway between their heights.
            float next = DeviceVertex(run, vertex + terrain.vertexMapSize).Position.Y;
            // vertex + vertexMapSize is the neighbour one cell further along X, so x +
            // terrainScaleFactor / 2 is the midpoint between the two.
            Assert.Equal((before + next) / 2, terrain.collisionHeightData[x + terrain.terrainScaleFactor / 2, z], 3);
            Assert.True(DeviceVertex(run, vertex).Normal.Y > 0);
            // E costs one point, 100 to 99 here, and one frame later the hit vertex stands 5
            // higher both in the buffer and in the height map.
            run.Hold(1, Keys.E);
            Assert.Equal(99, player.manna);
            run.Hold(1);
            Assert.Equal(before + 5, DeviceVertex(run, vertex).Position.Y, 3);
            Assert.Equal(before + 5, terrain.collisionHeightData[x, z], 3);
            Assert.True(DeviceVertex(run, vertex).Normal.Y > 0);

            // The raised ground meets the view sooner, and that is where it is lowered.
            vertex = HitVertex(terrain, player);
            before = DeviceVertex(run, vertex).Position.Y;
            // LeftShift lowers the new hit by 5 for another point, taking manna from 99 to 98.
            run.Hold(1, Keys.LeftShift);
            run.Hold(1);
            Assert.Equal(before - 5, DeviceVertex(run, vertex).Position.Y, 3);
            Assert.Equal(98, player.manna);

            // A view that leaves the far edge of the map shapes nothing and stops no frame.
            int edge = terrain.collisionMapSize - 1;
            player.mass.SetPosition(new Vector3(edge, 40, 100), new Vector3(edge + 1, 40, 100));
            run.Hold(1, Keys.E);
            // The vertex still holds the value left by the lowering, so E changed nothing here.
            Assert.Equal(before - 5, DeviceVertex(run, vertex).Position.Y, 3);
        }

        [Fact]
        public void ABoulderThatMeetsAPlayerCostsHealthOrFeedsAMatchingShield()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);
            ElementManager elements = run.Flow.objectLibrary.elementManager;
            run.Hold(1, Keys.D1);

            // Walking three units a frame catches up with one's own boulder.
            run.Hold(1, ButtonState.Pressed, ButtonState.Released);
            // The boulder starts 15 ahead and flies 1 a frame, while walking at 3 closes the gap
            // by 2 a frame. Six frames are enough to reach it, which costs one health point and
            // removes the boulder.
            run.Hold(6, Keys.W);
            Assert.Equal(99, player.health);
            Assert.Empty(elements.earth.dynamicParticles);

            player.manna = 50;
            // The right button raises the earth shield, since Earth was switched on last. The same
            // kind of hit then leaves health at 99 and raises manna instead. The 54 to 55 range
            // allows for the point regained every eleven frames.
            run.Hold(1, ButtonState.Released, ButtonState.Pressed);
            run.Hold(1, ButtonState.Pressed, ButtonState.Released);
            run.Hold(6, Keys.W);
            Assert.Equal(99, player.health);
            Assert.InRange(player.manna, 54, 55);
        }

        [Fact]
        public void BouldersStopAtTheGroundAndAtTheEdgeOfTheMap()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);
            ElementManager elements = run.Flow.objectLibrary.elementManager;
            run.Hold(1, Keys.D1);

            // Tilted 0.8 down, the boulder reaches the ground within 50 frames and stops there.
            run.MoveMouse(0, 16);
            run.Hold(1, ButtonState.Pressed, ButtonState.Released);
            run.Hold(50);
            Particle grounded = elements.earth.dynamicParticles[0];
            Assert.False(grounded.isMoving);

            // The first move undoes the tilt. Then 31 pixels at 0.05 each turn the view by 1.55,
            // toward -X.
            run.MoveMouse(0, -16);
            run.MoveMouse(31, 0);
            run.Hold(1, ButtonState.Pressed, ButtonState.Released);
            Particle flying = elements.earth.dynamicParticles[1];
            // Facing -X, the boulder keeps the player's facing.
            Assert.Equal(player.mass.normalVector.GetVector().X, flying.mass.normalVector.GetVector().X, 3);
            // Within 100 frames the boulder reaches the map's edge and stops with X held at 0.
            run.Hold(100);
            Assert.False(flying.isMoving);
            Assert.Equal(0, flying.mass.currentPosition.X);
        }

        [Fact]
        public void MannaComesBackEveryElevenFramesAndStaysWithinItsLimits()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);
            player.manna = 50;
            // One point comes back every eleven frames, so 22 frames take 50 to 52.
            run.Hold(22);
            Assert.Equal(52, player.manna);

            // ChangeManna clamps at 100, so 52 + 60 gives 100, not 112. ChangeHealth clamps at 0,
            // and zero health counts as dead.
            player.ChangeManna(60);
            Assert.Equal(100, player.manna);
            player.ChangeHealth(-150);
            Assert.Equal(0, player.health);
            Assert.False(player.IsAlive());
        }

        [Fact]
        public void ASwitchHeldDownTogglesItsElementOnceAndOffAgainOnTheNextPress()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);

            // With D2 and D4 held together for five frames, only fire turns on and FIRE is the
            // last mode.
            run.Hold(5, Keys.D2, Keys.D4);
            Assert.True(player.fireElementSelected);
            Assert.False(player.airElementSelected);
            Assert.Equal(Player.ElementalMode.FIRE_MODE, player.lastModeSelected);
            // Hold clears the keys without running a frame, so the game last saw D4 down and this
            // frame counts as still held: air stays off.
            run.Hold(1, Keys.D4);
            Assert.False(player.airElementSelected);
            run.Hold(1);
            // After a released frame, D4 turns air on. After another release, D4 turns air off and
            // the last mode goes back to NONE.
            run.Hold(1, Keys.D4);
            Assert.True(player.airElementSelected);
            run.Hold(1);
            run.Hold(1, Keys.D4);
            Assert.False(player.airElementSelected);
            Assert.Equal(Player.ElementalMode.NONE, player.lastModeSelected);

            // A switch set from outside the controllers also acts once in a frame.
            player.controllerInput.manualOverride = true;
            player.controllerInput.modeSwitch = GameController.ElementalMode.WATER_MODE;
            // A single Update with the override fields set turns water on, the same single toggle
            // that a key press gives.
            player.Update(run.Flow.objectLibrary);
            Assert.True(player.waterElementSelected);
        }

        [Fact]
        public void CollisionClampsToTheMapAndLiftsPlayersOnlyOverSmallGaps()
        {
            GameRunner run = new GameRunner();
            run.StartPlay();
            Collision collision = run.Flow.collision;
            Terrain terrain = run.Flow.objectLibrary.terrain;
            int edge = terrain.collisionMapSize - 1;

            Vector3 inside = new Vector3(5, 5, edge);
            // A point inside the map is reported as false and left alone. For (-1, 5, edge + 1)
            // the result is true, X is clamped to 0 and Z to edge, and Y is kept.
            Assert.False(collision.BoundaryChecking(ref inside));
            Vector3 outside = new Vector3(-1, 5, edge + 1);
            Assert.True(collision.BoundaryChecking(ref outside));
            Assert.Equal(new Vector3(0, 5, edge), outside);

            Human player = run.Player(0);
            player.mass.SetPosition(new Vector3(100, 45, 100), new Vector3(100, 45, 101));
            // From Y 45 at (100, 100), one frame brings the player back to about 40 above the
            // ground.
            run.Hold(1);
            Assert.InRange(player.mass.currentPosition.Y - Ground(terrain, player.mass.currentPosition), 38, 42);
            // Below the ground by 20 or more, the player is left where it is.
            player.mass.SetPosition(new Vector3(100, 0, 100), new Vector3(100, 0, 101));
            run.Hold(1);
            Assert.Equal(0, player.mass.currentPosition.Y);
        }

        /// <summary>The vertex of the cell where the view first meets the ground.</summary>
        private static int HitVertex(Terrain terrain, Human player)
        {
            Vector3 ray = player.mass.currentPosition;
            // The loop steps one unit along the view for up to 70 units. The first point below
            // ground gives the index Z / scale + X / scale * vertexMapSize, the layout that the
            // buffer reads below are checked against.
            for (int i = 0; i < 70; i++)
            {
                ray += player.mass.normalVector.GetVector();
                if (ray.Y < Ground(terrain, ray))
                    return (int)(ray.Z / terrain.terrainScaleFactor) + (int)(ray.X / terrain.terrainScaleFactor) * terrain.vertexMapSize;
            }
            // If the view never drops below ground within 70 units, the fact fails here.
            throw new InvalidOperationException("the view meets no ground");
        }

        private static VertexPositionNormalTexture DeviceVertex(GameRunner run, int vertex)
        {
            // GetData fills as many vertices as the array holds from the start of the buffer, so
            // the array only needs to reach the wanted index.
            VertexPositionNormalTexture[] data = new VertexPositionNormalTexture[vertex + 1];
            run.Game.GraphicsDevice.Vertices[0].VertexBuffer.GetData(data);
            return data[vertex];
        }
    }
}
