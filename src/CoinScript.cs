/*
 * Shows the selected skin's sprite from images, on the assigned UI Image if present, otherwise on
 * this object's SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinScript : MonoBehaviour
{
    public Sprite[] images;
    public Image mImage;
    // Use this for initialization
    public void Start()
    {
        if (mImage)
        {
            mImage.sprite = images[GameManager.instance.selectedSkin];
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = images[GameManager.instance.selectedSkin];
        }
    }

}
