/*
 * Reuses the displacement keyword switching unchanged under its own component type.
 */
using UnityEngine;


[RequireComponent(typeof(WaterBase))]
[ExecuteInEditMode]
public class GerstnerDisplace : Displace
{
}
