/*
 * Animates two UI Images as spinning, partly filled rings. Every frame, refresh turns each ring by
 * its own speed and direction sign and moves its fill amount by its fill rate. About once a
 * second, rndChange draws new speeds and fill rates between the public bounds. Each fill rate is
 * picked relative to the current fill, so over the next second the fill drifts toward a random
 * target within [cMin, cMax].
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoCircle : MonoBehaviour
{
    [SerializeField]
    private Image circleOut;
    [SerializeField]
    private Image circleIn;

    public float cMin;
    public float cMax;
    public float rsMin;
    public float rsMax;

    public float fCFOut;
    public float fCFIn;
    public float fRSOut;
    public float fRSIn;
    public float outClockwise = 1;
    public float inClockwise = -1;

    float fElapse;

    // Start is called before the first frame update
    void Start()
    {
        rndChange();
        refresh();
    }

    // Update is called once per frame
    void Update()
    {
        refresh();

        fElapse += Time.deltaTime;
        // Time is measured since the last draw, so the rates change roughly every second plus a
        // frame.
        if(fElapse > 1f)
        {
            rndChange();
            fElapse = 0;
        }
    }

    void refresh()
    {
        var rOut = circleOut.transform.localEulerAngles.z;
        // The outer ring only wraps above 360 because outClockwise is positive by default, while
        // the inner one below only wraps under 0.
        rOut += fRSOut * Time.deltaTime * outClockwise;
        if (rOut > 360f)
            rOut -= 360f;
        circleOut.transform.localEulerAngles = new Vector3(0, 0, rOut);

        var rIn = circleIn.transform.localEulerAngles.z;
        rIn += fRSIn * Time.deltaTime * inClockwise;
        if (rIn < 0f)
            rIn += 360f;
        circleIn.transform.localEulerAngles = new Vector3(0, 0, rIn);

        circleOut.fillAmount = circleOut.fillAmount + fCFOut * Time.deltaTime;
        circleIn.fillAmount = circleIn.fillAmount + fCFIn * Time.deltaTime;
    }

    void rndChange()
    {
        fRSOut = Random.Range(rsMin, rsMax);
        fRSIn = Random.Range(rsMin, rsMax);
        // The range is the current fill subtracted from both bounds, so one second at this rate
        // lands inside [cMin, cMax]. For example, with fill 0.3, cMin 0.2 and cMax 0.8, the rate
        // falls in [-0.1, 0.5].
        fCFOut = Random.Range(cMin-circleOut.fillAmount,cMax-circleOut.fillAmount);
        fCFIn = Random.Range(cMin - circleIn.fillAmount, cMax - circleIn.fillAmount);

        // Slightly overshooting the one-second window can push a fill past a bound, so it is
        // pulled back into range here.
        if (circleOut.fillAmount > cMax)
            circleOut.fillAmount = cMax;
        if (circleOut.fillAmount < cMin)
            circleOut.fillAmount = cMin;
        if (circleIn.fillAmount > cMax)
            circleIn.fillAmount = cMax;
        if (circleIn.fillAmount < cMin)
            circleIn.fillAmount = cMin;
    }
}
