// Stand-in of the mirror reflection effect: a component that renders no reflection.
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
}
