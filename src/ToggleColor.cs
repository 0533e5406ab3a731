/*
 * Sets a Toggle's normal and disabled colours to Active or Normal whenever its value changes. The
 * listener is added on enable and removed on disable so it is never registered twice, and Start
 * applies the initial state; disabled colours reuse the RGB with alpha 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleColor : MonoBehaviour
{
  public Color Normal;
  public Color Active;

  private Toggle toggle;

  void Awake ()
  {
    toggle = GetComponent<Toggle>();
  }

  void OnEnable ()
  {
    toggle.onValueChanged.AddListener(onValueChange);
  }

  void OnDisable ()
  {
    toggle.onValueChanged.RemoveListener(onValueChange);
  }

	void Start ()
	{
    onValueChange(toggle.isOn);
	}

  void onValueChange (bool active)
  {
    var colors = toggle.colors;
    if (active)
    {
      colors.normalColor = Active;
      colors.disabledColor = new Color(Active.r, Active.g, Active.b, 0.5f);
    }
    else
    {
      colors.normalColor = Normal;
      colors.disabledColor = new Color(Normal.r, Normal.g, Normal.b, 0.5f);
    }
    toggle.colors = colors;
  }
}
