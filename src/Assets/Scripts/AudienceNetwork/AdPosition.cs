/*
 * Ad placement options: top, bottom, or custom, which has value 0.
 */
using UnityEngine;
namespace AudienceNetwork
{
public enum AdPosition
{
    TOP = 1,
    BOTTOM = 2,
    CUSTOM = 0
}
}
