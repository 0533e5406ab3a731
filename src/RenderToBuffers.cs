/*
 * Redirects a camera's rendering into its own color and depth render textures, then runs a chain
 * of postprocessing effects by calling each effect's OnRenderImage through a delegate built with
 * reflection. OnEnable builds the delegates and textures, OnPreRender saves the active buffers,
 * picks the enabled effects and retargets the camera, and OnPostRender restores the targets and
 * passes the image through the effects, the last one writing to the screen. Listeners on
 * OnSetRenderBuffers learn which textures are in use each frame and get nulls on disable. When
 * buffering is off or unsupported, a single color texture with its own depth is used instead.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;

[ImageEffectAllowedInSceneView]
public class RenderToBuffers : MonoBehaviour
{
    public static RenderBufferEvent OnSetRenderBuffers = new RenderBufferEvent();

    /// <summary>
    /// Static, so every instance shares it; the last OnEnable to run decides its value.
    /// </summary>
    public static bool Supported = false;

    public MonoBehaviour[] PostprocessingEffects;
    public bool EnableBuffering = true;
    public int DepthBufferDepth = 24;

    Camera mainCamera;
    RenderBuffer defaultColorBuffer, defaultDepthBuffer;
    RenderTexture depthTexture;
    RenderTexture colorTexture;
    CommandBuffer commandBuffer;

    /// <summary>
    /// Holds one entry per PostprocessingEffects element, with null where no usable OnRenderImage
    /// was found, so indices match the effects array.
    /// </summary>
    List<Action<RenderTexture, RenderTexture>> allRenderFunctions;
    List<Action<RenderTexture, RenderTexture>> activeRenderFunctions;

    void Awake()
    {
        mainCamera = GetComponent<Camera>();
    }

    void OnEnable()
    {
        preparePostprocessingEffects();

        if (EnableBuffering &&
            SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth) &&
            SystemInfo.supportedRenderTargetCount > 0)
        {
            Supported = true;
            colorTexture = new RenderTexture(mainCamera.pixelWidth, mainCamera.pixelHeight, 0, RenderTextureFormat.Default);
            colorTexture.name = "ColorBuffer Main";
            depthTexture = new RenderTexture(mainCamera.pixelWidth, mainCamera.pixelHeight, DepthBufferDepth, RenderTextureFormat.Depth);
            depthTexture.name = "DepthBuffer Main";

            // The command buffer is created once and kept across re-enables; the Clear below stops
            // commands piling up on each enable.
            if (commandBuffer == null)
            {
                commandBuffer = new CommandBuffer();
                commandBuffer.name = "Copy Depth Texture";
                mainCamera.AddCommandBuffer(CameraEvent.AfterSkybox, commandBuffer);
            }

            commandBuffer.Clear();
            // After the skybox, shaders can sample the depth texture as the global
            // _CameraDepthTexture.
            commandBuffer.SetGlobalTexture("_CameraDepthTexture", depthTexture);
        }
        else
        {
            // With no separate depth texture, this color texture carries its own depth buffer of
            // DepthBufferDepth bits.
            colorTexture = new RenderTexture(mainCamera.pixelWidth, mainCamera.pixelHeight, DepthBufferDepth, RenderTextureFormat.Default);
            colorTexture.name = "ColorBuffer Postprocessing";
            // Clearing EnableBuffering too makes every later frame take the fallback path.
            Supported = EnableBuffering = false;
            Debug.LogWarning("RenderToBuffers is not supported");
        }
    }

    void OnDisable()
    {
        // Restores the buffers captured in the last OnPreRender.
        mainCamera.SetTargetBuffers(defaultColorBuffer, defaultDepthBuffer);

        OnSetRenderBuffers.Invoke(mainCamera, null, null);
        if (colorTexture != null)
        {
            Destroy(colorTexture);
            colorTexture = null;
        }
        if (depthTexture != null)
        {
            Destroy(depthTexture);
            depthTexture = null;
        }
    }

    void OnPreRender()
    {
        // save default buffers
        defaultColorBuffer = Graphics.activeColorBuffer;
        defaultDepthBuffer = Graphics.activeDepthBuffer;

        // Rebuilt every frame, so toggling an effect's enabled flag takes effect on the next
        // frame.
        updateActivePostprocessingEffects();

        if (EnableBuffering &&
            Supported)
        {
            mainCamera.SetTargetBuffers(colorTexture.colorBuffer, depthTexture.depthBuffer);
            OnSetRenderBuffers.Invoke(mainCamera, colorTexture, depthTexture);
        }
        else
        {
            // In fallback, the camera is only redirected when effects will consume the image;
            // otherwise it renders straight to the screen.
            if (activeRenderFunctions.Count > 0)
                mainCamera.targetTexture = colorTexture;
            OnSetRenderBuffers.Invoke(mainCamera, colorTexture, null);
        }
    }

    void OnPostRender()
    {
        // Targets are restored first so that a null target in the chain or Blit below means the
        // screen.
        if (EnableBuffering &&
            Supported)
            mainCamera.SetTargetBuffers(defaultColorBuffer, defaultDepthBuffer);
        else
            mainCamera.targetTexture = null;

        // invoke effect chain
        if (activeRenderFunctions.Count > 0)
        {
            // Ping-pongs between colorTexture and one temporary buffer: with effects A, B, C, A
            // goes colorTexture to buffer1, B buffer1 to colorTexture, C colorTexture to null.
            RenderTexture buffer1 = RenderTexture.GetTemporary(mainCamera.pixelWidth, mainCamera.pixelHeight, 0);
            RenderTexture source = colorTexture, target = buffer1;

            for (int i = 0; i < activeRenderFunctions.Count; i++)
            {
                // Null entries are skipped without swapping, so source stays the last written
                // texture.
                if (activeRenderFunctions[i] != null)
                {
                    // last function?
                    if (i == activeRenderFunctions.Count - 1)
                        target = null;

                    activeRenderFunctions[i](source, target);

                    source.DiscardContents();

                    RenderTexture tmp = source; source = target; target = tmp; // swap source with target
                }
            }

            RenderTexture.ReleaseTemporary(buffer1);
        }
        else if (Supported && EnableBuffering)
            Graphics.Blit(colorTexture, null);

        if (colorTexture)
            colorTexture.DiscardContents();
        if (depthTexture)
            depthTexture.DiscardContents();
    }


    void preparePostprocessingEffects()
    {
        // create render functions
        allRenderFunctions = new List<Action<RenderTexture, RenderTexture>>(PostprocessingEffects.Length);
        activeRenderFunctions = new List<Action<RenderTexture, RenderTexture>>(PostprocessingEffects.Length);

        // fill action lists
        foreach (MonoBehaviour effect in PostprocessingEffects)
        {
            Type t = effect.GetType();
            // Non-public methods are included because OnRenderImage is often declared private.
            MethodInfo m = t.GetMethod("OnRenderImage", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            if (m != null)
            {
                Action<RenderTexture, RenderTexture> action = (Action<RenderTexture, RenderTexture>)Delegate.CreateDelegate(typeof(Action<RenderTexture, RenderTexture>), effect, m);

                if (action != null)
                    allRenderFunctions.Add(action);
                else
                {
                    Debug.LogError("Can't convert function OnRenderImage of Effect " + t.Name + " to a invokable delegate");
                    // A null placeholder keeps allRenderFunctions aligned with
                    // PostprocessingEffects.
                    allRenderFunctions.Add(null);
                }
            }
            else
            {
                allRenderFunctions.Add(null);
                Debug.LogError("Effect " + t.Name + " does not have a OnRenderImage function");
            }
        }
    }

    void updateActivePostprocessingEffects()
    {
        activeRenderFunctions.Clear();
        for (int i = 0; i < PostprocessingEffects.Length; i++)
        {
            // Indexing by i holds only while PostprocessingEffects keeps the length and order it
            // had when OnEnable ran.
            if (PostprocessingEffects[i].enabled)
                activeRenderFunctions.Add(allRenderFunctions[i]);
        }
    }

}
