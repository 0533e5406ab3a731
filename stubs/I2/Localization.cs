// Library replacement: I2 Localization, looking terms up in Resources/I2Languages.tsv (one term a line, one language a column).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace I2.Loc
{
	public class TermData
	{
		public string Term;
		public string[] Languages;

		public string GetTranslation(int index)
		{
			return index >= 0 && index < Languages.Length ? Languages[index] : string.Empty;
		}
	}

	public class LanguageSource
	{
		public List<string> mLanguages = new List<string>();
		Dictionary<string, TermData> terms = new Dictionary<string, TermData>();

		public LanguageSource(string path)
		{
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] cells = line.Replace("\\n", "\n").Split('\t');
				if (mLanguages.Count == 0)
				{
					mLanguages.AddRange(cells);
					mLanguages.RemoveAt(0);
				}
				else if (cells.Length > 1)
				{
					terms[cells[0]] = new TermData { Term = cells[0], Languages = cells[1..] };
				}
			}
		}

		public int GetLanguageIndex(string language, bool AllowDiscartingRegion = true)
		{
			int index = mLanguages.IndexOf(language);
			if (index < 0 && AllowDiscartingRegion && language != null && language.Contains("("))
			{
				index = mLanguages.IndexOf(language.Substring(0, language.IndexOf('(')).Trim());
			}
			return index;
		}

		/// <summary>
		/// This stub ignores allowCategoryMistmatch and matches only the exact term, whereas I2
		/// uses it to let a term match one of the same name under another category.
		/// </summary>
		public TermData GetTermData(string term, bool allowCategoryMistmatch = false)
		{
			TermData data;
			return term != null && terms.TryGetValue(term, out data) ? data : null;
		}
	}

	public static class LocalizationManager
	{
		public static event Action OnLocalizeEvent;
		internal static List<Localize> live = new List<Localize>();
		static List<LanguageSource> sources;
		static string currentLanguage;

		public static List<LanguageSource> Sources
		{
			get
			{
				if (sources == null)
				{
					sources = new List<LanguageSource> { new LanguageSource(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.tsv")) };
				}
				return sources;
			}
		}

		public static string CurrentLanguage
		{
			get
			{
				if (currentLanguage == null)
				{
					currentLanguage = PlayerPrefs.GetString("I2 Language", "English");
				}
				return currentLanguage;
			}
			set
			{
				currentLanguage = value;
				PlayerPrefs.SetString("I2 Language", value);
				foreach (Localize localize in live.ToArray())
				{
					localize.OnLocalize(true);
				}
				if (OnLocalizeEvent != null)
				{
					OnLocalizeEvent();
				}
			}
		}

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
		{
			return Sources.Exists(s => s.GetLanguageIndex(Language, AllowDiscartingRegion) >= 0);
		}

		public static string GetTranslation(string Term)
		{
			foreach (LanguageSource source in Sources)
			{
				TermData data = source.GetTermData(Term);
				if (data != null)
				{
					return data.GetTranslation(source.GetLanguageIndex(CurrentLanguage));
				}
			}
			return null;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term)
		{
			return LocalizationManager.GetTranslation(Term) ?? string.Empty;
		}
	}

	public class Localize : MonoBehaviour
	{
		public static string MainTranslation;
		public UnityEvent LocalizeCallBack = new UnityEvent();
		[SerializeField] string mTerm;
		string localizedIn;
		bool ready;

		public string Term
		{
			get { return mTerm; }
			set
			{
				mTerm = value;
				OnLocalize(true);
			}
		}

		void OnEnable()
		{
			if (!LocalizationManager.live.Contains(this))
			{
				LocalizationManager.live.Add(this);
			}
			if (ready)
			{
				OnLocalize(false);
			}
		}

		void OnDisable()
		{
			LocalizationManager.live.Remove(this);
		}

		void Start()
		{
			ready = true;
			OnLocalize(false);
		}

		// without Force, only a term not yet shown in the current language, with the callbacks now registered, is looked up again
		public void OnLocalize(bool Force = false)
		{
			string shown = LocalizationManager.CurrentLanguage + LocalizeCallBack.calls.Count;
			if (!Force && localizedIn == shown)
			{
				return;
			}
			localizedIn = shown;
			string translation = LocalizationManager.GetTranslation(mTerm);
			if (translation == null)
			{
				return;
			}
			MainTranslation = translation;
			if (LocalizeCallBack != null)
			{
				LocalizeCallBack.Invoke();
			}
			Text text = GetComponent<Text>();
			if (text != null)
			{
				text.text = MainTranslation;
			}
		}
	}
}
