using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Signature for interstitial bridge callbacks that receive an error string.
/// </summary>
public delegate void FBInterstitialAdBridgeErrorCallback(string error);

}
