/*
 * Connects gamepads through GamePad.SetState before the game is created, then plays through the
 * menus into GAME_MODE. The facts check how pads decide the players, the split-screen viewports,
 * the pad controls, the end of a match and both drawing paths. Dispose runs after each fact and
 * disconnects all four pads and switches ENABLE_BASIC_SHADERS off. Pad state and that flag are
 * static and would otherwise carry into later facts, which is also why GameRunner's assembly
 * attribute turns off parallel runs.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ElementalGame.Tests
{
    public class PadTests : System.IDisposable
    {
        public void Dispose()
        {
            for (int i = 0; i < 4; i++)
                GamePad.SetState((PlayerIndex)i, new GamePadState());
            ElementalGame.ENABLE_BASIC_SHADERS = false;
        }

        /// <summary>
        /// Each fact calls this before creating GameRunner, so the pads are connected from the
        /// game's first frame with nothing pressed.
        /// </summary>
        private static void Connect(int pads)
        {
            for (int i = 0; i < pads; i++)
                GamePad.SetState((PlayerIndex)i, new GamePadState { IsConnected = true });
        }

        /// <summary>Runs frames with pad 1 in the given state, then lets it go for a frame.</summary>
        private static void Pad(GameRunner run, int frames, GamePadState state)
        {
            // IsConnected is forced on because a state built only from buttons, sticks or triggers
            // would otherwise read as disconnected, the same as the new GamePadState that Dispose
            // uses.
            state.IsConnected = true;
            GamePad.SetState(PlayerIndex.One, state);
            for (int i = 0; i < frames; i++)
                run.Game.RunOneFrame();
            // On the release frame the pad stays connected with nothing pressed, so a later press
            // of the same control counts as new.
            GamePad.SetState(PlayerIndex.One, new GamePadState { IsConnected = true });
            run.Game.RunOneFrame();
        }

        [Fact]
        public void EachPadAddsAPlayerAtItsCornerWithItsOwnViewportColourAndHud()
        {
            Connect(4);
            GameRunner run = new GameRunner();
            run.StartPlay();
            int edge = run.Flow.objectLibrary.terrain.collisionMapSize - 100;
            // These are corners inset 100 from each edge of the collision map, in pad order, with
            // X first and Z second.
            int[,] corners = { { 100, 100 }, { edge, 100 }, { edge, edge }, { 100, edge } };
            System.Drawing.Color[] colours = { System.Drawing.Color.FromArgb(100, 149, 237), System.Drawing.Color.FromArgb(255, 255, 255), System.Drawing.Color.FromArgb(255, 0, 0), System.Drawing.Color.FromArgb(0, 128, 0) };

            List<Viewport> viewports = (List<Viewport>)run.Field("viewportList");
            Assert.Equal(4, viewports.Count);
            for (int i = 0; i < 4; i++)
            {
                Vector3 position = run.Player(i).mass.currentPosition;
                Assert.Equal(corners[i, 0], position.X);
                Assert.Equal(corners[i, 1], position.Z);

                Viewport v = viewports[i];
                // The window is 800 by 600, and each player gets a quarter of it, filled left to
                // right and then top to bottom. i % 2 picks the column and i / 2 the row, so pad 3
                // (i = 2) gets X 0 and Y 300.
                Assert.Equal(new[] { i % 2 * 400, i / 2 * 300, 400, 300 }, new[] { v.X, v.Y, v.Width, v.Height });
                // A pixel 10 in from the viewport's bottom-right corner must show that player's
                // colour from the table above.
                Assert.Equal(colours[i], run.Pixel(v.X + 390, v.Y + 290));
                // "Manna" in blue at (50, 100) inside the player's own viewport.
                Assert.True(run.Count(v.X + 50, v.Y + 100, 60, 18, p => p.B > 200 && p.R < 60 && p.G < 60) > 20);
            }
        }

        [Fact]
        public void TwoPlayersShareTheWindowTopAndBottom()
        {
            Connect(2);
            GameRunner run = new GameRunner();
            run.StartPlay();

            List<Viewport> viewports = (List<Viewport>)run.Field("viewportList");
            Assert.Equal(2, viewports.Count);
            // With two pads the window splits into two full-width halves. The second half covers
            // rows 300 to 599, so the sample at (790, 590) shows the second player's colour.
            Assert.Equal(new[] { 0, 300, 800, 300 }, new[] { viewports[1].X, viewports[1].Y, viewports[1].Width, viewports[1].Height });
            Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 255), run.Pixel(790, 590));
        }

        [Fact]
        public void PadControlsMoveLookSwitchShapeFireAndShield()
        {
            Connect(1);
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human player = run.Player(0);
            ElementManager elements = run.Flow.objectLibrary.elementManager;

            Vector3 start = player.mass.currentPosition;
            // A full forward left stick for two frames moves Z by 6, which is 3 a frame, the same
            // as W on the keyboard. The release frame adds nothing.
            Pad(run, 2, new GamePadState { ThumbSticks = { Left = new Vector2(0, 1) } });
            Assert.Equal(start.Z + 6, player.mass.currentPosition.Z, 3);
            float azimuth = player.mass.normalVector.azimuth;
            // A full right stick for two frames turns the azimuth by 0.1, which is 0.05 a frame,
            // as much as one pixel of mouse movement.
            Pad(run, 2, new GamePadState { ThumbSticks = { Right = new Vector2(1, 0) } });
            Assert.Equal(azimuth + 0.1f, player.mass.normalVector.azimuth, 4);

            // A switch held down acts once.
            Pad(run, 2, new GamePadState { Buttons = { A = ButtonState.Pressed } });
            // A is held for two frames yet Earth is on, so the switch did not toggle a second
            // time.
            Assert.True(player.earthElementSelected);
            // B, X and Y turn on fire, water and air in turn. The check needs all three on at
            // once, so each press leaves the others on.
            Pad(run, 1, new GamePadState { Buttons = { B = ButtonState.Pressed } });
            Pad(run, 1, new GamePadState { Buttons = { X = ButtonState.Pressed } });
            Pad(run, 1, new GamePadState { Buttons = { Y = ButtonState.Pressed } });
            Assert.True(player.fireElementSelected && player.waterElementSelected && player.airElementSelected);

            // The right shoulder throws exactly one particle, and it goes into the earth list.
            Pad(run, 1, new GamePadState { Buttons = { RightShoulder = ButtonState.Pressed } });
            Assert.Single(elements.earth.dynamicParticles);
            Pad(run, 1, new GamePadState { Buttons = { RightStick = ButtonState.Pressed } });
            // Air is expected because Y switched air on last.
            Assert.Equal(Player.ShieldType.AIR_SHIELD, player.activeShield);

            // With Earth on, each trigger shapes the ground for a point of manna.
            int manna = player.manna;
            Pad(run, 1, new GamePadState { Triggers = { Right = 1 } });
            Pad(run, 1, new GamePadState { Triggers = { Left = 1 } });
            // The two triggers spend one point each, but manna comes back one point every eleven
            // frames, so across these four frames the drop is 1 or 2.
            Assert.InRange(player.manna, manna - 2, manna - 1);
        }

        [Fact]
        public void WhenBouldersLeaveOneAliveGameOverShowsAndStartQuits()
        {
            Connect(2);
            GameRunner run = new GameRunner();
            run.StartPlay();
            Human shooter = run.Player(0);
            Human target = run.Player(1);
            // The target is placed 40 along +Z, the way the shooter faces at the start, and given
            // one health point so that a single hit ends it.
            Vector3 ahead = shooter.mass.currentPosition + new Vector3(0, 0, 40);
            target.mass.SetPosition(ahead, ahead + new Vector3(0, 0, 1));
            target.health = 1;

            Pad(run, 1, new GamePadState { Buttons = { A = ButtonState.Pressed } });
            Pad(run, 1, new GamePadState { Buttons = { RightShoulder = ButtonState.Pressed } });
            // The loop stops as soon as the state leaves GAME_MODE, and it is capped at 20 frames
            // so a miss fails the asserts instead of running on.
            for (int i = 0; i < 20 && run.State == "GAME_MODE"; i++)
                run.Game.RunOneFrame();

            Assert.False(target.IsAlive());
            Assert.Equal("GAME_OVER", run.State);
            Assert.Equal(System.Drawing.Color.FromArgb(100, 149, 237), run.Pixel(790, 590));
            // Game over draws over the whole window. The corner pixel shows the expected
            // background, and white text fills part of the box at (100, 100).
            Assert.True(run.Count(100, 100, 100, 18, GameRunner.White) > 20);

            bool exited = false;
            // Exiting is raised when the game quits, so this records whether Start on the
            // game-over screen ends the game.
            run.Game.Exiting += (sender, e) => exited = true;
            Pad(run, 1, new GamePadState { Buttons = { Start = ButtonState.Pressed } });
            Assert.True(exited);
        }

        [Fact]
        public void AFrameInPlayDrawsThroughTheCustomEffectsOrThroughBasicEffect()
        {
            // Both drawing paths run in one fact: false checks the custom effects and true checks
            // BasicEffect. Dispose resets the flag afterwards.
            foreach (bool basic in new[] { false, true })
            {
                ElementalGame.ENABLE_BASIC_SHADERS = basic;
                GameRunner run = new GameRunner();
                run.StartPlay();
                // The steps turn Earth on, throw a boulder with a left click and draw one more
                // frame, so the effects hold that boulder's values.
                run.Hold(1, Keys.D1);
                run.Hold(1, ButtonState.Pressed, ButtonState.Released);
                run.Hold(1);

                Terrain terrain = run.Flow.objectLibrary.terrain;
                Vector3 boulder = Assert.Single(run.Flow.objectLibrary.elementManager.earth.dynamicParticles).mass.currentPosition;
                // ContentManager returns its cached asset, so this is the model the game drew,
                // with the parameters it set on the last frame. Assert.Same on the flame texture
                // relies on the same caching.
                Model model = ((ContentManager)run.Field("content")).Load<Model>("_models/boulder");
                Effect boulderEffect = model.Meshes[0].MeshParts[0].Effect;
                if (basic)
                {
                    Assert.True(terrain.basicEffect.TextureEnabled);
                    // XNA matrices keep the translation in the fourth row, so M43 is the boulder's
                    // Z.
                    Assert.Equal(boulder.Z, ((BasicEffect)boulderEffect).World.M43, 3);
                }
                else
                {
                    // On the custom path the terrain's BasicEffect gets no texture, and the
                    // terrain's own effect has coreWorld set.
                    Assert.Null(terrain.basicEffect.Texture);
                    Assert.NotNull(terrain.effect.Parameters["coreWorld"].Value);
                    Assert.Equal("NormalBoulder", boulderEffect.CurrentTechnique.Name);
                    Assert.Equal(boulder, boulderEffect.Parameters["boulderPlayerPosition"].Value);
                    Assert.Same(((ContentManager)run.Field("content")).Load<Texture2D>("_textures/Flame"), boulderEffect.Parameters["boulderFlameMap"].Value);
                }
            }
        }
    }
}
