// Stand-ins for outside scripts (the standard image effects): camera filters that the scripts
// only switch on and off, looked up by type name.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour { }
	public class EdgeDetection : MonoBehaviour { }
	public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }
	public class SepiaTone : MonoBehaviour { }
	public class BloomOptimized : MonoBehaviour { }
	public class NoiseAndGrain : MonoBehaviour { }
	public class Grayscale : MonoBehaviour { }
	public class Blur : MonoBehaviour { }
}
