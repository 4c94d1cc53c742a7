using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal choice between a standard native ad and a native banner ad.
/// </summary>
internal enum NativeAdType
{
  NativeAd,
  NativeBannerAd,
}
}
