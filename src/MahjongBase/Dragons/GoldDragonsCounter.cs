/*
 * Awards up to three gold dragons per level by comparing the level's best time with a time limit.
 * The two concrete counters differ only in the limit: one uses a fixed value for every level, the
 * other multiplies the tile count by seconds per tile. Campaign totals add up the per-level
 * awards, and the maximum is three per level.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.Campaigns.Model;

namespace QuaneLio.MahjongBase.Dragons
{
  public class GoldDragonsMinutesPerLevelCounter : GoldDragonsCounterBase
  {
    private readonly float minutesInSeconds;

    public GoldDragonsMinutesPerLevelCounter(float? minutesInSeconds)
    {
      if (minutesInSeconds == null)
      {
        throw new System.ArgumentNullException("minutesInSeconds");
      }

      this.minutesInSeconds = minutesInSeconds.Value;
    }

    protected override float GetLevelMaxTimeInSeconds(Level level)
    {
      if (level == null)
      {
        throw new System.ArgumentNullException("level");
      }

      // The level is only null-checked; every level gets the same limit whatever its size.
      return minutesInSeconds;
    }
  }

  public class GoldDragonsSecondsPerTileCounter : GoldDragonsCounterBase
  {
    private readonly float secondsPerTile;

    public GoldDragonsSecondsPerTileCounter(float? secondsPerTile)
    {
      if (secondsPerTile == null)
      {
        throw new ArgumentNullException("secondsPerTile");
      }

      this.secondsPerTile = secondsPerTile.Value;
    }

    protected override float GetLevelMaxTimeInSeconds(Level level)
    {
      if (level == null)
      {
        throw new ArgumentNullException("level");
      }

      // A missing tile count gives a limit of 0, which no time can beat, so the level earns 0.
      // With 144 tiles at 2 s, the limit is 288 s.
      return level.Tiles.GetValueOrDefault() * secondsPerTile;
    }
  }

  public abstract class GoldDragonsCounterBase
  {
    public int GetGoldDragons(Campaign campaign)
    {
      var gold = 0;
      foreach (var level in campaign.Levels)
      {
        gold += GetGoldDragons(level);
      }

      return gold;
    }

    public int GetGoldDragons(Level level)
    {
      var maxTimeInSeconds = GetLevelMaxTimeInSeconds(level);

      return GetGoldDragons(level.BestTime, maxTimeInSeconds);
    }

    private int GetGoldDragons(float? bestTime, float maxTimeInSeconds)
    {
      if (bestTime == null)
      {
        return 0;
      }

      // All bounds are strict. With a 288 s limit: 143 gives 3, 144 gives 2, 216 gives 1, and 288
      // or more gives 0. A level with no best time earns 0.
      if (bestTime < (maxTimeInSeconds * 0.5f))
      {
        return 3;
      }
      

      if (bestTime < (maxTimeInSeconds * 0.75f))
      {
        return 2;
      }
      

      if (bestTime < (maxTimeInSeconds))
      {
        return 1;
      }

      return 0;
    }

    public int GetAvailableGoldDragons(Campaign campaign)
    {
      // Three is the most any one level can earn, so this is the campaign's ceiling.
      return GetCampaignLevels(campaign).Count * 3;
    }

    private IList<Level> GetCampaignLevels(Campaign campaign)
    {
      return campaign.Levels;
    }

    protected abstract float GetLevelMaxTimeInSeconds(Level level);
  }
}
