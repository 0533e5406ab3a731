using UnityEngine;
using System;

[System.Serializable]
/// <summary> UnityEvent carrying a camera with its color and depth textures</summary>
public class RenderBufferEvent : UnityEngine.Events.UnityEvent<Camera, RenderTexture, RenderTexture>
{
}
