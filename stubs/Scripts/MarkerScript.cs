// Stand-in for an outside script: a marker whose objectScript tells SurfaceScript the surface's
// material type and opacity.
using UnityEngine;

public class MarkerScript : MonoBehaviour
{
	public MarkedObjectScript objectScript;
}

public class MarkedObjectScript : MonoBehaviour
{
	public int materialType;
	public float surfaceOpacity = 1;
}
