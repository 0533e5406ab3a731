/*
 * Fills child Images as progress. With Total children, the first Total − remaining use
 * Indicators[1] and the rest use Indicators[0]. For example, 5 children with remaining 2 gives
 * children 0–2 Indicators[1] and children 3–4 Indicators[0].
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressIndicator : MonoBehaviour
{
    public int Total;
    public int Remaining;
    public Sprite[] Indicators;

    // Use this for initialization
    void Start ()
    {
        Total = transform.childCount;
    }

    public void SetRemaining(int remaining)
    {
        Remaining = remaining;
        for (int i = 0; i < Total; i++)
        {
            if (Total - remaining > i)
            {
                transform.GetChild(i).GetComponent<Image>().sprite = Indicators[1];
            }
            else
            {
                transform.GetChild(i).GetComponent<Image>().sprite = Indicators[0];
            }
        }
    }
}
