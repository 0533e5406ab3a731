/*
 * Once on Start, also in edit mode, copies renderOrder into the sorting order of this particle
 * system's renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleRenderOrder : MonoBehaviour 
{
    public int renderOrder = 0;

	// Use this for initialization
	void Start () 
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = renderOrder;
	}
}
