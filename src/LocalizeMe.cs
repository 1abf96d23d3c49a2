/*
 * Sets the attached Text at Start to the French string when GameLogic reports French, otherwise
 * English, turning each "<br>" into a newline.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeMe : MonoBehaviour
{
    public Text targetText;

    public string english;
    public string french;

    private void Awake()
    {
        targetText = GetComponent<Text>();
    }

    private void Start()
    {
        if (GameLogic.Instance.systemLanguage == SystemLanguage.French)
        {
            targetText.text = french.Replace("<br>", "\n");
        }
        else
        {
            targetText.text = english.Replace("<br>", "\n");
        }
    }
}
