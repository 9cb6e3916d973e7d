// Stand-in for an outside script of the effects package: CFX_AutoStopLoopedEffect only switches
// it off.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
}
