/*
 * On Start, sets this Text's string from the saved "Language" preference.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocalizeText : MonoBehaviour {

    [Multiline]
    public string englishText;
    public int englishFontSize;
    [Multiline]
    public string japaneseText;
    public int japaneseSize;

	// Use this for initialization
	void Start ()
    {
		// If the preference is neither "EN" nor "JP", the text and size stay as authored.
		switch(PlayerPrefs.GetString("Language"))
        {
	        case "EN":
	            GetComponent<Text> ().text = englishText;
	            // A font size of 0 means the size is not overridden, so the component keeps its
	            // existing size.
	            if (englishFontSize != 0)
	            {
	                GetComponent<Text>().fontSize = englishFontSize;
	            }

	            break;

	        case "JP":
	            GetComponent<Text> ().text = japaneseText;
	            if (japaneseSize != 0)
	            {
	                GetComponent<Text>().fontSize = japaneseSize;
	            }
	            break;
		}
	}
}
