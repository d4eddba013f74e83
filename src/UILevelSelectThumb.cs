/*
 * A level-select thumbnail holding its selected and lock images.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelSelectThumb : MonoBehaviour
{
    public Image selectedImage;
    public Image lockImage;
}
