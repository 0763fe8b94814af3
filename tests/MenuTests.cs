/*
 * Drives the title and both setup menus through GameRunner with key presses and checks the menu
 * state the game keeps, reading private fields by reflection. Enter steps the game state from the
 * title to GAME_SETUP, then PLAYER_SETUP, then GAME_MODE, in that order. The last two facts build
 * GameMenu, GameMenuOption and GameMenuValueInput directly, with no game running.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ElementalGame.Tests
{
    public class MenuTests
    {
        [Fact]
        public void GameSetupMovesTheHighlightAndSetsInvertedControlsOnEveryHuman()
        {
            GameRunner run = new GameRunner();
            run.Press(Keys.Enter);
            Assert.Equal("GAME_SETUP", run.State);
            // The same menu object is read after each later press, so its active index follows the
            // game's navigation.
            GameMenu menu = ((GameScreen)run.Field("gameSetup")).GetMenu();

            // A key held over several frames acts once.
            Keyboard.SetState(new KeyboardState(Keys.Down));
            // Down stays held for three frames, yet the index only moves from 0 to 1, so the menu
            // acts on the press and not on each held frame.
            run.Game.RunOneFrame();
            run.Game.RunOneFrame();
            run.Game.RunOneFrame();
            Assert.Equal(1, menu.GetActiveIndex());
            // Up while Down is still held waits for all keys to be released.
            run.Press(Keys.Down, Keys.Up);
            Assert.Equal(1, menu.GetActiveIndex());
            run.Press(Keys.Up);
            Assert.Equal(0, menu.GetActiveIndex());

            List<Human> humans = (List<Human>)run.Field("humans");
            // Right moves the option at index 0 to its "No" choice, and every human's
            // controlsInverted is false. Left returns it to the first choice and sets the flag on
            // all of them.
            run.Press(Keys.Right);
            Assert.Equal("No", ((GameMenuOption)menu.GetActiveMenuElement()).GetActiveOption());
            Assert.All(humans, h => Assert.False(h.controlsInverted));
            run.Press(Keys.Left);
            Assert.All(humans, h => Assert.True(h.controlsInverted));

            run.Press(Keys.Enter);
            Assert.Equal("PLAYER_SETUP", run.State);
        }

        [Fact]
        public void PlayerSetupSetsEachPlayersColourAndEnterStartsPlayWithNewMusic()
        {
            GameRunner run = new GameRunner();
            run.Press(Keys.Enter);
            // The second Enter goes from GAME_SETUP to PLAYER_SETUP.
            run.Press(Keys.Enter);
            GameMenu menu = ((GameScreen)run.Field("playerSetup")).GetMenu();
            List<Human> humans = (List<Human>)run.Field("humans");

            run.Press(Keys.Down);
            run.Press(Keys.Down);
            Assert.Equal("Color Red", menu.GetActiveMenuElement().GetTitle());
            run.Press(Keys.Right);
            Assert.Equal(150, humans[0].playerColor.X);

            // Three more Downs land on index 6. One more Down and a Left lower the second player's
            // red to 50, while the first player's red stays at 150, so each colour entry belongs
            // to its own human.
            run.Press(Keys.Down);
            run.Press(Keys.Down);
            run.Press(Keys.Down);
            Assert.Equal(6, menu.GetActiveIndex());
            run.Press(Keys.Down);
            run.Press(Keys.Left);
            Assert.Equal(50, humans[1].playerColor.X);
            Assert.Equal(150, humans[0].playerColor.X);

            // The title cue is kept because after Enter the field holds a different cue, and this
            // old one must also have stopped.
            Cue title = (Cue)run.Field("backgroundMusic");
            Assert.Equal("Theme4", title.Name);
            run.Press(Keys.Enter);
            Assert.Equal("GAME_MODE", run.State);
            Assert.False(title.IsPlaying);
            Cue music = (Cue)run.Field("backgroundMusic");
            Assert.Equal("LoadScreen2", music.Name);
            Assert.True(music.IsPlaying);
        }

        [Fact]
        public void NavigationSkipsLabelsAtEitherEnd()
        {
            GameMenu menu = new GameMenu(0, 0);
            menu.AddLabel("top");
            menu.AddMenuButton("only");
            menu.AddLabel("bottom");

            // Next moves onto the button. Any further step meets only labels, so the index stays
            // on 1 and never rests on a label.
            menu.NextMenuElement();
            Assert.Equal(1, menu.GetActiveIndex());
            menu.NextMenuElement();
            Assert.Equal(1, menu.GetActiveIndex());
            menu.PreviousMenuElement();
            Assert.Equal(1, menu.GetActiveIndex());
        }

        [Fact]
        public void OptionsAndValuesStopAtTheirLimits()
        {
            GameMenuOption option = new GameMenuOption("Invert controls");
            option.AddOption("Yes");
            option.AddOption("No");
            // PreviousOption at the first choice keeps it there. Two NextOption calls over two
            // choices end on the last one, so the choices do not wrap.
            option.PreviousOption();
            Assert.Equal("Yes", option.GetActiveOption());
            option.NextOption();
            option.NextOption();
            Assert.Equal("No", option.GetActiveOption());

            GameMenuValueInput value = new GameMenuValueInput("Color Red", 0, 255, 100, 50);
            // Four increments and six decrements are more than enough to reach either end, so the
            // value must stop at 255 and at 0 rather than pass them.
            for (int i = 0; i < 4; i++)
                value.Increment();
            Assert.Equal(255, value.GetValue());
            for (int i = 0; i < 6; i++)
                value.Decrement();
            Assert.Equal(0, value.GetValue());
        }
    }
}
