using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One option of an event, cloned from MainWin's dialog template.
/// </summary>
public class sDialog : MonoInjected
{
    [Inject]
    public GameData gData { get; set; }

    [Inject]
    public EffectManager effMgr { get; set; }

    [Inject]
    public GameLogic gLogic { get; set; }

    [SerializeField]
    private Text txtDesc;
    [SerializeField]
    private Text txtName;

    private OptionVO m_option;

    public void LoadOption(string optionID)
    {
        // The clone of the inactive template wakes here, and so is injected.
        gameObject.SetActive(true);
        m_option = gData.GetOption(optionID);
        if (m_option == null)
        {
            Destroy(gameObject);
            return;
        }

        txtDesc.text = m_option.desc;
        txtName.text = m_option.name;
    }

    /// <summary>
    /// The button's click: the option's effects, then one of its results picked at random, then
    /// its next event.
    /// </summary>
    public void OnClick()
    {
        effMgr.CallEffect(m_option.effect);
        if (m_option.results != null && m_option.results.Length > 0)
        {
            var result = gData.GetResult(m_option.results[Random.Range(0, m_option.results.Length)]);
            if (result != null)
                effMgr.CallEffect(result.effect);
        }

        gLogic.FireEvent(m_option.next);
        Destroy(gameObject);
    }
}
