using AOT;
using UnityEngine;
namespace AudienceNetwork
{
/// <summary>
/// Signature for rewarded video bridge callbacks that receive an error string.
/// </summary>
public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

}
