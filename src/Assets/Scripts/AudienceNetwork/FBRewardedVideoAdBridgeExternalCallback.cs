using System;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal rewarded video callback that takes only an integer unique id.
/// </summary>
internal delegate void FBRewardedVideoAdBridgeExternalCallback(Int32 uniqueId);
}
