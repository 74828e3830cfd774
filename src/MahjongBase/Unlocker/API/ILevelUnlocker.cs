/*
 * Exposes only the LevelUnlocked event, which carries LevelUnlockedEventArgs.
 */
using System;

namespace QuaneLio.MahjongBase.Unlocker.API {

    public interface ILevelUnlocker {
        event EventHandler<LevelUnlockedEventArgs> LevelUnlocked;
    }
}
