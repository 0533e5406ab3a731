// Library replacement: Standard Assets WaterBase, an empty component.
using UnityEngine;

public class WaterBase : MonoBehaviour
{
}
