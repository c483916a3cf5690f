/*
 * Declares the callback signature for highscore clicks: a level and backTo value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Steamworks;
namespace Hydraulic_Empire
{
    public delegate void HighscoresClick(int level, int backTo);
}
