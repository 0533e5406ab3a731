using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


[System.Serializable]
/// <summary> UnityEvent used in the OldRenderToBuffers class</summary>
public class OldRenderBufferEvent : UnityEngine.Events.UnityEvent<Camera, RenderTexture, RenderTexture>
{
}

/// <summary>
/// Sets the RenderBuffers of the scene and filters the textures through the OnRenderImage method of post-processing effects.
/// </summary>
/// <remarks>
/// It needs a OnRenderImage method for each post-processing effect used.
/// </remarks>
public class OldRenderToBuffers : MonoBehaviour
{
	/// <summary>Selected post-processing effects.</summary>
	/// <remarks>
	/// The post-processing effects must have a OnRenderImage method.
	/// 
	/// Order matters: the first ones listed will get their output filtered (and fed to the next ones).
	/// 
	/// profiling tip: test the impact of each post-processing effect by clicking on the
	/// 	checkbox to enable/disable them.
	/// </remarks>
	public MonoBehaviour[] PostprocessingEffects;


	private bool supported;
	private Camera mainCamera;
	
	// stored data before it is modified:
	private RenderBuffer defaultColorBuffer;
	private RenderBuffer defaultDepthBuffer;
	
	private RenderTexture depthTexture;
	private RenderTexture depthTextureLastFrame;
	private RenderTexture colorTexture;
	
	private List<Action<RenderTexture, RenderTexture>> renderFunctions;
	
	/// <summary>(Optional) An Event with callback methods that access the depth and color textures inside their method bodies.</summary>
	public static OldRenderBufferEvent OnSetRenderBuffers = new OldRenderBufferEvent();
	
	/// <summary>Checkbox to activate or deactivate this class.</summary>
	public bool EnableBuffering = true;
	
	/// <summary>This effect might not work better if set to a number less than 24 (depending on the method and the post-processing effect used).</summary>
	public int DepthBufferDepth=24;
	
	
	private void Awake()
	{
		// get access to the camera:
		mainCamera = GetComponent<Camera>();
	}
	
	private void OnEnable()
	{
		preparePostprocessingEffects();
		
		// save the original values:
		defaultColorBuffer = Graphics.activeColorBuffer;
		defaultDepthBuffer = Graphics.activeDepthBuffer;
		
		
		if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Depth) && SystemInfo.supportedRenderTargetCount > 0)
		{
			supported = true;
			// create the new textures:
			depthTexture = new RenderTexture(mainCamera.pixelWidth, mainCamera.pixelHeight, DepthBufferDepth, RenderTextureFormat.Depth);
			depthTexture.name = "DepthBuffer 1";
			depthTextureLastFrame = new RenderTexture(mainCamera.pixelWidth, mainCamera.pixelHeight, DepthBufferDepth, RenderTextureFormat.Depth);
			depthTextureLastFrame.name = "DepthBuffer 2";
		}
		else
		{
			supported = false;
			Debug.LogWarning("RenderToBuffers is not supported");
		}
	}
	
	private void OnDisable()
	{
		// restore the original values:
		mainCamera.SetTargetBuffers(defaultColorBuffer, defaultDepthBuffer);
		OnSetRenderBuffers.Invoke(mainCamera, null, null);
		
		if(depthTexture != null)
		{
			Destroy(depthTexture);
			depthTexture = null;
		}
		if(depthTextureLastFrame != null)
		{
			Destroy(depthTextureLastFrame);
			depthTextureLastFrame = null;
		}
	}
	
	private void OnPreRender()
	{
		if(EnableBuffering && supported) // feed the camera with textures
		{
			colorTexture = RenderTexture.GetTemporary(mainCamera.pixelWidth, mainCamera.pixelHeight, 0, RenderTextureFormat.Default);

			// swap depthTexture for depthTextureLastFrame:
			RenderTexture swapTexture = depthTextureLastFrame;
			depthTextureLastFrame = depthTexture;
			depthTexture = swapTexture;
			
			// feed camera buffers to textures
			mainCamera.SetTargetBuffers(colorTexture.colorBuffer, depthTexture.depthBuffer);
			
			// send textures to the scripts
			OnSetRenderBuffers.Invoke(mainCamera, colorTexture, depthTextureLastFrame);
		}
		else
		{
			if(hasEnabledPostprocessingEffects())
			{
				colorTexture = RenderTexture.GetTemporary(mainCamera.pixelWidth, mainCamera.pixelHeight, DepthBufferDepth, RenderTextureFormat.Default);
				mainCamera.targetTexture = colorTexture;
			}
			OnSetRenderBuffers.Invoke(mainCamera, colorTexture, null);
		}
	}
	
	private IEnumerator OnPostRender()
	{
		RenderTexture source = null;
		RenderTexture temp = null;
		
		// restore the original values:
		if(EnableBuffering && supported)
		{
			mainCamera.SetTargetBuffers(defaultColorBuffer, defaultDepthBuffer);
			source = colorTexture;
		}
		else
		{
			mainCamera.targetTexture = null;
		}
		
		// apply post-processing effects:
		if(hasEnabledPostprocessingEffects())
		{
			temp = RenderTexture.GetTemporary(mainCamera.pixelWidth, mainCamera.pixelHeight, 0);
			source = colorTexture;
			RenderTexture destination = temp;
			for(int i = 0; i < PostprocessingEffects.Length; ++i)
			{
				if(PostprocessingEffects[i].enabled && renderFunctions[i] != null)
				{
					renderFunctions[i](source, destination);
					
					// swap textures for the next pass
					RenderTexture swap = source;
					source = destination;
					destination = swap; 
				}
			}
		}
		
		if(source != null)
		{
			Graphics.Blit(source, null);
		}
		if(temp != null)
		{
			RenderTexture.ReleaseTemporary(temp);
		}
		yield return new WaitForEndOfFrame();
		if(colorTexture != null)
		{
			RenderTexture.ReleaseTemporary(colorTexture);
			colorTexture = null;
		}
	}
	
	private void preparePostprocessingEffects()
	{
		// pretaining to their OnRenderImage method
		renderFunctions = new List<Action<RenderTexture, RenderTexture>>(PostprocessingEffects.Length);
		foreach(MonoBehaviour pe in PostprocessingEffects)
		{
			System.Type type = pe.GetType();
			MethodInfo onRenderImage = type.GetMethod("OnRenderImage", BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.Public);
			if(onRenderImage != null)
			{
				Action<RenderTexture, RenderTexture> action = (Action<RenderTexture, RenderTexture>) System.Delegate.CreateDelegate(typeof(Action<RenderTexture, RenderTexture>), pe, onRenderImage);
				if(action != null)
				{
					renderFunctions.Add(action);
				}
				else
				{
					Debug.LogError("Can't convert function OnRenderImage of Effect "+type.Name+" to a invokable delegate");
					renderFunctions.Add(null);
				}
			}
			else
			{
				renderFunctions.Add(null);
				Debug.LogError("Effect "+type.Name+" does not have a OnRenderImage function");
			}
		}
	}
	
	private bool hasEnabledPostprocessingEffects()
	{
		foreach(MonoBehaviour pe in PostprocessingEffects)
		{
			if(pe.enabled)
			{
				return true;
			}
		}
		return false;
	}
}
