/*
 * Animates an expanding shockwave mesh. Update scales it from Scaling.Start to Scaling.End over
 * Lifetime and sets alpha from AlphaCurve. The UpdateShockwave coroutine drapes each vertex onto
 * Terrain-layer ground, moves one pooled particle system per vertex, and kills every living damage
 * handler within the ring's reach. Start caches the mesh, material and vertices, then runs prepare
 * once; OnEnable reruns prepare on later enables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ShockWaveAnimator : MonoBehaviour
{
    [System.Serializable]
    public class ShockWaveSizes
    {
        public Vector3 Start = Vector3.one;
        public Vector3 End = Vector3.one;
    }
    
    public AnimationCurve AlphaCurve = AnimationCurve.Linear(0, 1, 1, 1);
    [Range(0, 100)]
    public float Lifetime = 1;
    public ShockWaveSizes Scaling = new ShockWaveSizes();
    
    public float ShockWaveHeightOffset = 1;
    public GameObject ParticlePrefab;
    public AudioCollection ExplodingEnemyAudio;
    public GameObject DeaditeExplosionPrefab;
    public DamageType Damage = DamageType.KandarianBlast;
    
    public float DEPLifeTime = 5f;
    
    private float remainingTime;
    
    private Mesh mesh;
    private Renderer meshRenderer;
    private Material meshMaterial;
    
    private Vector3[] originalVertices;
    private Vector3[] deformedVertices;
    
    private List<GameObject> particleSystems;
    
    private Color colour;
    
    private int terrainMask;
    
    private bool init = false;
    
    void Start() 
    {
        // A mask with only the Terrain layer bit, so the raycasts ignore every other layer.
        terrainMask = (1 << LayerMask.NameToLayer("Terrain"));
        
        // MeshFilter.mesh returns an instance owned by this object, so deforming it leaves the
        // shared asset untouched.
        mesh = GetComponent<MeshFilter>().mesh;
        meshRenderer = GetComponent<Renderer>();
        if (meshRenderer)
        {
            // Renderer.material is also a per-object instance, so alpha changes affect only this
            // shockwave.
            meshMaterial = meshRenderer.material;
            colour = meshMaterial.color; 
        }
        
        if (mesh == null || meshRenderer == null || meshMaterial == null)
        {
            Debug.LogError("ShockWaveAnimator is setup incorrectly!!!");
            return;
        }
        
        // mesh.vertices returns a fresh copy on each call, so the two arrays are independent and
        // the originals stay fixed while the others deform.
        originalVertices = mesh.vertices;
        deformedVertices = mesh.vertices;
        
        // OnEnable runs before Start, when the vertices are not yet cached, so the first prepare
        // happens here and later enables go through OnEnable.
        if (!init)
        {
            prepare();
            init = true;
        }
    }
    
    void OnEnable()
    {
        if (init)
        {
            prepare();
        }
    }
    
    private void prepare()
    {
        remainingTime = Lifetime;
		if (ParticlePrefab != null)
		{
			// Systems still held from a wave that was disabled before it ended go back to the pool.
			if (particleSystems != null)
			{
				for (var i = 0; i < particleSystems.Count; ++i)
				{
					PoolManager.Recycle(particleSystems[i]);
				}
			}

			// One entry per vertex, so particleSystems[j] follows vertex j.
			particleSystems = new List<GameObject>(originalVertices.Length);
			
			// create one particle system per vertex
			for (var i = 0; i < originalVertices.Length; ++i)
			{
				var initialPosition = transform.TransformPoint(originalVertices[i]);
				var system = PoolManager.Spawn(ParticlePrefab, initialPosition, Quaternion.identity, null);
				system.GetComponent<ParticleSystem>().Play();
				particleSystems.Add(system);
			}
		}
        
        transform.localScale = Scaling.Start;
        
        StartCoroutine("UpdateShockwave");
    }
    
    void Update()
    {
        remainingTime -= Time.deltaTime;
        
        if (remainingTime > 0) 
        {
            // blend rises from 0 to 1. For example, with Lifetime 1 and remainingTime 0.25, blend
            // is 0.75, three quarters of the way to Scaling.End.
            float blend = 1 - (remainingTime / Lifetime);
            
            transform.localScale = Vector3.Lerp(Scaling.Start, Scaling.End, blend);
            
            colour.a = AlphaCurve.Evaluate(blend);
            meshMaterial.color = colour;
        }
        
        // DEBUG
        if (Input.GetKeyDown(KeyCode.P))
         {
             remainingTime = Lifetime;
            transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
         }
    }
    
    private void updateVertexForIndex(int i)
        {
            Vector3 vt = transform.TransformPoint(originalVertices[i]);
      
            RaycastHit hit;
            // Casting from 10 units above over 20 units finds ground within 10 units above or
            // below the vertex's undeformed world position.
            Vector3 raycastOriginPoint = vt + (Vector3.up * 10);
      
            // With no hit, the vertex keeps its last position. On a hit, it eases toward the
            // ground point, raised by ShockWaveHeightOffset plus its original local height, by 10
            // × deltaTime per frame, about a sixth of the way at 60 fps.
            if (Physics.Raycast(raycastOriginPoint, Vector3.down, out hit, 20, terrainMask))
            {
                // lerp to collision point
                Vector3 collisionPoint = hit.point + (Vector3.up * ShockWaveHeightOffset);
                Vector3 localPos = transform.InverseTransformPoint(collisionPoint);
                
                // preserve initial vertex height offset
                localPos.y += originalVertices[i].y;
                
                // update vertex
                deformedVertices[i] = Vector3.Lerp(deformedVertices[i], localPos, 10 * Time.deltaTime);
            }
        }
    
    private void updateParticleSystems()
    {
        // update particle systems
        for (var j = 0; j < originalVertices.Length; ++j)
        {
            Vector3 vt = transform.TransformPoint(deformedVertices[j]);

            // The list index assumes one spawned system per vertex.
            if (particleSystems != null && particleSystems.Count > 0)
                particleSystems[j].transform.position = vt;
        }
    }
    
    private IEnumerator UpdateShockwave()
    {
        // Skips one frame before the first deform pass.
        yield return null;
        
        while (true)
        {
        
            if (remainingTime > 0) 
            {
                for (var i = 0; i < originalVertices.Length; ++i)
                {
                    updateVertexForIndex(i);
                }

				if (ParticlePrefab != null)
				{
					updateParticleSystems();
				}
    
                // The edited array must be assigned back for the mesh to change. The kill radius
                // that follows is the world distance from the centre to deformed vertex 0 only.
                mesh.vertices = deformedVertices;
    
                // get the max distance that this mesh expands, used as a max kill range
                float MaxKillDistance = Vector3.Distance(transform.position, transform.TransformPoint(deformedVertices[0]));
    
                //kill checks
				foreach(var damageHandler in vp_DamageHandler.ActiveInstances)
                {
                    // Dead handlers are skipped, so each one is damaged once.
                    if (!damageHandler.Alive())
                    {
                        continue;
                    }
                    
                    // Distance is measured in 3D between pivots, so height differences count as
                    // well.
                    float distance = Vector3.Distance(damageHandler.gameObject.transform.position, transform.position);
                    
                    if (distance <= MaxKillDistance)
                    {
                        if (ExplodingEnemyAudio != null)
                        {
                            ExplodingEnemyAudio.Play(damageHandler.transform.position);
                        }
                        
                        if (damageHandler.gameObject.GetComponent<Deadite>() != null && DeaditeExplosionPrefab != null)
                        {
                            PoolManager.Spawn(DeaditeExplosionPrefab, damageHandler.transform.position, Quaternion.identity);
                        }
                                            
                        // Deals damage equal to the handler's MaxHealth, with the configured
                        // DamageType.
                        damageHandler.Damage(damageHandler.MaxHealth, Damage);
                    }
                }
            }
    
            else
            {
                // Once the lifetime ends, emission is stopped, and the systems return to the pool
                // after 1.2 seconds.
                if (particleSystems != null && particleSystems.Count > 0)
                {
                    for (var i = 0; i < particleSystems.Count; ++i)
                    {
                        particleSystems[i].GetComponent<ParticleSystem>().Stop();
                    }
                }
                
                yield return new WaitForSeconds(1.2f);
    
                if (particleSystems != null && particleSystems.Count > 0)
                {
                    for (var i = 0; i < particleSystems.Count; ++i)
                    {
                        PoolManager.Recycle(particleSystems[i]);
                    }
                    particleSystems.Clear();
                }
            }
    
            yield return null; 
        }
    }
}
