/*
 * Runs a camera's image effects by hand after rendering, chaining their OnRenderImage methods on
 * RenderOutput. Start finds each effect's method by reflection and binds it to a delegate, keeping
 * a null entry where binding fails so that renderFunctions stays index-aligned with
 * PostprocessingEffects. OnPostRender ping-pongs between RenderOutput and a temporary texture of
 * the camera's pixel size through each enabled effect. It then copies the result back if it ended
 * in the temporary texture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class ManualPostprocessing : MonoBehaviour {

    public MonoBehaviour[] PostprocessingEffects;
    public RenderTexture RenderOutput;

	private Camera processedCamera;
    private List<Action<RenderTexture, RenderTexture>> renderFunctions;

	// Use this for initialization
	void Start () {
        this.processedCamera = GetComponent<Camera>();

        this.renderFunctions = new List<Action<RenderTexture, RenderTexture>>(this.PostprocessingEffects.Length);
        foreach(var effect in this.PostprocessingEffects)
        {
            var effectType = effect.GetType();
            // The non-public lookup is needed because effects such as CameraBlood declare
            // OnRenderImage without an access modifier, which makes it private.
            var methodInfo = effectType.GetMethod("OnRenderImage",BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if(methodInfo != null)
            {
                var functionDelegate = Delegate.CreateDelegate(typeof(Action<RenderTexture,RenderTexture>),
                                               effect,
                                               methodInfo) as Action<RenderTexture,RenderTexture>;
                if (functionDelegate != null)
                {
                    this.renderFunctions.Add(functionDelegate);
                }
                else
                {
                    Debug.LogError("Can't convert function OnRenderImage of Effect " + effectType.Name + " to a invokable delegate");
                    // The null placeholder keeps indices matching PostprocessingEffects, and
                    // OnPostRender skips it.
                    this.renderFunctions.Add(null);
                }
            }
            else
            {
                this.renderFunctions.Add(null);
                Debug.LogError("Effect " + effectType.Name + " does not have a OnRenderImage function");
            }
        }
	}

    void OnPreRender()
    {
        
    }

    void OnPostRender()
    {
        if(hasAnyEffects())
        {
            var tmpRT = RenderTexture.GetTemporary(this.processedCamera.pixelWidth, this.processedCamera.pixelHeight, 0);
            RenderTexture src = this.RenderOutput;
            RenderTexture dst = tmpRT;
            
            for(int i = 0; i < this.PostprocessingEffects.Length;++i)
            {
                if(this.PostprocessingEffects[i].enabled && this.renderFunctions[i] != null)
                {
                    Debug.Log("Invoking");
                    this.renderFunctions[i](src,dst);
                    // With two effects enabled, the first writes RenderOutput to temp and the
                    // second writes temp back to RenderOutput, so no copy is needed; with one, the
                    // result sits in temp and is blitted back.
                    var tmpSwap = src;
                    src = dst;
                    dst = tmpSwap;
                }
            }

            if(src != this.RenderOutput)
            {
                Graphics.Blit(src, this.RenderOutput);
            }
            RenderTexture.ReleaseTemporary(tmpRT);
        }
    }

    private bool hasAnyEffects()
    {
        foreach (var effect in this.PostprocessingEffects)
        {
            if(effect.enabled)
            {
                return true;
            }
        }

        return false;
    }

}
