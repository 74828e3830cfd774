/*
 * Sends screen views to Google Analytics as plain HTTP GET hits built by hand. The constructor
 * captures the application's tracking id, bundle id, name and version, plus the screen resolution
 * and a device identifier, once; every later hit reuses those cached fields. LogScreen is the
 * guarded entry point that logs any exception, while LogMobileAppScreen builds and fires the
 * request without waiting for its result.
 */
using System;
using System.Collections;
using QuaneLio.Common.App;
using QuaneLio.Common.Utils;
using UnityEngine;

namespace QuaneLio.Common.Analytics
{
    public class GoogleAnalyticsManager
    {
        public GoogleAnalyticsManager(IApplication application)
        {
            if (application == null) { throw new ArgumentNullException("application"); }

            InitApplicationFields(application);

            InitDeviceFields();
        }
            
        private void InitApplicationFields(IApplication application)
        {
            propertyID = application.GoogleAnalyticsTrackingID;
            bundleID = application.BundleID;
            appName = application.ApplicationName;
            appVersion = application.Version;
        }

        private void InitDeviceFields()
        {
            // Resolution is read at construction, so later changes in screen size are not
            // reflected in hits.
            screenRes = Screen.width + "x" + Screen.height;
            clientID = UniqueIdentifierHelper.GetUniqueIdentifier();
        }
            
        public void LogScreen(string title)
        {
            try
            {
                LogMobileAppScreen(title);
            }
            catch (Exception exception)
            {
                ExceptionLogger.Log(exception);
            }
        }

        //api_doc: https://developers.google.com/analytics/devguides/collection/protocol/v1/reference
        public void LogMobileAppScreen(string title)
        {
            // No hits are sent from the editor.
            if (Application.isEditor)
            {
                return;
            }

            // The title, app name and client id are URL-escaped before going into the query
            // string.
            title = WWW.EscapeURL(title);

            var url = 
                "http://www.google-analytics.com/collect?v=1&ul=en-us&t=appview" +
                "&sr=" + screenRes + 
                "&an=" + WWW.EscapeURL(appName) + 
                "&a=448166238" +
                "&tid=" + propertyID +
                "&aid=" + bundleID +
                "&cid=" + WWW.EscapeURL(clientID) +
                "&_u=.sB" +
                "&av=" + appVersion + 
                "&_v=ma1b3" + 
                "&cd=" + title + 
                "&qt=2500" +
                "&z=185";

            // Creating the WWW object starts the request; nothing keeps the object or reads the
            // response.
            new WWW(url);
        }

        /// <summary>
        /// Coroutine that polls once per frame until the request finishes, then logs success, the
        /// returned status line or the error.
        /// </summary>
        private IEnumerator LogResponse(WWW request)
        {
            while (!request.isDone)
            {
                yield return null;
            }

            if (request.error == null)
            {
                // Without a STATUS header the report is logged as sent rather than succeeded.
                if (request.responseHeaders.ContainsKey("STATUS"))
                {
                    if (request.responseHeaders["STATUS"] == "HTTP/1.1 200 OK")
                    {
                        Debug.Log("Google Mobile App Analytics report succeed.");
                    }
                    else
                    {
                        Debug.LogWarning(request.responseHeaders["STATUS"]);
                    }
                }
                else
                {
                    Debug.Log("Google Mobile App Analytics report sent.");
                }
            }
            else
            {
                Debug.LogWarning(request.error);
            }
        }

        #region Private fields

        private string propertyID;
        private string bundleID;
        private string appName;
        private string appVersion;
        private string screenRes;
        private string clientID;
            
        #endregion
    }
}
