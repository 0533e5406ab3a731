/*
 * Downloads a URL into a file under Application.persistentDataPath and reuses that file until it
 * is older than 72 hours. cacheIfNeeded only refreshes the file. getCachedWWW returns a WWW at
 * once, reading either the cached file or the URL, and runs cacheOrDownloadURL on the shared
 * CoroutineManager so that a fresh download is written to disk.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Runtime.InteropServices;

public class Utilities
{
	[DllImport("__Internal")]
	private static extern int IsLimitAdTrackingEnabled();
	
    public static bool IsAdTrackingLimited()
    {
        return false;
    }
	
	public static IEnumerator cacheIfNeeded(string url, string fileName) {
		string filePath = Path.Combine(Application.persistentDataPath, fileName);

		bool exists = File.Exists(filePath);

		double totalHours = 0;
		if(exists)
		{
			DateTime lastModificationTime = File.GetLastWriteTimeUtc(filePath);
			DateTime nowTime = DateTime.UtcNow;
			TimeSpan ts = nowTime.Subtract(lastModificationTime);
			
			totalHours = ts.TotalHours;
			// A file last written more than three days ago counts as missing and is downloaded
			// again.
			if(totalHours > 72) {
				exists = false;
			}
		}

		if (exists)
			yield break;
		
		using (WWW www = new WWW(url)) {
			// Wait download to complete
			yield return www;
			
			// On error nothing is written, so an older cached file stays in place.
			if (www.error != null) {
				Debug.Log("WWW Error (" + url + "): " + www.error);
				yield break;
			}
			
			File.WriteAllBytes(filePath, www.bytes);
		}
	}
	
	public static WWW getCachedWWW(string url, string fileName) {
		string filePath = Path.Combine(Application.persistentDataPath, fileName);
		
		bool exists = File.Exists(filePath);

		double totalHours = 0;
		if(exists)
		{
			DateTime lastModificationTime = File.GetLastWriteTimeUtc(filePath);
			DateTime nowTime = DateTime.UtcNow;
			TimeSpan ts = nowTime.Subtract(lastModificationTime);

			totalHours = ts.TotalHours;
			if(totalHours > 72) {
				exists = false;
			}
		}
		
		WWW www;

		if (exists) {
			www = new WWW("file://" + filePath);
			CoroutineManager.Start(Utilities.cacheOrDownloadURL(www));
		} else {
			www = new WWW(url);
			CoroutineManager.Start(Utilities.cacheOrDownloadURL(www, filePath));
		}
		
		return www;
	}
	
	public static IEnumerator cacheOrDownloadURL(WWW www, string filePath = null) {
		yield return www;
		
		if (www.error != null) {
			Debug.Log("WWW Error : " + www.error);
			yield break;
		} 
		
		if(!string.IsNullOrEmpty(filePath))
		{
			Debug.Log ("Writing cache to " + filePath);
			File.WriteAllBytes(filePath, www.bytes);
		}
	}
	
	// 
	// I don't want to stop my current coroutine when I call another, so I have a separate function here.
	// 
	public class CoroutineManager : MonoBehaviour {
		private static CoroutineManager mInstance;
		
		/// <summary>
		/// Creates the hidden runner on first use and keeps it across scene loads in play mode, so
		/// static code can start coroutines without a MonoBehaviour of its own.
		/// </summary>
		public static Coroutine Start(IEnumerator coroutine) {
			if (mInstance == null) {
				var go = new GameObject("_Coroutiner");
				go.hideFlags = HideFlags.HideAndDontSave;
				mInstance = go.AddComponent<CoroutineManager>();
				
				if (Application.isPlaying) {
					DontDestroyOnLoad(go);
				}
			}
			
			return mInstance.StartCoroutine(coroutine);
		}
	}
}
