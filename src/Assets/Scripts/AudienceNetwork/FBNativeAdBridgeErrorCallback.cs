using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Signature for native ad bridge callbacks that receive an error string.
/// </summary>
public delegate void FBNativeAdBridgeErrorCallback(string error);

}
