// Stand-ins for outside namespaces the scripts name only in `using` lines (the engine's social
// platforms namespace and the Boomlagoon JSON add-on), and for the engine's MotionBlur image
// effect, which the scripts only switch on and off.
using UnityEngine;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only here so the namespace exists.</summary>
	internal static class SocialPlatformsNamespace
	{
	}
}

namespace Boomlagoon.JSON
{
	/// <summary>Only here so the namespace exists.</summary>
	internal static class BoomlagoonJsonNamespace
	{
	}
}

/// <summary>
/// The motion blur image effect on a camera: a component whose `enabled` flag switches it; the
/// blur itself is the renderer's.
/// </summary>
public class MotionBlur : MonoBehaviour
{
}
