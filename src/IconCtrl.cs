/*
 * Shows one integer game value as an image fill and a percentage of maxValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconCtrl : MonoInjected
{
    [Inject]
    public GameData gData { get; set; }

    [SerializeField]
    private Image imgFill;
    [SerializeField]
    private Text txtTab;
    [SerializeField]
    private string keyValue ;
    [SerializeField]
    private int maxValue ;

    public void DataRefresh()
    {
        int iVal = gData.GetValue<int>(keyValue);
        // For example, 4500 of 9000 gives 0.5, shown as "50%"; values above maxValue are capped at
        // 100%.
        float fVal = (float)iVal / maxValue;
        if (fVal > 1)
            fVal = 1f;
        imgFill.fillAmount = fVal;
        txtTab.text = string.Format("{0}%", (int)(100 * fVal));
    }
}
