/*
 * Lets the user spin the model by dragging with the left mouse button. A press records the
 * position, and each held frame rotates playerAni's transform by the mouse movement since the
 * previous frame. Frames where vertical movement exceeds horizontal are skipped.
 */
using DG.Tweening;
using IO.Operations;
using UnityEngine;
using UnityEngine.UI;

public class ModelMono : MonoBehaviour
{
    public Material unknownTexture;

    public Material selectTexture;

    public Material unSelectTexture;

    public SkinnedMeshRenderer smRender;

    public GameObject selectModel;

    public GameObject unKnownModel;

    public Animator playerAni;

    Vector3 StartPosition;
    Vector3 previousPosition;
    Vector3 offset;




    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StartPosition = Input.mousePosition;
            previousPosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            offset = Input.mousePosition - previousPosition;
            previousPosition = Input.mousePosition;
            if (Mathf.Abs(offset.x) < Mathf.Abs(offset.y))
            {
                return;
            }
            // The cross product of (dx,0,0) with forward is (0,-dx,0), so a rightward drag turns
            // about world down and a leftward one about world up. The angle is the offset length
            // in degrees: dx=10, dy=3 turns about 10.4 degrees.
            playerAni.transform.Rotate(Vector3.Cross(new Vector3(offset.x, 0, 0), Vector3.forward).normalized, offset.magnitude, Space.World);
        }


    }

}
