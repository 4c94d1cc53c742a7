using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal interstitial error callback that takes a unique id before the error.
/// </summary>
internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
}
