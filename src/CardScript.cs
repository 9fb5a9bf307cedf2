/*
 * Drives one card's UI image: clicking asks GameManager to select the card, and while isFlash is
 * set the image pulses every frame. Start must cache the Image before Update or RainbowColor touch
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardScript : MonoBehaviour
{
    [ReadOnly]
    public int cardNo;

    public Text numberText;

	public Text hintText;

    public Image hintImage;

    Image _image;
    Color _color;

    [ReadOnly]
    public bool isFlash;

    float hue;

	// Use this for initialization
	void Start ()
    {
        _image = GetComponent<Image>();
	}

    public void SetHintNo()
    {
        // A card can only be selected once the manager's currentHintNo has reached its number;
        // higher cards ignore the click.
        if (cardNo <= SingletonMonoBehaviour<GameManager>.Instance.currentHintNo)
        {
            SingletonMonoBehaviour<GameManager>.Instance.SelectCard(cardNo);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (isFlash)
        {
            FlashColor();
        }
	}

    void RainbowColor()
    {
        int H = 4;
        // 360 / 4 is integer 90, so hue falls 90 degrees per second and cycles through the wheel
        // every four seconds.
        hue -= Time.deltaTime * (360 / H);
        if (hue <= 0)
        {
            hue += 360;
        }

        _color = ColorHSV.FromHsv((int)hue, 80, 255);
        _image.color = _color;
    }

    void FlashColor()
    {
        // PingPong makes t rise 0 to 1 and fall back over two seconds, fading white to 60% black.
        float t = Mathf.PingPong(Time.time, 1);
        _image.color = Color.Lerp(Color.white, new Color(0,0,0,0.6f), t);
    }

}
