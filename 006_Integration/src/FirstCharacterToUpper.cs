/*
 * Upper-cases only the first character of the sibling InputField's text; empty text or a missing
 * InputField is left alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstCharacterToUpper : MonoBehaviour
{
    private InputField inputField;

    void Start()
    {
        inputField = GetComponent<InputField>();
    }

    public void SetFirstCharacter()
    {
        if(inputField != null)
        {
            if(inputField.text.Length > 0)
                inputField.text = inputField.text.ToUpper().Substring(0,1) + inputField.text.Substring(1);
        }
    }
}
