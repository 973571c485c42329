/*
 * Pulses the coin between scale 1 and 0.5, one second each way, forever; a one-second rotation
 * tween to zero acts as the timer that switches direction.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour
{
	void Start () {
        scaleUp();
    }

    private void scaleUp()
    {
        var tweener = transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f);
        var scaleValue = 1;
        transform.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), 1).SetEase(Ease.InCubic);
        tweener.OnComplete(scaleDown);
    }

    private void scaleDown()
    {
        var tweener = transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f);
        var scaleValue = 0.5f;
        transform.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), 1).SetEase(Ease.OutSine);
        tweener.OnComplete(scaleUp);
    }

    void Update () {
		
	}

    public void setShow(bool isShow)
    {
        // Hides or shows the coin's parent object, not the coin itself.
        transform.parent.gameObject.SetActive(isShow);
    }
}
