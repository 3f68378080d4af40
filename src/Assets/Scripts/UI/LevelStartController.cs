/*
 * Displays a given string on a TextMeshPro label. GameManager uses it for the level-start
 * countdown messages.
 */
using UnityEngine;
using TMPro;

public class LevelStartController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SetText(string str)
    {
        // The text field must be assigned in the inspector.
        text.text = str;
    }

}
