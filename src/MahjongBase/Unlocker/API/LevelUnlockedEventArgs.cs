/*
 * Event data carrying the Level that was unlocked, set once at construction.
 */
using System;
using QuaneLio.Common.Campaigns.Model;

namespace QuaneLio.MahjongBase.Unlocker.API
{
	public class LevelUnlockedEventArgs : EventArgs
	{
		public readonly Level Level;
		
		public LevelUnlockedEventArgs(Level level)
		{
			Level = level;
		}
	}
}
