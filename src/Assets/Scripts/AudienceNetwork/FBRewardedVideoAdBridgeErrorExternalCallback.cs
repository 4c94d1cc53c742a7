using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal rewarded video error callback that takes a unique id before the error.
/// </summary>
internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);
}
