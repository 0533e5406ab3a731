// Library replacement: DynamicBone, a component that simulates nothing.
using UnityEngine;

public class DynamicBone : MonoBehaviour
{
}
