/*
 * Holds the background and face images for one in-game expression item.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaceInGameItemMono : MonoBehaviour
{

    //表情的背影图片
    public Image bgImage;
    //表情image
    public Image faceImage;
}
