using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Signature for ad view bridge callbacks that receive an error string.
/// </summary>
public delegate void FBAdViewBridgeErrorCallback(string error);

}
