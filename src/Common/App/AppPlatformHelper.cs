namespace QuaneLio.Common.App
{
    public static class AppPlatformHelper
    {
        public static AppPlatform CurrentAppPlatform {
            get
            {
#if UNITY_ANDROID
                return AppPlatform.Android;
#elif UNITY_IPHONE
                return AppPlatform.IOS;
#else
                return AppPlatform.Unknown;
                #endif
            }
        }
    }
}
