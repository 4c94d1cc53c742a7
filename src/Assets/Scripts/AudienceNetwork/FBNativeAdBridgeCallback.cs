using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Signature for native ad bridge callbacks that carry no arguments.
/// </summary>
public delegate void FBNativeAdBridgeCallback();
}
