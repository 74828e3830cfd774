/*
 * Buckets raw game measurements into fixed string ranges so analytics events group players into a
 * small set of values. Each method walks an ascending chain of upper bounds and returns the label
 * of the first bound the value does not exceed. Every upper bound is therefore inclusive, and
 * anything past the last bound falls into an open-ended label.
 */
using System;

namespace QuaneLio.Common.Analytics
{
    public class GameAnalyticsFilters
    {
        #region Public constructors

        public GameAnalyticsFilters()
        {
        }
            
        #endregion

        #region Public methods

        // Filters
        public string FilterTimeElapsedInMinutes(TimeSpan timeElapsed)
        {
            // TotalMinutes is fractional, so 90 seconds gives 1.5 and the label "1-3min"; exactly
            // 3 minutes still gives "1-3min", while 3 minutes and 1 second gives "3-5min". Zero or
            // negative spans fall into "0-1min".
            double minutes = timeElapsed.TotalMinutes;

            if (minutes <= 1d)
            {
                return "0-1min";
            }
            else if (minutes <= 3d)
            {
                return "1-3min";
            }
            else if (minutes <= 5d)
            {
                return "3-5min";
            }
            else if (minutes <= 10d)
            {
                return "5-10min";
            }
            else if (minutes <= 15d)
            {
                return "10-15min";
            }
            else if (minutes <= 20d)
            {
                return "15-20min";
            }
            else if (minutes <= 25d)
            {
                return "20-25min";
            }
            else if (minutes <= 30d)
            {
                return "25-30min";
            }
            else if (minutes <= 35d)
            {
                return "30-35min";
            }
            else if (minutes <= 40d)
            {
                return "35-40min";
            }
            else
            {
                // Any span over 40 minutes, with no upper limit.
                return "40-Nmin";
            }
        }

        public string FilterPointsRange(int points)
        {
            // Labels share their edge values but the inclusive checks decide: 10 gives "0-10", 11
            // gives "10-50", 1000 gives "900-1000", 2001 gives "2000-N"; negative points return
            // "0-10".
            if (points <= 10)
            {
                return "0-10";
            }
            else if (points <= 50)
            {
                return "10-50";
            }
            else if (points <= 100)
            {
                return "50-100";
            }
            else if (points <= 200)
            {
                return "100-200";
            }
            else if (points <= 300)
            {
                return "200-300";
            }
            else if (points <= 400)
            {
                return "300-400";
            }
            else if (points <= 500)
            {
                return "400-500";
            }
            else if (points <= 600)
            {
                return "500-600";
            }
            else if (points <= 700)
            {
                return "600-700";
            }
            else if (points <= 800)
            {
                return "700-800";
            }
            else if (points <= 900)
            {
                return "800-900";
            }
            else if (points <= 1000)
            {
                return "900-1000";
            }
            else if (points <= 2000)
            {
                return "1000-2000";
            }
            else
            {
                return "2000-N";
            }
        }
            
        #endregion
    }
}
