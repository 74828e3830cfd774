/*
 * Collects the bounding box of tile positions in the x–y plane and exposes its centre. Callers
 * feed each position through SaveTilePositionIfNeeded, then read the corners or
 * TileSetCenterPosition; z is ignored.
 */
using UnityEngine;

namespace QuaneLio.MahjongBase.Gameplay
{
    public class GameplayMetadata
    {
        private Vector3 topLeftTilePositionInWorldUnits;
        private Vector3 bottomRightTilePositionInWorldUnits;

        public GameplayMetadata()
        {
            // The corners start at opposite extremes, so the first saved position sets all four
            // values; each Vector2 widens to a Vector3 with z = 0.
            topLeftTilePositionInWorldUnits = new Vector2(float.MaxValue, float.MinValue);
            bottomRightTilePositionInWorldUnits = new Vector2(float.MinValue, float.MaxValue);
        }

        public void SaveTilePositionIfNeeded(Vector3 position)
        {
            // Top-left keeps the smallest x and largest y, bottom-right the largest x and smallest
            // y. Saving (0,0), (4,−2) and (2,1) gives top-left (0,1), bottom-right (4,−2) and
            // centre (2,−0.5).
            if(position.x < topLeftTilePositionInWorldUnits.x)
            {
                topLeftTilePositionInWorldUnits.x = position.x;
            }
            if(position.y > topLeftTilePositionInWorldUnits.y)
            {
                topLeftTilePositionInWorldUnits.y = position.y;
            }
            if(position.x > bottomRightTilePositionInWorldUnits.x)
            {
                bottomRightTilePositionInWorldUnits.x = position.x;
            }
            if(position.y < bottomRightTilePositionInWorldUnits.y)
            {
                bottomRightTilePositionInWorldUnits.y = position.y;
            }
        }

        public Vector3 TilesetSizeInWorldUnits { get; set;}

        /// <summary>
        /// With no saved positions the sentinels cancel out, since float.MinValue is
        /// −float.MaxValue, so the centre is (0,0).
        /// </summary>
        public Vector2 TileSetCenterPosition
        {
            get
            {
                return new Vector2
                {
                    x = (BottomRightTilePositionInWorldUnits.x + TopLeftTilePositionInWorldUnits.x) / 2,
                    y = (BottomRightTilePositionInWorldUnits.y + TopLeftTilePositionInWorldUnits.y) / 2
                };
            }
        }

        public Vector3 TopLeftTilePositionInWorldUnits
        {
            get { return topLeftTilePositionInWorldUnits; }
        }

        public Vector3 BottomRightTilePositionInWorldUnits
        {
            get { return bottomRightTilePositionInWorldUnits; }
        }
    }
}
