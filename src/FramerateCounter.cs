/*
 * Shows the current and averaged frame rate in a Text on the same object, keeping the last ten
 * frame times in a ring buffer and leaving the label blank until ten have been collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class FramerateCounter : MonoBehaviour
{
    const int sampleCount = 10;

    private float[] frameTimes = new float[sampleCount];
    private int currentIndex;
    private bool filled;
    private Text label;

    void Start ()
    {
        label = GetComponent<Text>();
    }

    void Update ()
    {
        addSample(Time.deltaTime);
        if (filled)
        {
            var currentFPS = 1f / Time.deltaTime;
            // The average is the reciprocal of the mean frame time, e.g. a mean of 0.02 seconds
            // shows 50; both values are truncated to whole numbers.
            var averageFPS = 1f / getAverage();
            label.text = string.Format("{0} - {1}", (int)currentFPS, (int)averageFPS);
        }
        else
        {
            label.text = string.Empty;
        }
    }

    void addSample (float sample)
    {
        frameTimes[currentIndex] = sample;
        currentIndex++;
        if (currentIndex >= sampleCount)
        {
            currentIndex = 0;
            filled = true;
        }
    }

    float getAverage()
    {
        float total = 0;
        for (int i = 0; i < sampleCount; i++)
        {
            total += frameTimes[i];
        }
        return total / sampleCount;
    }
}
