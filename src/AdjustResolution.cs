/*
 * Component with no members; attaching it changes nothing.
 */
using UnityEngine;

public class AdjustResolution : MonoBehaviour
{

}
