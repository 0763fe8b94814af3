/*
 * Kinds of menu entry, numbered from zero, with NONE as the last value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ZalleLor;

namespace ElementalGame
{
    public enum MenuElementType
    {
        BUTTON = 0,
        OPTION,VALUE,LABEL,
        NONE
    };
}
