using System;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Internal ad view callback that takes only an integer unique id.
/// </summary>
internal delegate void FBAdViewBridgeExternalCallback(Int32 uniqueId);
}
