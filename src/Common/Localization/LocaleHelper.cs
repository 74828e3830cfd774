/*
 * Loads a JSON table of localized strings from Resources and looks up text by key. The constructor
 * tries the file named after the device's system language and falls back to English if that file
 * is missing. If the English file is also missing, the exception escapes the constructor. GetText
 * and Format share one lookup, which throws for unknown keys.
 */
using Facebook.MiniJSON;
using System.Collections.Generic;
using UnityEngine;

namespace QuaneLio.Common.Localization
{
    public class LocaleHelper : ILocaleHelper
    {
        public string CurrentLanguage { get; private set; }

        private Dictionary<string, object> localizedStrings;

        private SystemLanguage defaultLanguage = SystemLanguage.English;

        /// <summary>
        /// A strip 20 pixels high across the top of the screen, sized from the screen width when
        /// the helper is constructed; it holds the missing-key message.
        /// </summary>
        private Rect exceptionRect = new Rect(0, 0, Screen.width, 20);

        public LocaleHelper()
        {
            if (!TryLoadLocalizedDictionary())
            {
                LoadDefaultLocalizedDictionary();
            }
        }

        private bool TryLoadLocalizedDictionary()
        {
            try
            {
                // On success CurrentLanguage becomes the system language name; only a missing file
                // is caught, and other errors propagate.
                LoadLocalizedDictionary(GetSystemLanguage());
                return true;
            }
            catch (LocalizedFileNotFoundException exception)
            {
                Debug.Log(exception.Message);
                Debug.Log(exception.StackTrace);
            }

            return false;
        }

        private static string GetSystemLanguage()
        {
            return Application.systemLanguage.ToString();
        }

        private void LoadLocalizedDictionary(string languageName)
        {
            // The path is Strings/ plus the enum name, e.g. SystemLanguage.French loads
            // Resources/Strings/French.
            TextAsset stringsTextFile = Resources.Load("Strings/" + languageName, typeof(TextAsset)) as TextAsset;
            if (stringsTextFile == null)
            {
                throw new LocalizedFileNotFoundException(MakeLocalizedFileNotFoundExceptionMessage(languageName));
            }
            localizedStrings = Json.Deserialize(stringsTextFile.text) as Dictionary<string, object>;
            CurrentLanguage = languageName;
        }

        private static string MakeLocalizedFileNotFoundExceptionMessage(string localizedFilename)
        {
            return string.Format("Localized string file '{0}' not found!", localizedFilename);
        }

        private void LoadDefaultLocalizedDictionary()
        {
            LoadLocalizedDictionary(defaultLanguage.ToString());
        }

        private string GetLocalizedString(string key)
        {
            if (localizedStrings.ContainsKey(key))
            {
                // Values go through ToString, so numeric JSON values come back as their text form.
                return localizedStrings[key].ToString();
            }

            var exceptionMessage = MakeLocalizedKeyNotFoundExceptionMessage(key, CurrentLanguage);
            // In debug builds the message is also drawn on screen before the exception is thrown.
            if (Debug.isDebugBuild)
            {
                DrawLocalizedKeyNotFoundException(exceptionMessage);
            }
            throw new LocalizedKeyNotFoundException(key, exceptionMessage);
        }

        private static string MakeLocalizedKeyNotFoundExceptionMessage(string key, string language)
        {
            return string.Format("Localized key '{0}' not found inside the loaded '{1}' text asset!", key, language);
        }

        private void DrawLocalizedKeyNotFoundException(string message)
        {
            GUI.Label(exceptionRect, message);
        }

        public string GetText(string str)
        {
            return GetLocalizedString(str);
        }

        public string Format(string fmt, params object[] args)
        {
            // The key's localized value serves as the format string, e.g. a value of "Score: {0}"
            // with argument 5 gives "Score: 5".
            return string.Format(GetLocalizedString(fmt), args);
        }
    }
}
