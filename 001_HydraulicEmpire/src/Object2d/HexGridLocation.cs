/*
 * One hex cell of a grid, holding a hex tile Doodad at its position, passability and walking
 * flags, a type, and the GridObject standing on it. Assigning OccupiedBy copies the occupant's
 * impassible flag, and clearing it makes the cell passable again. The tile is drawn only while the
 * cell is passable and empty, and its addon textures can be switched on by index or by name.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Hydraulic_Empire;

namespace Object2d
{
    public class HexGridLocation
    {
        public bool impassable;
        public bool walkable;
        public int type;

		/// <summary>
		/// The tile's normal tint. ResetFilter puts it back after a highlight.
		/// </summary>
		public Color baseFilterColor;
        
        public Doodad asset;
        public GridObject occupiedBy;

        public HexGridLocation(Vector3 POS, float WIDTH)
        {
            impassable = false;
            walkable = true;
            //The asset itself
            asset = new Doodad(Globals.content.Load<Model>("assets\\Misc\\HexNoTransparency"), POS, new Vector3(WIDTH / 2, WIDTH / 2, 0), new Vector3(0, 0, 0), new Vector3(1,1,1));
            asset.NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Misc\\Hex_normal");
            asset.SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Misc\\Hex_specular");
			asset.HasAlpha = true;
            // The bounding box is built once, after the model and textures are set.
            asset.SetBB();

			baseFilterColor = new Color(255, 255, 255);

			occupiedBy = null;
        }

        public bool Impassable
        {
            get
            {
                return impassable;
            }
            set
            {
                impassable = value;
            }
        }

        public GridObject OccupiedBy
        {
            get
            {
                return occupiedBy;
            }
            set
            {
                occupiedBy = value;

                // Impassability follows the occupant. Clearing the cell makes it passable even if
                // SetType had blocked it, for example a type 0 cell that had an object placed and
                // removed.
                if (occupiedBy != null)
                {
                    Impassable = occupiedBy.impassible;
                }  else
                {
                    Impassable = false;
                }
            }
        }

        /// <summary>
        /// Does nothing at present.
        /// </summary>
        public void Update()
        {
			if (asset.AddonTextures != null)
			{
			}
        }

		public void ResetFilter()
		{
			asset.FilterColor = baseFilterColor;
		}

        public void SetType (int TYPE)
        {
            type = TYPE;
            // Type 0 blocks the cell and forbids walking. Type 1 blocks it but keeps it walkable.
            // Any other type leaves both flags unchanged.
            if (type == 0)
            {
                Impassable = true;
                walkable = false;
            }
            else if (type == 1)
            {
                Impassable = true;
                walkable = true;
            }
        }

        public void SetTex(int TEXTUREID)
        {
            // Turns on only the texture at that index and leaves the others as they were. An index
            // out of range throws.
            asset.AddonTextures[TEXTUREID].active = true;
        }

        public void SetTex(string TEXTURENAME)
        {
            // Exactly the textures with this name end up active. If none match, all are switched
            // off.
            for (int i = 0; i < asset.AddonTextures.Count; i++)
            {
                if (asset.AddonTextures[i].Name == TEXTURENAME)
                {
                    asset.AddonTextures[i].active = true;
                }
                else
                {
                    asset.AddonTextures[i].active = false;
                }
            }
        }

        //The incoming shadowmap which represents the shadowmap for the light source.
        public void Draw(Texture2D SHADOWMAP)
        {	
			// Blocked or occupied cells draw no tile, so an object on the cell is seen without the
			// hex beneath it.
			if (asset != null && !Impassable && occupiedBy == null)
			{			
				asset.Draw(SHADOWMAP);
			}
        }
    }
}
