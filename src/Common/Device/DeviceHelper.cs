using System;
using UnityEngine;

namespace QuaneLio.Common.Device
{
    /// <summary>
    /// Screen class of the device, from Screen size and dpi. A dpi of 0 (unknown) counts as
    /// neither tablet nor retina.
    /// </summary>
    public static class DeviceHelper
    {
        /// <summary>
        /// Screens with a diagonal of at least this many inches count as tablets.
        /// </summary>
        private const double minTabletDiagonalInInches = 6.5;

        /// <summary>
        /// Retina-class density: iPad Retina has 264 dpi, iPhone Retina 326.
        /// </summary>
        private const float minRetinaDpi = 260f;

        public static bool IsTablet
        {
            get
            {
                float dpi = Screen.dpi;
                if (dpi <= 0f)
                {
                    return false;
                }

                double widthInInches = Screen.width / dpi;
                double heightInInches = Screen.height / dpi;
                return Math.Sqrt(widthInInches * widthInInches + heightInInches * heightInInches) >= minTabletDiagonalInInches;
            }
        }

        public static bool IsRetinaDisplay()
        {
            return Screen.dpi >= minRetinaDpi;
        }
    }
}
