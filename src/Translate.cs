/*
 * Looks up localized strings through I2 Localization, appending _PLURAL to the key when num is
 * above 1, e.g. ("Coin", 3) looks up Coin_PLURAL; an empty result is logged as an error unless
 * optional is set.
 */
using UnityEngine;
using I2.Loc;

public class Translate
{
  public static string Text(string text, int num = 1, bool optional = false)
  {
    var t = text;
    if (num > 1)
    {
      t += "_PLURAL";
    }

    var translation = ScriptLocalization.Get(t);
    if (translation == string.Empty && !optional)
    {
      Debug.LogError("Can't find translation for: " + t);
    }

    return translation;
  }

  public static string Text(string language, string text, int num = 1, bool optional = false)
  {
    var t = text;
    if (num > 1)
    {
      t += "_PLURAL";
    }

    var translation = string.Empty;

    // Each source that has the language and the term overwrites the result, so the last one wins;
    // an empty result falls back to the current-language overload, which re-adds _PLURAL from the
    // original text.
    foreach (var source in LocalizationManager.Sources)
    {
      var languageIndex = source.GetLanguageIndex(language, true);
      if (languageIndex != -1)
      {
        var termData = source.GetTermData(t, true);
        if (termData != null)
        {
          translation = termData.GetTranslation(languageIndex);
        }
      }
    }

    if (translation == string.Empty)
    {
      translation = Text(text, num, optional);
    }

    if (translation == string.Empty && !optional)
    {
      Debug.LogError("Can't find translation for: " + t);
    }

    return translation;
  }
}
