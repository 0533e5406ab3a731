// Engine stand-in: scenes, resources and text assets.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.sceneLoad = new AsyncOperation { scene = sceneName };
			return Engine.sceneLoad;
		}
	}
}

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object o = Engine.LoadResource(path);
			if (o is GameObject && typeof(Component).IsAssignableFrom(type)) o = ((GameObject)o).GetComponent(type);
			if ((object)o == null && type.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				if (files.Length > 0) o = new TextAsset(File.ReadAllBytes(files[0])) { name = Path.GetFileName(path) };
			}
			return type.IsInstanceOfType(o) ? o : null;
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
		/// <summary>
		/// Empty here; Unity frees the asset's memory and loads it again when it is next used.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
