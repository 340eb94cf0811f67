// Stand-in of the tilt-shift image effect: a camera component that draws nothing.
using UnityEngine;

public class TiltShift : MonoBehaviour
{
}
