/*
 * Shows a like prompt whose background is loaded from like.png in the streaming assets folder
 * before the window opens. Closing is ignored for CloseBlockTime seconds after showing, and also
 * while a like request is pending. Clicking like runs a transaction, then hides the window and
 * opens GameSettings.LikeURL. Hiding destroys the loaded texture and unloads unused assets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class LikeDialog : WindowBase
{
    public float CloseBlockTime = 1.0f;
    private float closeEnableTime;
    public RawImage Background;
    public Button LikeButton;

    public static int ShowCount = 0;

    public static void Show(System.Action closeAction = null)
    {
        LikeDialog dialog = GetWindow("LikeDialog") as LikeDialog;
        if (dialog)
        {
            ShowCount++;
            dialog.StartCoroutine(dialog.showLike(closeAction));
        }
        else
        {
            // If the window is not found, the close action still runs, so the caller's
            // continuation is not lost.
            if (closeAction != null)
            {
                closeAction();
            }
        }
    }

    public static void Hide()
    {
        WindowBase Dialog = GetWindow("LikeDialog");
        if (Dialog)
        {
            Dialog.HideWindow();
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void onShow()
    {
        closeEnableTime = Time.realtimeSinceStartup + CloseBlockTime;
    }

    protected override void onHide(bool success)
    {

        if (Background.texture != null)
        {
            Destroy(Background.texture);
            Background.texture = null;

        }
        Resources.UnloadUnusedAssets();
    }

    protected override void onCancelWindow()
    {
        
        OnClose();
    }

    public void OnClose()
    {
        if (Time.realtimeSinceStartup > closeEnableTime && LikeButton.interactable)
        {
            AnalyticsManager.LogLike(false);
            Hide();
        }
    }

    public void OnClick()
    {
        GameSettings.LikeClicked = true;
        GameTransaction gt = new GameTransaction("LikeClicked");
        gt.AddCustomProperty("likeClicked", 1);

        LikeButton.interactable = false;
        // The button stays disabled until the transaction callback runs, which also blocks
        // OnClose; the URL opens whether or not the transaction succeeded.
        gt.Execute(false, (bool success) =>
        {
            LikeButton.interactable = true;
            AnalyticsManager.LogLike(true);
            Hide();

            Application.OpenURL(GameSettings.LikeURL);
        });
    }

    private IEnumerator showLike(System.Action closeAction)
    {
        var filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "like.png");
        Texture2D texture = null;

        if (filePath.Contains("://"))
        {
            using (WWW www = new WWW(filePath))
            {
                yield return www;
                texture = www.textureNonReadable;
            }
        }
        else
        {
            byte[] data = System.IO.File.ReadAllBytes(filePath);
            texture = new Texture2D(2, 2);
            texture.LoadImage(data, true);
        }
        Background.texture = texture;
        ShowWindow(closeAction);
    }
}
