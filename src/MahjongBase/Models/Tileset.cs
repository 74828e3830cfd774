/*
 * Holds the placeholder tile made from a layout, the exception for an invalid tileset, and the
 * Tileset component. Tileset keeps tile size settings and loads one sprite per tile name plus a
 * shadow. LoadResources fetches the sprites through the context's GameSpriteProvider and throws
 * InvalidTilesetException when IsValid fails. Textures and Shadow stay null until LoadResources
 * has run.
 */
using UnityEngine;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.UIProviders;

namespace QuaneLio.MahjongBase.Models
{
    public class PlaceholderTile
    {
        /// <summary>
        /// In layout units as set by LayoutFactory: half-unit x and y steps and a floor index of
        /// zero or below. GameplayLoader converts it to world space.
        /// </summary>
        public Vector3 Position;

        public PlaceholderTile(Vector3 position)
        {
            Position = position;
        }
    }

    public class InvalidTilesetException : System.Exception
    {
        public InvalidTilesetException()
            : base()
        {
        }
    }

    public class Tileset : MonoBehaviour
    {
        private const int DefaultTexturesLength = 42;

        private MahjongContextBase _mahjongContext;

        public Vector3 SizeInWorldUnits;
        public Vector2 PerspectiveSizeInWorldUnits;
        public Sprite[] Textures { get; private set; }
        public Sprite Shadow { get; private set; }
        public GameObject Prefab;
        /// <summary>
        /// Depth added per layout row when GameplayLoader converts tile positions to world space.
        /// </summary>
        public float DeltaZPerLineInWorldUnits;

        /// <summary>
        /// Sprite order follows this list, so a tile kind's index in Textures is its index here;
        /// the 42 names match DefaultTexturesLength.
        /// </summary>
        private readonly string[] Tiles = new string[] {
            "Bamboo-2",
            "Bamboo-3",
            "Bamboo-4",
            "Bamboo-5",
            "Bamboo-6",
            "Bamboo-7",
            "Bamboo-8",
            "Bamboo-9",
            "Bamboo-Bird",
            "Man-1",
            "Man-2",
            "Man-3",
            "Man-4",
            "Man-5",
            "Man-6",
            "Man-7",
            "Man-8",
            "Man-9",
            "Pin-1",
            "Pin-2",
            "Pin-3",
            "Pin-4",
            "Pin-5",
            "Pin-6",
            "Pin-7",
            "Pin-8",
            "Pin-9",
            "Wind-East",
            "Wind-North",
            "Wind-South",
            "Wind-West",
            "Dragon-Green",
            "Dragon-Red",
            "Dragon-White",
            "Flowers-1",
            "Flowers-2",
            "Flowers-3",
            "Flowers-4",
            "Season-1",
            "Season-2",
            "Season-3",
            "Season-4"
        };

        public void LoadResources(int scaleFactor)
        {
            Textures = MakeTextures();
            Shadow = MakeShadow();

            if(!IsValid)
            {
                throw new InvalidTilesetException();
            }
        }

        private Sprite[] MakeTextures()
        {
            int i = 0;
            var tiles = new Sprite[DefaultTexturesLength];
            foreach(string path in Tiles)
            {
                // Fills the array by position, so a name list longer than the array would throw
                // IndexOutOfRangeException.
                tiles[i++] = gameSpriteProvider.Tile(path);
            }

            return tiles;
        }

        private Sprite MakeShadow()
        {
            return gameSpriteProvider.Shadow();
        }

        private bool IsValid
        {
            get
            {
                return Textures.Length == DefaultTexturesLength &&
                        Shadow != null;
            }
        }

        private GameSpriteProvider gameSpriteProvider
        {
            get { return MahjongContext.GameSpriteProvider; }
        }

        private MahjongContextBase MahjongContext
        {
            get
            {
                if(_mahjongContext == null)
                {
                    _mahjongContext = FindObjectOfType<MahjongContextBase>();
                }

                return _mahjongContext;
            }
        }
    }
}
