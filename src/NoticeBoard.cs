/*
 * Shows a rotating notice. One second after Start it loads the NoticeVO table and shows a random
 * notice, then picks a new random one every 7 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoticeBoard : MonoInjected
{
    [Inject]
    public ConfigManager cfgMgr { get; set; }

    [SerializeField]
    private UGUITextFlow mNotice;

    private Dictionary<string, NoticeVO> dicNotice;

    public void LoadNotice()
    {
        var keys = new List<string>(dicNotice.Keys);
        // The integer Random.Range excludes its maximum, so any key can be chosen, including the
        // one already shown.
        var rndKey = keys[Random.Range(0, keys.Count)];
        mNotice.SetFlowText(dicNotice[rndKey].desc);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(lateInit(1f));
        // The first round tick comes at 7 seconds, after lateInit has filled dicNotice at 1
        // second.
        StartCoroutine(round(7f));
    }

    IEnumerator lateInit(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);
        init();
        LoadNotice();
    }

    void init()
    {
        dicNotice = new Dictionary<string, NoticeVO>();
        var result = cfgMgr.GetDataByName<NoticeVO>("NoticeVO");
        foreach (var notice in result)
        {

            dicNotice.Add(notice.id, notice);
        }
    }

    IEnumerator round(float fDelay)
    {
        while(true)
        {
            yield return new WaitForSeconds(fDelay);
            LoadNotice();
        }
    }
}
