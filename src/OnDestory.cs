/*
 * Moves a floating text object to local Y 2 at a steady speed over _destoryTime seconds, then
 * returns it through BuildingPoolTick; disabling it stops the unfinished tween.
 */
using DG.Tweening;
using UnityEngine;

public class OnDestory : MonoBehaviour
{
    public float _destoryTime;
    public TextMesh text;
    private Tweener tweener;

    private void Start()
    {
        text.fontSize = 0;
        text.fontStyle = FontStyle.Normal;
    }

    private void Update()
    {
    }

    public void OnEnable()
    {
        tweener = transform.DOLocalMoveY(2, _destoryTime).SetEase(Ease.Linear).OnComplete(() => {
            GetComponent<BuildingPoolTick>().DestorySelf();
        });
    }

    public void OnDisable()
    {
        if (tweener.IsPlaying())
        {
            tweener.Kill();
        }
    }
}
