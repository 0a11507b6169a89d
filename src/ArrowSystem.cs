/*
 * A UI arrow marker. SetPosition places the root so that the arrow-head child lands on a given
 * point, and the state methods show or hide the crown and tint the parts green or red.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowSystem : MonoBehaviour
{
    public Image rotateImage;
    public Image crownImage;
    public GameObject arrowHeadObj;

    public void SetDisable()
    {
        this.gameObject.SetActive(false);
    }

    public void SetEnable()
    {
        this.gameObject.SetActive(true);
    }

    public void SetPosition(Vector2 pos)
    {
        // The head-to-root offset is taken before moving. With the root at (10,0), the head at
        // (15,0) and pos (100,50): subPos (-5,0), so the root goes to (95,50) and the head to
        // (100,50).
        Vector2 subPos = transform.position - arrowHeadObj.transform.position;
        transform.position = pos + subPos;
    }

    public void SetRotateAngle(Vector3 angle)
    {
        rotateImage.transform.eulerAngles = angle;
    }

    public void SetArrowStateToNormal()
    {
        crownImage.enabled = false;
        rotateImage.color = Color.green;
    }

    public void SetArrowStateToTeammateFirst()
    {
        crownImage.enabled = true;
        crownImage.color = Color.green;
        rotateImage.color = Color.green;
    }

    public void SetArrowStateToOtherTeamFirst()
    {
        crownImage.enabled = true;
        crownImage.color = Color.red;
        rotateImage.color = Color.red;
    }
}
