using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    /// <summary>
    /// Base element for the menus.
    /// </summary>
    public class GameMenuElement
    {
        /// <summary>
        /// Draw and navigation switch on this type and then cast, so each subclass must set the
        /// type matching its class or the cast in Draw throws.
        /// </summary>
        protected MenuElementType type;
        protected string title = "Untitled";
        /// <summary>
        /// Initialize the menu element.
        /// </summary>
        public GameMenuElement()
        {
            // Base elements report NONE, so Draw shows only their title and navigation treats them
            // as selectable.
            type = MenuElementType.NONE;
        }
        /// <summary>
        /// Returns the type of the element.
        /// </summary>
        public MenuElementType GetElementType()
        {
            return type;
        }
        /// <summary>
        ///  Set the title of the element.
        /// </summary>
        public void SetTitle(string title)
        {
            this.title = title;
        }
        /// <summary>
        /// Get the title of the element.
        /// </summary>
        public string GetTitle()
        {
            return title;
        }
    }
    /// <summary>
    /// A label is a menu element which has no actions.
    /// Function similar to a title.
    /// </summary>
    public class GameMenuLabel : GameMenuElement
    {
        /// <summary>
        /// Creates a label object which is a menu element with no action.
        /// </summary>
        public GameMenuLabel()
        {
            // GameMenu navigation skips labels, so a label becomes active only as the initial
            // element at index 0.
            type = MenuElementType.LABEL;

        }
        /// <summary>
        /// Initialize with a title
        /// </summary>
        public GameMenuLabel(string title)
        {
            type = MenuElementType.LABEL;
            this.title = title;
        }
    }
    /// <summary>
    /// A button is a menu element similar to a label, but can perform
    /// actions when Enter is pressed.
    /// </summary>
    public class GameMenuButton : GameMenuElement
    {
        public GameMenuButton()
        {
            type = MenuElementType.BUTTON;
        }
        /// <summary>
        /// Initialize with a title
        /// </summary>
        public GameMenuButton(string title)
        {
            this.title = title;
            type = MenuElementType.BUTTON;
        }
    }
    /// <summary>
    /// A value input in a menu. This is similar to an option menu item,
    /// but instead of switching between different actions, you are
    /// changing between different numerical ranges instead.
    /// </summary>
    public class GameMenuValueInput : GameMenuElement
    {
        private int value = 0;
        private int maxValue = 0;
        private int minValue = 0;
        private int valueIncrement = 1;

        public GameMenuValueInput()
        {
            type = MenuElementType.VALUE;
        }
        public GameMenuValueInput(string title, int minValue, int maxValue, int defaultValue, int increment)
        {
            this.title = title;
            this.minValue = minValue;
            this.maxValue = maxValue;

            // Nothing keeps defaultValue within minValue to maxValue. An out-of-range start is
            // shown as is until the first Increment or Decrement clamps it.
            value = defaultValue;
            valueIncrement = increment;

            type = MenuElementType.VALUE;
        }
        /// <summary>
        /// Determines the value of the menu.
        /// </summary>
        public int GetValue()
        {
            return value;
        }
        /// <summary>
        /// Increase the value.
        /// </summary>
        public void Increment()
        {
            // Clamps at the limit instead of wrapping. With min 0, max 10 and increment 3, the
            // value goes 9, then 10, and stays at 10.
            value += valueIncrement;
            if (value > maxValue)
            {
                value = maxValue;
            }
        }
        /// <summary>
        /// Decrease the value.
        /// </summary>
        public void Decrement()
        {
            // From 10 with increment 3 this gives 7, 4, 1, then 0, clamped at minValue.
            value -= valueIncrement;
            if (value < minValue)
            {
                value = minValue;
            }
        }
    }
    /// <summary>
    /// Presents an option which can be switch between.
    /// </summary>
    public class GameMenuOption : GameMenuElement
    {
        private List<string> options = new List<string>();
        private int activeOptionIndex = 0;
        /// <summary>
        /// Initialize a new option.
        /// </summary>
        public GameMenuOption()
        {
            type = MenuElementType.OPTION;
        }
        /// <summary>
        /// Initialize with a title.
        /// </summary>
        public GameMenuOption(string title)
        {
            this.title = title;
            type = MenuElementType.OPTION;
        }

        /// <summary>
        /// Add an option that can be selected.
        /// </summary>
        /// <param name="option">The option to be added to the menu.</param>
        public void AddOption(string option)
        {
            options.Add(option);
        }
        /// <summary>
        /// Set to the previous option in the list
        /// </summary>
        public void PreviousOption()
        {
            // Stops at the first option rather than wrapping around.
            --activeOptionIndex;
            if (activeOptionIndex < 0)
            {
                activeOptionIndex = 0;
            }
        }
        /// <summary>
        /// Set to the next option in the list.
        /// </summary>
        public void NextOption()
        {
            ++activeOptionIndex;
            // With no options this sets the index to -1, and GetActiveOption then throws.
            if (activeOptionIndex >= options.Count)
            {
                activeOptionIndex = options.Count - 1;
            }
        }
        /// <summary>
        /// Returns the active option.
        /// </summary>
        public string GetActiveOption()
        {
            // Throws ArgumentOutOfRangeException when the list is empty. Draw calls this for every
            // option element, so each needs at least one entry.
            return options[activeOptionIndex];
        }
        public int GetActiveIndex()
        {
            return activeOptionIndex;
        }

    }
    /// <summary>
    /// Class to handle any menus with the game.
    /// </summary>
    public class GameMenu
    {
        private string title = "Untitled Menu";
        private Vector2 position = new Vector2();
        private List<GameMenuElement> menuElements = new List<GameMenuElement>();
        /// <summary>
        /// Starts at 0 without skipping labels, so a leading label stays active until the first
        /// move.
        /// </summary>
        private int activeElementIndex = 0;
        /// <summary>
        /// Initializes the game menu.
        /// </summary>
        public GameMenu(float x, float y)
        {
            position.X = x;
            position.Y = y;
        }
        /// <summary>
        /// Initializes the game menu.
        /// </summary>
        public GameMenu(string title, float x, float y)
        {
            this.title = title;

            position.X = x;
            position.Y = y;
        }

        /// <summary>
        /// Sets the title of the menu.
        /// </summary>
        public void SetTitle(string title)
        {
            this.title = title;
        }
        /// <summary>
        /// Sets the position of the menu.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            position.X = x;
            position.Y = y;
        }
        /// <summary>
        /// Add a button to the game menu.
        /// </summary>
        public void AddMenuButton(string title)
        {
            menuElements.Add(new GameMenuButton(title));
        }
        /// <summary>
        /// Add an option to the game menu.
        /// </summary>
        public void AddMenuOption(string title, params string[] options)
        {
            GameMenuOption menuOption = new GameMenuOption(title);

            foreach (string option in options)
            {
                menuOption.AddOption(option);
            }

            menuElements.Add(menuOption);
        }
        /// <summary>
        /// Add a value input menu item.
        /// </summary>
        public void AddValueInput(string title, int minValue, int maxValue, int defaultValue, int increment)
        {
            GameMenuValueInput valueInput = new GameMenuValueInput(title, minValue, maxValue, defaultValue, increment);

            menuElements.Add(valueInput);
        }
        /// <summary>
        /// Add a label menu element.
        /// </summary>
        public void AddLabel(string title)
        {
            GameMenuLabel labelInput = new GameMenuLabel(title);

            menuElements.Add(labelInput);
        }

        /// <summary>
        /// Moves to the previous element.
        /// </summary>
        public void PreviousMenuElement()
        {
            // Labels are skipped by recursion that bounces off either end: at index 0 it turns
            // forward, at the last index backward. The menu must hold at least one non-label
            // element, or the calls recurse until the stack overflows. An empty menu throws in
            // GetActiveMenuElement.
            --activeElementIndex;
            if (activeElementIndex < 0)
            {
                activeElementIndex = 0;
            }

            if (GetActiveMenuElement().GetElementType() == MenuElementType.LABEL)
            {
                if (activeElementIndex == 0)
                {
                    NextMenuElement();
                }
                else
                {
                    PreviousMenuElement();
                }
            }
        }
        /// <summary>
        /// Move to the next element
        /// </summary>
        public void NextMenuElement()
        {
            ++activeElementIndex;

            // Clamps at the last element, so Next on a final non-label element keeps it active.
            if (activeElementIndex >= menuElements.Count)
            {
                activeElementIndex = menuElements.Count - 1;
            }

            // For example, with elements [Button, Label, Label], Next from 0 reaches index 2 at
            // the end and turns back, and Previous then skips down to the button at 0.
            if (GetActiveMenuElement().GetElementType() == MenuElementType.LABEL)
            {
                if (activeElementIndex == menuElements.Count - 1)
                {
                    PreviousMenuElement();
                }
                else
                {
                    NextMenuElement();
                }
            }
        }

        /// <summary>
        /// Returns the title of this menu.
        /// </summary>
        public string GetTitle()
        {
            return title;
        }
        /// <summary>
        /// Returns the active menu element.
        /// </summary>
        public GameMenuElement GetActiveMenuElement()
        {
            return menuElements[activeElementIndex];
        }
        /// <summary>
        /// Gets the index of the active element.
        /// </summary>
        public int GetActiveIndex()
        {
            return activeElementIndex;
        }
        /// <summary>
        /// Returns a menu element of the given index.
        /// </summary>
        public GameMenuElement GetMenuElement(int index)
        {
            return menuElements[index];
        }
        /// <summary>
        /// Draw all menu elements.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // The title sits at position, and each element is drawn 20 pixels below the previous
            // one. With position.Y 100, the first element is at 120 and the second at 140. The
            // active element is drawn in red.
            float height = position.Y;
            int xVal = 0;
            TextWriter.Ogilvie14.Draw(position.X, position.Y, title, ZalleLor.Alignment.Left, Color.White);
            for (int i = 0; i < menuElements.Count; i++)
            {
                height += 20;
                if (i == activeElementIndex)
                {
                    TextWriter.Arial.Draw(position.X, height, menuElements[i].GetTitle(), ZalleLor.Alignment.Left, Color.Red);
                }
                else
                {
                    TextWriter.Arial.Draw(position.X, height, menuElements[i].GetTitle(), ZalleLor.Alignment.Left, Color.White);
                }

                // Option text and values start 10 pixels right of the element title, so each row's
                // value follows its own title width.
                xVal = TextWriter.Arial.TextWidth(menuElements[i].GetTitle()) + 10;

                if (menuElements[i].GetElementType() == MenuElementType.OPTION)
                {
                    // This cast relies on the element type matching its class, and an option with
                    // no entries throws here.
                    GameMenuOption menuOption = (GameMenuOption)menuElements[i];
                    TextWriter.Arial.Draw(position.X + xVal, height, menuOption.GetActiveOption(), ZalleLor.Alignment.Left, Color.White);
                }
                else if (menuElements[i].GetElementType() == MenuElementType.VALUE)
                {
                    GameMenuValueInput menuValue = (GameMenuValueInput)menuElements[i];
                    TextWriter.Arial.Draw(position.X + xVal, height, "" + menuValue.GetValue(), ZalleLor.Alignment.Left, Color.White);
                }
            }
        }

    }

}
