/*
 * On-screen movement joystick. Pointer events move a thumb image inside a circular background.
 * Every frame while dragging, onMove receives the thumb offset divided by the background radius,
 * so each axis lies between -1 and 1. After release, Update eases the thumb back to centre, and in
 * MgrMusic.Instance.BattleOpType mode the background too. Touch input must leave a small dead zone
 * before any direction is reported. UseUnityAxis feeds keyboard axes through the same path, and
 * SetSlient turns input off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NORRIVIK_JoyStick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler
{
    /// <summary>
    /// Checked only by OnDrag. Keyboard input through UseUnityAxis ignores it.
    /// </summary>
    public bool isDrag = true;
    [Tooltip("使用WASD方向键控制行走的开关，建议不勾选，在手机上没有作用，电脑测试用")]
    public bool UseUnityAxis;//使用UnityAxis
    private Vector2 unityAxisV2 = Vector2.zero;
    private const string unityAxisX = "Horizontal";
    private const string unityAxisY = "Vertical";
    [Tooltip("背景框图片")]
    public Image bgImage;
    [Tooltip("摇杆按钮RectTransform，模式居中置零")]
    public RectTransform thumbTransform;
    [Tooltip("不使用摇杆时隐藏背景框")]
    public bool HideBgWhenNotActive = true;
    [Tooltip("特殊控制模式，底盘也可移动")]
    public bool OnSpecialCtrl = false;
    bool isReturnning = false;
    bool inDrag = false;
    /// <summary>
    /// Becomes true once the thumb leaves the dead zone. Until then draggingDir is not updated.
    /// </summary>
    public bool _isInitDrag = false;
    /// <summary>
    /// Makes the next OnPointerUp after ResetJoyStick return early, so that release does not fire
    /// onTouchEnd.
    /// </summary>
    bool inReset = false;
    /// <summary>
    /// Half the background width in its local units. Set in Awake and again in OnDisable.
    /// </summary>
    float radius = 0;
    int frameCounter2 = 0;
    RectTransform bgRectTrans = null;
    Vector3 draggingDir = Vector3.zero;
    public bool _isUnityAxis = false;
    public bool isSlient = false;

    public System.Action onTouchStart = null;
    public System.Action onTouchEnd = null;
    public System.Action onMoveStart = null;
    public System.Action<Vector2> onMove = null;

    void Awake()
    {
        bgRectTrans = bgImage.GetComponent<RectTransform>();
        // Only sizeDelta.x is used, so the background is treated as a circle of that width.
        radius = bgRectTrans.sizeDelta.x * .5f;

        if (HideBgWhenNotActive)
            bgImage.enabled = false;

        thumbTransform.localPosition = Vector3.zero;
    }

    void Update()
    {
        // Each frame the thumb moves halfway to the centre and snaps to zero once it is within 9
        // units. Example: starting at 80 it goes to 40, 20, 10, then 5, and snaps on the fourth
        // frame.
        if (isReturnning)
        {
            thumbTransform.localPosition = Vector3.Lerp(thumbTransform.localPosition, Vector3.zero, 0.5f);
            if (thumbTransform.localPosition.magnitude < 9f) {
                
                if (thumbTransform.localPosition != Vector3.zero)
                {
                    thumbTransform.localPosition = Vector3.zero;
                }
                // In normal mode the return ends when the thumb is centred. In BattleOpType mode
                // it ends only when both the thumb and the background are centred.
                if (!MgrMusic.Instance.BattleOpType) {
                    isReturnning = false;
                }
            }

            if (MgrMusic.Instance.BattleOpType){
                bgRectTrans.localPosition = Vector3.Lerp(bgRectTrans.localPosition, Vector3.zero, 0.5f);
                if (bgRectTrans.localPosition.magnitude < 9f) {
                    if (bgRectTrans.localPosition != Vector3.zero) {
                        bgRectTrans.localPosition = Vector3.zero;
                    }
                    //这个位置特殊控制模式的底盘在复位
                    if (thumbTransform.localPosition == Vector3.zero)
                    {
                        isReturnning = false;
                    }
                }
            }

        }

        // Sent every frame during a drag, even when the pointer has not moved, carrying the last
        // stored direction.
        if (inDrag && onMove != null)
            onMove((Vector2)draggingDir);

        //测试用unity控制行走
        if (UseUnityAxis) {
            // The first frame a key is held fakes a drag start. Releasing all keys fakes a pointer
            // up, which also starts the return to centre.
            bool isOnInput = Input.GetButton(unityAxisX) || Input.GetButton(unityAxisY);
            if (isOnInput) {
                if (unityAxisV2 == Vector2.zero) {
                    OnBeginDrag(null);
                }
                unityAxisV2 = new Vector2(Input.GetAxis(unityAxisX), Input.GetAxis(unityAxisY));
                // Keyboard input uses the Vector2 overload, which has no dead zone and sets
                // draggingDir directly.
                SetDraggedPosition(unityAxisV2);
            }
            if (!isOnInput && unityAxisV2 != Vector2.zero) {
                OnPointerUp(null);
                unityAxisV2 = Vector2.zero;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //禁用
        if (isSlient) {
            return;
        }
        if (HideBgWhenNotActive)
            bgImage.enabled = true;

        //特殊模式下
        if (MgrMusic.Instance.BattleOpType) {
            if (_isUnityAxis)
                bgRectTrans.position = eventData.position;
        }
      
        if (onTouchStart != null)
            onTouchStart();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (inReset)
        {
            inReset = false;
            return;
        }

        if (HideBgWhenNotActive)
            bgImage.enabled = false;

        inDrag = false;
        _isInitDrag = false;
        isReturnning = true;
        if (onTouchEnd != null)
            onTouchEnd();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        inDrag = true;
        if (onMoveStart != null)
            onMoveStart();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!inDrag) {
            return;
        }
        if (!isDrag) {
            return;
        }
        SetDraggedPosition(eventData);
    }

    void SetDraggedPosition(PointerEventData eventData)
    {
        // A screen position is written to the world position here, which relies on the canvas
        // mapping world coordinates to screen pixels. The local offset read back is then clamped
        // to the radius.
        thumbTransform.position = eventData.position;

        if (thumbTransform.localPosition.magnitude > radius)
            thumbTransform.localPosition = thumbTransform.localPosition.normalized * radius;

        // Example: with radius 100, a thumb at (150, 0) is clamped to (100, 0) and gives (1, 0). A
        // thumb at (30, 40) gives (0.3, 0.4).
        Vector2 v2 = new Vector2(thumbTransform.localPosition.x / radius, thumbTransform.localPosition.y / radius);

        if (_isInitDrag)
        {
            draggingDir = (Vector3)v2;
        }
        else {
            // Dead zone of 0.2 on either axis. The event that crosses it only sets the flag;
            // draggingDir is stored from the next drag event on.
            if (v2.x > 0.2f || v2.y > 0.2f || v2.x < -0.2f || v2.y < -0.2f) {
                _isInitDrag = true;
            }
        }
    }

    void SetDraggedPosition(Vector2 dirV2)
    {

        // Keyboard axes in -1..1 are scaled to the radius. A diagonal such as (1, 1) is clamped to
        // length 1, giving about (0.71, 0.71).
        thumbTransform.localPosition = new Vector3(dirV2.x * radius, dirV2.y * radius, 0);


        if (thumbTransform.localPosition.magnitude > radius)
            thumbTransform.localPosition = thumbTransform.localPosition.normalized * radius;

        draggingDir = (Vector3)new Vector2(thumbTransform.localPosition.x / radius, thumbTransform.localPosition.y / radius);
    }

    //这个行走摇杆是否可用
    public void SetEnable(bool b)
    {
        // Ignored while silenced, so it cannot turn back on the raycasts that SetSlient turned
        // off.
        if (isSlient) {
            return;
        }
        thumbTransform.GetComponent<Image>().raycastTarget = b;
    }

    /// <summary>
    /// 清除摇杆操作
    /// </summary>
    public void SetSlient(bool b) {
        // Silencing resets the joystick and blocks raycasts. Unsilencing clears isReturnning and
        // inReset, so a thumb that was returning stops where it is.
        isSlient = b;
        if (b) {
            ResetJoyStick();
        }
        else {
            isReturnning = false;
            inReset = false;
        }
        thumbTransform.GetComponent<Image>().raycastTarget = !b;
    }

    public void ResetJoyStick()
    {
        if (HideBgWhenNotActive)
            bgImage.enabled = false;

        inDrag = false;
        _isInitDrag = false;
        isReturnning = true;
        inReset = true;
        // Also hides the aim markers of PlayerButtonEventReg.myPlayerCtrl, which must be set, and
        // hides the thumb itself.
        CommonFunction.SetObjActive(PlayerButtonEventReg.myPlayerCtrl.AimAtTarget_T.gameObject, false);
        CommonFunction.SetObjActive(PlayerButtonEventReg.myPlayerCtrl.CircleAimRoot_T.gameObject, false);
        CommonFunction.SetObjActive(thumbTransform.gameObject, false);
    }

    public void OnDisable()
    {
        // Returns every state field to its starting value and recomputes the radius. The callbacks
        // are kept. The thumb is hidden unless _isUnityAxis is set.
        PlayerButtonEventReg.instance.skillCancel_T.gameObject.SetActive(false);

        thumbTransform.localPosition = Vector3.zero;
        if (!_isUnityAxis)
            thumbTransform.gameObject.SetActive(false);
        isReturnning = false;
        _isInitDrag = false;
        inDrag = false;
        inReset = false;
        isSlient = false;
        frameCounter2 = 0;
        bgRectTrans = bgImage.GetComponent<RectTransform>();
        radius = bgRectTrans.sizeDelta.x * .5f;
        if (HideBgWhenNotActive)
            bgImage.enabled = false;
        bgRectTrans.localPosition = Vector3.zero;
        draggingDir = Vector3.zero;

    }
}
