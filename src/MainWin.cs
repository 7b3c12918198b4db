/*
 * Displays an event. LoadEvents shows the title and flowing description from GameData. After the
 * event's time in seconds, it spawns one copy of the dialog prefab per option at a random spot
 * under the prefab's parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainWin : MonoInjected
{
    [Inject]
    public GameData dataMgr { get;set; }

    public Text txtTitle;
    public UGUITextFlow txtMain;
    public sDialog dialogPrefab;

    public void LoadEvents(string eventID)
    {
        var eventVO = dataMgr.GetEvent(eventID);
        // An unknown event id leaves the window unchanged.
        if (eventVO == null)
            return;

        txtTitle.text = eventVO.title;
        txtMain.SetFlowText(eventVO.desc);
        StartCoroutine(eventDelay(eventVO));
    }

    IEnumerator eventDelay(EventVO evt)
    {
        yield return new WaitForSeconds(evt.time);

        for (int i = 0; i < evt.options.Length; i++)
        {
            // The prefab serves only as a template; each copy gets its own option and position.
            GameObject goChild = GameObject.Instantiate(dialogPrefab.gameObject,dialogPrefab.transform.parent);
            float x = Random.Range(-72f, 465f);
            float y = Random.Range(-165f, 171f);
            goChild.transform.localPosition = new Vector3(x, y, 0);
            goChild.GetComponent<sDialog>().LoadOption(evt.options[i]);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
