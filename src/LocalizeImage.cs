/*
 * On Start, picks this Image's sprite from the saved "Language" preference and resizes the image
 * to the sprite's native size.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocalizeImage : MonoBehaviour
{
    public Sprite englishImage;
    public Sprite japaneseImage;

    // Use this for initialization
    void Start ()
    {
        // Only "EN" and "JP" are handled. Any other value, or an unassigned sprite, leaves the
        // image unchanged.
        switch (PlayerPrefs.GetString("Language"))
        {
            case "EN":
                if(englishImage)
                {
                    GetComponent<Image>().sprite = englishImage;
                    GetComponent<Image>().SetNativeSize();
                }
                break;

            case "JP":
                if(japaneseImage)
                {
                    GetComponent<Image>().sprite = japaneseImage;
                    GetComponent<Image>().SetNativeSize();
                }
                break;
        }
	}

}
