/*
 * Shows account progress text and keeps the given selectables disabled until a GameAccount reports
 * ready, then enables them. Start subscribes to the static OnProgress and OnReady events before
 * pushing the current state. It then finds or creates the account object and starts loading the
 * target scene with activation held back. onReady does its work at most once, fading to black
 * before letting that scene activate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameAccountLoader :  MonoBehaviour
{
    public Text ProgressText;
    public Selectable[] EnableIfAvailable;

    public string SceneToLoadIfAvailable;

    AsyncOperation levelLoader;

    bool initialised;

	GameAccount account;

	void Start()
    {
        GameAccount.OnProgress += onProgress;
        GameAccount.OnReady += onReady;

        // since we load early, disable load on finish and load the
        // scene from here
        if (!string.IsNullOrEmpty(SceneToLoadIfAvailable))
        {
            levelLoader = SceneManager.LoadSceneAsync(SceneToLoadIfAvailable);
            levelLoader.allowSceneActivation = false;
        }

	    // Stick with our pre-existing game account - it should live throughout, and not be destroyed/re-created when we load a new scene
        account = FindObjectOfType<GameAccount>();
	    if (account == null)
	    {
	        GameObject accountObject = new GameObject("GameAccount");
	        account = accountObject.AddComponent<GameAccount>();
	    }

        // Pushes the current state right away, because otherwise the text would only change when
        // OnProgress is next raised.
        onProgress(GameAccount.State);

        if (GameAccount.Available)
        {
            onReady();
        }
        else
        {
            foreach(var selectable in EnableIfAvailable)
            {
                selectable.interactable = false;
            }
        }
    }

    void OnDestroy()
    {
        // The events are static, so without removing these handlers they would keep calling into
        // this component after it is destroyed.
        GameAccount.OnProgress -= onProgress;
        GameAccount.OnReady -= onReady;
    }

    void onProgress(string message)
    {
        if (ProgressText != null)
        {
            ProgressText.text = message;
        }
    }

    void onReady()
    {
        // Guards against running twice when Start calls this directly and the OnReady event also
        // fires.
        if (!initialised)
        {
            initialised = true;
            foreach(var selectable in EnableIfAvailable)
            {
                selectable.interactable = true;
            }

            // complete level load
            if (!string.IsNullOrEmpty(SceneToLoadIfAvailable))
            {
                ScreenFade.StartFade(Color.clear, Color.black, 1, 0, () => { levelLoader.allowSceneActivation = true; }  );
            }
        }
    }
}
