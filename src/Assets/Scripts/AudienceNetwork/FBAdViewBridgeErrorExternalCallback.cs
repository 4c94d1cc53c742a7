using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal ad view error callback that takes a unique id before the error.
/// </summary>
internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
}
