// Replacement for UFPS: the footstep sound player; nothing is heard here, so it only keeps its enabled state.
using UnityEngine;

public class vp_FootstepManager : MonoBehaviour
{
}
