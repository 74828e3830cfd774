/*
 * Exposes one flag reporting whether an ad impression is currently visible.
 */
using UnityEngine;

namespace QuaneLio.Common.Advertising.API
{
    public interface IAdVisibilitityProvider
    {
        bool IsAdImpressionVisible { get; }
    }
}
