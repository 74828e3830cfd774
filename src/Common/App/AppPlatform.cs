/*
 * Target platforms numbered 0 through 3, with Unknown set apart at 999.
 */
using UnityEngine;

namespace QuaneLio.Common.App
{
    public enum AppPlatform { Android = 0, IOS = 1, WebPlayer = 2, WindowsPhone8 = 3, Unknown = 999 }
}
