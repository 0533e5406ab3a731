// The start's building blocks: objects, windows and the inspector values the game's code reads.
// A field the scene leaves empty gets a plain object of its type, named after the field.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
	public static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		var label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	public static Button Button(string name, Transform parent, UnityAction onClick)
	{
		GameObject go = Find(parent, name) ?? Go(name, parent);
		var button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChange)
	{
		GameObject go = Find(parent, name) ?? Go(name, parent);
		var toggle = go.GetComponent<Toggle>() ?? go.AddComponent<Toggle>();
		toggle.onValueChanged.AddListener(onChange);
		return toggle;
	}

	// a Text with an I2 Localize of the term; the callback is added after the term, so building never calls it
	public static Text Localized(string name, Transform parent, string term = null, UnityAction callBack = null)
	{
		Text text = Text(name, parent);
		var localize = text.gameObject.AddComponent<I2.Loc.Localize>();
		localize.Term = term;
		if (callBack != null)
		{
			localize.LocalizeCallBack.AddListener(callBack);
		}
		return text;
	}

	// a prefab in Resources at path, built once in asset mode (never awakened; Instantiate clones it)
	public static T Prefab<T>(string path, Func<T> make) where T : UnityEngine.Object
	{
		Engine.RegisterResource(path, make);
		return Resources.Load<T>(path);
	}

	public static GameObject Find(Transform parent, string name)
	{
		return parent == null ? null : parent.GetComponentsInChildren<Transform>(true).Where(t => t.name == name).Select(t => t.gameObject).FirstOrDefault();
	}

	public static Sprite Sprite(string name = "blank")
	{
		var sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	// a window: tagged root with Canvas, GraphicRaycaster and the window component, its inactive child "Window"; filled and wired unless plain
	public static T Window<T>(string tag, Action<T, Transform> setup = null, bool plain = false) where T : MonoBehaviour
	{
		GameObject root = Go(tag);
		root.tag = tag;
		root.AddComponent<Canvas>();
		root.AddComponent<GraphicRaycaster>();
		Transform window = Go("Window", root.transform, false).transform;
		T component = root.AddComponent<T>();
		if (setup != null)
		{
			setup(component, window);
		}
		if (!plain)
		{
			Fill(component, window);
			Wire(component, window);
		}
		return component;
	}

	// a component with its empty inspector fields filled under a parent
	public static T Filled<T>(string name, Transform parent = null) where T : Component
	{
		T component = Add<T>(name, parent);
		Fill(component, component.transform);
		return component;
	}

	public static void Fill(Component component, Transform under)
	{
		for (Type type = component.GetType(); type != null && type.Assembly == typeof(GameLoop).Assembly; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && field.GetValue(component) == null)
				{
					object value = Default(field.FieldType, field.Name, under);
					if (value != null)
					{
						field.SetValue(component, value);
					}
				}
			}
		}
	}

	static object Default(Type type, string name, Transform under)
	{
		if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
		{
			GameObject go = Find(under, name) ?? Go(name, under);
			return type == typeof(GameObject) ? (object)go : type == typeof(RectTransform) ? go.AddComponent<RectTransform>() : go.transform;
		}
		if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
		{
			Type made = type == typeof(Selectable) ? typeof(Button) : type;
			if (made.IsAbstract)
			{
				return null;
			}
			GameObject go = Find(under, name) ?? Go(name, under);
			return go.GetComponent(made) ?? go.AddComponent(made);
		}
		if (type == typeof(Sprite))
		{
			return Sprite(name);
		}
		if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
		{
			return ScriptableObject.CreateInstance(type);
		}
		if (type == typeof(Texture) || type == typeof(Texture2D))
		{
			return new Texture2D(1, 1);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
		{
			return Activator.CreateInstance(type);
		}
		if (typeof(UnityEventBase).IsAssignableFrom(type) && !type.IsAbstract)
		{
			return Activator.CreateInstance(type);
		}
		if (type.IsArray)
		{
			return Array.CreateInstance(type.GetElementType(), 0);
		}
		if (typeof(IList).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
		{
			return Activator.CreateInstance(type);
		}
		return null;
	}

	// a button for each handler OnX() of the component, named X (or XButton where the component has that field)
	public static void Wire(Component component, Transform under)
	{
		foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			if (method.Name.StartsWith("on", StringComparison.OrdinalIgnoreCase) && method.GetParameters().Length == 0 && method.ReturnType == typeof(void) && !method.Name.Contains("Locali"))
			{
				string name = method.Name.Substring(2);
				if (component.GetType().GetField(name + "Button") != null)
				{
					name += "Button";
				}
				Button(name, under, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), component, method));
			}
		}
	}
}
