using System;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal interstitial callback that takes only an integer unique id.
/// </summary>
internal delegate void FBInterstitialAdBridgeExternalCallback(Int32 uniqueId);
}
