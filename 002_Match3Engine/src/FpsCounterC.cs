/*
 * Counts frames and sums per-frame rates over windows of updateInterval seconds. When a window
 * ends, it writes the game server's current ID to the text and resets the counters.
 */
using UnityEngine;
using TMPro;

public class FpsCounterC : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private float accum = 0;
    private float frames = 0;
    private float timeleft;

    public TMP_Text Text;
    private bool isEnable = false;

    void Start()
    {
        timeleft = updateInterval;
        isEnable = true;
    }

    void Update()
    {
        if (isEnable)
        {
            timeleft -= Time.deltaTime;
            // Adds the instantaneous rate scaled by timeScale, e.g. a 0.016 s frame at scale 1
            // adds 62.5.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
            
            if (timeleft <= 0.0)
            {
                Text.text = "ID : " + GameServer.Instance.GetActualId;
                timeleft = updateInterval;
                accum = 0.0f;
                frames = 0;
            }
        }
        else
            Text.enabled = false;
    }
}
