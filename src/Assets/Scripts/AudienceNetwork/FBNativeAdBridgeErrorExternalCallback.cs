using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal native ad error callback that takes a unique id before the error.
/// </summary>
internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
}
