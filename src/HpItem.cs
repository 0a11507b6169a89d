/*
 * Keeps a screen-space health bar and its text group pinned above a player's world position. Init
 * binds the controller and shows the bar. Each RefreshPos hides it once the fill reaches zero or
 * no controller is bound; otherwise it moves both to the projected point.
 */
using UnityEngine;
using UnityEngine.UI;
public class HpItem : MonoBehaviour
{
    public int ID;
    public Text NameText;
    public Image Hp;
    public Text HpText;
    public Text DamageText;
    public Text PlayerStateText;
    public Text LevelText;
    public Image Exp;
    public Transform Texts;
    public Image face;
    public Text ChatText;
    PlayerCtrl _ctrl;

    RectTransform _rectTrans;

    Camera _3dCamera;

    Camera _2dCamera;
    private void Start()
    {
        _rectTrans = transform as RectTransform;
        _2dCamera = _rectTrans.root.GetComponent<Camera>();
    }
    public bool InitDown = false;
    public void Init(PlayerCtrl pc)
    {
        _ctrl = pc;
        Active(true);
    }

    public void Active(bool active)
    {
        // Texts is toggled along with the bar because it is positioned separately.
        if (gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
            Texts.gameObject.SetActive(active);
        }
    }


    public void ClearData()
    {
        // Reparenting first makes Destroy remove the text group with the bar.
        Texts.parent = _rectTrans;
        GameObject.Destroy(gameObject);
    }


    public void RefreshPos(Vector3 pos)
    {
        if (Hp.fillAmount <= 0 || _ctrl == null)
        {
            Active(false);
            return;
        }
        Vector2 temp = Camera.main.WorldToScreenPoint(pos + Vector3.up * 0.5f);
        // RefreshPos can run before Start, so the rect is fetched here.
        if (_rectTrans == null)
        {
            _rectTrans = transform as RectTransform;
        }
        Vector3 res;
        // A null camera treats the canvas as overlay; on failure both keep their old position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_rectTrans, temp, null, out res))
        {
            transform.position = res;
            Texts.position = res;
        }
    }
}
