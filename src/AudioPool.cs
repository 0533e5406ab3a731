/*
 * Round-robin pool of up to 16 AudioSources, each made on first use on a GameObject kept across
 * scene loads. Pause stops the playing sources and records which ones, so Unpause can play those
 * again.
 */
using UnityEngine;

public static class AudioPool
{
	private static AudioSource[] sources = new AudioSource[16];
	private static bool[] paused = new bool[16];
	private static int next;

	public static AudioSource Get(Vector3 position)
	{
		// The index advances before use, so the first call gets slot 1 and the 17th call reuses
		// that slot's source.
		next = (next + 1) % sources.Length;
		if (!sources[next])
		{
			GameObject go = new GameObject("PooledAudio");
			Object.DontDestroyOnLoad(go);
			sources[next] = go.AddComponent<AudioSource>();
		}
		sources[next].transform.position = position;
		return sources[next];
	}

	public static void Pause()
	{
		for (int i = 0; i < sources.Length; ++i)
		{
			paused[i] = sources[i] && sources[i].isPlaying;
			if (paused[i])
				sources[i].Stop();
		}
	}

	public static void Unpause()
	{
		for (int i = 0; i < sources.Length; ++i)
		{
			if (paused[i])
				sources[i].Play();
			paused[i] = false;
		}
	}
}
