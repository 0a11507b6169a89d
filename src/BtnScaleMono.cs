/*
 * Plays a short button press pulse with chained DOTween scale tweens: it shrinks to 0.8,
 * overshoots to 1.2, then settles back at 1.
 */
using UnityEngine;
using DG.Tweening;

public class BtnScaleMono : MonoBehaviour
{
    public BtnScaleMono() { }
    public void PlayScaleAnim()
    {
        // Each tween's OnComplete starts the next one, so the three steps always run in order.
        gameObject.transform.DOScale(0.8f, 0.05f).OnComplete(Up);
    }

    private void Up()
    {
        gameObject.transform.DOScale(1.2f, 0.05f).OnComplete(Down);
    }
    private void Down()
    {
        gameObject.transform.DOScale(1f, 0.1f);
    }
}
