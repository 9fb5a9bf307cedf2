/*
 * Holds an Image with scale, position and number; ChangeColor tints the image.
 */
using UnityEngine.UI;
using UnityEngine;

public class ImageInfo : MonoBehaviour
{
    public Image image;
    public Vector3 scale;
    public Vector3 pos;
    public int number;

    public void ChangeColor(Color color)
    {
        this.image.color = color;
    }
}
