/*
 * Thin wrapper around the FlurryAnalytics singleton in which every call sits in a try/catch that
 * hands exceptions to ExceptionLogger, so an analytics failure never reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneLio.Common.Utils;

namespace QuaneLio.Common.Analytics
{
    public class FlurryAnalyticsManager
    {
        public FlurryAnalyticsManager()
        {
        }

        public void LogEvent(string eventId)
        {
            try
            {
                FlurryAnalytics.Instance().LogEvent(eventId);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        public void LogEvent(string eventId, Dictionary<string, object> parameters, bool timed)
        {
            try
            {
                // Values are converted with Convert.ToString, which maps null to an empty string;
                // a null dictionary throws here and ends up in the catch.
                var stringParams = parameters.ToDictionary(
                    kvp => kvp.Key, 
                    kvp => Convert.ToString(kvp.Value)
                );

                FlurryAnalytics.Instance().LogEvent(eventId, stringParams, timed);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        public void LogPageView(string pageId)
        {
            try
            {
                // If the page view call throws, the named event below is skipped.
                FlurryAnalytics.Instance().LogPageview(); 

                FlurryAnalytics.Instance().LogEvent(pageId);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }   
    }
}
