/*
 * An empty subclass that adds nothing to UFPSBehaviour.
 */
using UnityEngine;

public class GameImplementation : UFPSBehaviour
{
}
