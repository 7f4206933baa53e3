using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ExtensionLib.TextRendering
{
    public enum SpriteFontDrawableAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
