using System;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal native ad callback that takes only an integer unique id.
/// </summary>
internal delegate void FBNativeAdBridgeExternalCallback(Int32 uniqueId);
}
