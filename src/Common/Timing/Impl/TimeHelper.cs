/*
 * Converts milliseconds to float seconds; 1500 ms gives 1.5.
 */
namespace QuaneLio.Common.Timing.Impl
{
    public static class TimeHelper
    {
        public static float MillisecondsToSeconds(double milliseconds)
        {
            return (float)(milliseconds / 1000.0);
        }
    }
}
