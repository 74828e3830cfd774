/*
 * Exception for a layout text asset that can't be loaded by name.
 */
using System;

namespace QuaneLio.MahjongBase.Gameplay
{
    public class LayoutFileNotFoundException : Exception
    {
        public LayoutFileNotFoundException(string message)
            : base(message)
        {
        }
    }
}
