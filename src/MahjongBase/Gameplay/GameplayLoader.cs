/*
 * Sets up a game scene on Start and keeps the camera fitted while tiles change. Start checks the
 * inspector references, loads and parses the current layout, loads the tileset sprites and places
 * one tile per layout slot through the game adapter. It then fits the camera to the bounding box
 * of the placed tiles. Later, matches and undos recompute that box from the adapter's remaining
 * tiles and refit, and removed ads rebuild the viewport. Services come from a MahjongContextBase
 * found in the scene and cached.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Device;
using QuaneLio.MahjongBase.BoardLayout;
using QuaneLio.MahjongBase.BoardLayout.Models;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Game;
using QuaneLio.MahjongBase.Models;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Gameplay
{
    public class GameplayLoader : MonoBehaviour
    {
        private IAdsDisplayManager _adsDisplayManager;
        private IAdvertisingManager _advertisingManager;
        private MahjongContextBase _mahjongContext;

        public bool Debug;

        public Tileset Tileset;
        public GameAdapterBase GameAdapter;
        public GameplayCameraController GameplayCameraController;
        public GameplayViewportControllerBase GameplayViewportManager;
        public GameplayBoarderRenderer GameplayBoarderRenderer;

        private void Start()
        {
            if(Tileset == null)
            {
                throw new ArgumentNullException("Tileset");
            }

            if(GameAdapter == null)
            {
                throw new ArgumentNullException("GameAdapter");
            }

            if(GameplayCameraController == null)
            {
                throw new ArgumentNullException("GameplayCameraController");
            }

            if(GameplayBoarderRenderer == null)
            {
                throw new ArgumentNullException("GameplayBoarderRenderer");
            }

            if(GameplayViewportManager == null)
            {
                throw new ArgumentNullException("GameplayViewportManager");
            }

            // Sprites are loaded before the adapter gets the tileset and before tiles are
            // instantiated from it. The viewport is set before fitting, since AutoZoomCamera reads
            // the camera rect. MinOrthographicSize is assigned before SetupGamePlayCamera reads
            // its Value.
            Layout layout = LoadLayout();
            Tileset.LoadResources(scaleFactor);
            GameAdapter.SetTileSet(Tileset);
            GameplayViewportManager.SetupViewport();
            GameplayCameraController.MinOrthographicSize = GetMinOrthographicSize();
            GameplayMetadata sceneData = MakeSceneData(MakeLayoutTiles(layout, Tileset));
            SetupGamePlayCamera(sceneData);
        }

        /// <summary>
        /// GameAdapterBase's events are static, so OnDisable removes these handlers, or a disabled
        /// loader would still be called. OnEnable runs before Start, so the context lookup may
        /// first happen here.
        /// </summary>
        private void OnEnable()
        {
            adsDisplayManager.AdsRemoved += HandleAdsRemoved;
            GameAdapterBase.OnTilesMatched += HandleNumberOfTilesChanged;
            GameAdapterBase.OnUndo += HandleNumberOfTilesChanged;
        }

        private void OnDisable()
        {
            adsDisplayManager.AdsRemoved -= HandleAdsRemoved;
            GameAdapterBase.OnTilesMatched -= HandleNumberOfTilesChanged;
            GameAdapterBase.OnUndo -= HandleNumberOfTilesChanged;
        }

        /// <summary>
        /// Recomputes the camera rect from the borders the viewport controller reports now.
        /// </summary>
        private void HandleAdsRemoved(object sender, EventArgs e)
        {
            GameplayViewportManager.SetupViewport();
        }

        /// <summary>
        /// Refits only to tiles still on the board, so the camera tightens as tiles are matched and
        /// widens again after an undo.
        /// </summary>
        private void HandleNumberOfTilesChanged()
        {
            SetupGamePlayCamera(MakeSceneData(GameAdapter.RemainingTiles));
        }

        private float GetMinOrthographicSize()
        {
            float scale;
            // The minimum camera size is the tile height times 1.75 on phones and 2.62 on tablets;
            // a tile 0.8 units high gives 1.4 or 2.096.
            if(!DeviceHelper.IsTablet)
            {
                scale = 1.75f;
            }
            else
            {
                scale = 2.62f;
            }
            return Tileset.SizeInWorldUnits.y * scale;
        }

        private Layout LoadLayout()
        {
            string layoutFilename = GetLayoutFilename();

            // Resources.Load returns null when no TextAsset exists at Layouts/<name>, and that
            // becomes a LayoutFileNotFoundException.
            var layoutAsset = (TextAsset)Resources.Load("Layouts/" + layoutFilename, typeof(TextAsset));
            if(layoutAsset == null)
            {
                throw new LayoutFileNotFoundException(MakeLayoutFileNotFoundExceptionMessage(layoutFilename));
            }

            Layout layout = new LayoutParser().Parse(layoutAsset);

            if(Debug)
            {
                UnityEngine.Debug.Log(string.Format("Loaded {0}", layout));
            }

            return layout;
        }

        private string MakeLayoutFileNotFoundExceptionMessage(string layout)
        {
            return string.Format("Layout file '{0}' not found!", layout);
        }

        private string GetLayoutFilename()
        {
            string layout = gameLayoutManager.CurrentLayoutFilename;

            if(Debug)
            {
                UnityEngine.Debug.Log(
                    string.Format("Loading the {0} layout...", 
                                  layout));
            }

            return layout;
        }

        private Vector3[] MakeLayoutTiles(Layout layout, Tileset tileset)
        {
            // Returns one position per tile, in layout order, each being where that tile was
            // instantiated.
            Vector3[] poss = new Vector3[layout.Tiles.Count];
            int i = 0;
            foreach(PlaceholderTile tile in layout.Tiles)
            {
                Vector3 currentTilePosition = MakeCurrentTilePosition(tile, tileset);
                GameAdapter.InstantiateTile(tile, tileset, currentTilePosition);
                poss[i++] = currentTilePosition;
            }
            return poss;
        }

        private static Vector3 MakeCurrentTilePosition(PlaceholderTile tile, Tileset tileset)
        {
            // Converts layout units to world units. For layout (1.5, -1, -1), tile size (2, 3, 1),
            // perspective (0.2, 0.3) and row step 0.1: x = 3 − 0.2 = 2.8, y = −3 − 0.3 = −3.3, and
            // z = −1 − 0.1 = −1.1.
            return new Vector3
            {
                x = tile.Position.x * tileset.SizeInWorldUnits.x + 
                tile.Position.z * tileset.PerspectiveSizeInWorldUnits.x,
                y = tile.Position.y * tileset.SizeInWorldUnits.y + 
                tile.Position.z * tileset.PerspectiveSizeInWorldUnits.y,
                z = tile.Position.z * tileset.SizeInWorldUnits.z +
                tile.Position.y * tileset.DeltaZPerLineInWorldUnits
            };
        }

        private void SetupGamePlayCamera(GameplayMetadata gameplayMetadata)
        {
            // With a custom zoom the camera is left alone. Otherwise the metadata goes to the
            // boarder renderer before its Boarder is read.
            if(GameplayCameraController.ShouldAutoZoomCamera())
            {
                GameplayBoarderRenderer.GameplayMetadata = gameplayMetadata;
                GameplayCameraController.AutoZoomCamera(GameplayBoarderRenderer.Boarder);
                GameplayCameraController.CenterLayoutOnCamera(gameplayMetadata);
            }
        }

        private GameplayMetadata MakeSceneData()
        {
            return new GameplayMetadata
            {
                TilesetSizeInWorldUnits = Tileset.SizeInWorldUnits,
            };
        }

        private GameplayMetadata MakeSceneData(Vector3[] tilesPositions)
        {
            GameplayMetadata scene = MakeSceneData();
            foreach(Vector3 pos in tilesPositions)
            {
                scene.SaveTilePositionIfNeeded(pos);
            }

            return scene;
        }

        private GameplayMetadata MakeSceneData(tile[] tiles)
        {
            GameplayMetadata scene = MakeSceneData();
            foreach(tile tile in tiles)
            {
                // Tiles put back by an undo record tile.position only in their first LateUpdate,
                // after OnUndo; the transform already holds it.
                scene.SaveTilePositionIfNeeded(tile.transform.position);
            }

            return scene;
        }

        private int scaleFactor
        {
            get { return MahjongContext.GameScaleFactor; }
        }

        private GameLayoutManager gameLayoutManager
        {
            get { return MahjongContext.GameLayoutManager; }
        }

        /// <summary>
        /// Resolved from the context on first use and cached once non-null.
        /// </summary>
        private IAdsDisplayManager adsDisplayManager
        {
            get
            {
                if(_adsDisplayManager == null)
                {
                    _adsDisplayManager = MahjongContext.AdsDisplayManager;
                }
                return _adsDisplayManager;
            }
        }
        private IAdvertisingManager advertisingManager
        {
            get
            {
                if(_advertisingManager == null)
                {
                    _advertisingManager = MahjongContext.AdvertisingManager;
                }
                return _advertisingManager;
            }
        }

        private MahjongContextBase MahjongContext
        {
            // The FindObjectOfType result is cached; a null result is looked up again on the next
            // access.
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
