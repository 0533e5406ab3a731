/*
 * Full-screen blood overlay: each frame is blitted through a material whose blend amount follows
 * the static BloodAmount in play mode or TestingBloodAmount in the editor. Damage messages set
 * BloodAmount and enable the component. Update then decays it and disables the component once it
 * is at or below 0.15, which also stops the render pass. The material is built in Awake and
 * destroyed in OnDestroy, which also undoes the event registration made in Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Camera Blood")]
public class CameraBlood : MonoBehaviour
{
    public Texture2D Image;
    public Texture2D Normals;

    public Shader Shader;
 
    public float TestingBloodAmount = 0.5f;
 
    public float EdgeSharpness = 1.0f;
 
    public float maxAlpha = 1.0f;
 
    public float minAlpha = 0f;
 
    /// <summary>
    /// Last value sent to _BlendAmount; each frame lerps from it, so the overlay eases toward its
    /// target instead of jumping.
    /// </summary>
    private float prevBloodAmount;
 
    public float distortion = 0.2f;

    public bool autoFadeOut = true;
    public float autoFadeOutAbsReduc = 0.05f;
    public float autoFadeOutRelReduc = 0.5f;

    public float updateSpeed = 20.0f;

    /// <summary>
    /// Floor mapped onto the bottom of the blood range: a BloodAmount of 0 still yields this value
    /// before the alpha remap.
    /// </summary>
    public static float minBloodAmount;
    public static float BloodAmount = 0;

    private Material _material;
    private vp_FPPlayerEventHandler events;

    
    void Awake()
    {
        _material = new Material(Shader);
        _material.SetTexture("_BlendTex", Image);
        _material.SetTexture("_BumpMap", Normals);
        _material.hideFlags = HideFlags.DontSave;

        this.events = GameObject.FindObjectOfType<vp_FPPlayerEventHandler>();
        if(this.events != null)
        {
            this.events.Register(this);
        }
    }

    void OnDestroy()
    {
        if(this.events != null)
        {
            this.events.Unregister(this);
        }
        DestroyImmediate(_material);
    }

    public void Update()
    {
        if(autoFadeOut)
        {
            if(BloodAmount > 0.15)
            {
                BloodAmount -= autoFadeOutAbsReduc * Time.deltaTime;
                // Frame-rate independent decay: with autoFadeOutRelReduc 0.5 the amount halves
                // every second, on top of the linear subtraction above.
                BloodAmount *= Mathf.Pow(1-autoFadeOutRelReduc,Time.deltaTime);
                BloodAmount = Mathf.Max(BloodAmount,0);
            }
            else
            {
                this.enabled = false;
            }
        }
    }
   
    void OnRenderImage (RenderTexture source, RenderTexture destination){
            if(!Application.isPlaying)
            {
                _material.SetTexture("_BlendTex", Image);
                _material.SetTexture("_BumpMap", Normals);                
                float amount = Mathf.Clamp01(TestingBloodAmount)*(1-minBloodAmount) + minBloodAmount;
                amount = Mathf.Clamp01(amount*(maxAlpha - minAlpha) + minAlpha);
                amount = Mathf.Lerp(prevBloodAmount,amount,Mathf.Clamp01(updateSpeed*Time.deltaTime));
                _material.SetFloat("_BlendAmount",amount);
                prevBloodAmount = amount;
            }
            else
            {
                // Example with minBloodAmount 0, maxAlpha 1 and minAlpha 0: BloodAmount 0.6 stays
                // 0.6 through both remaps, and at updateSpeed 20 with deltaTime 0.05 the lerp
                // factor clamps to 1, so it lands on 0.6 at once.
                float amount = Mathf.Clamp01(BloodAmount)*(1-minBloodAmount) + minBloodAmount;
                amount = Mathf.Clamp01(amount*(maxAlpha - minAlpha) + minAlpha);
                amount = Mathf.Lerp(prevBloodAmount,amount,Mathf.Clamp01(updateSpeed*Time.deltaTime));
                _material.SetFloat("_BlendAmount",amount);
                prevBloodAmount = amount;
            }
            _material.SetFloat("_EdgeSharpness",EdgeSharpness);
            _material.SetFloat("_Distortion",distortion);

            Graphics.Blit (source, destination, _material);
    }
    protected void OnMessage_HUDDamage(float intensity)
    {
        // Overwrites rather than adds, so a weaker hit lowers the overlay; re-enabling lets the
        // fade and render pass run again.
        BloodAmount = intensity;
        if(BloodAmount > 0)
            this.enabled = true;
    }

    public void UpdateNormalTexture()
    {
        _material.SetTexture("_BumpMap", Normals);
    }

}
