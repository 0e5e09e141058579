/*
 * Moves a plane in random straight hops, with each tween chaining into the next. Each hop is
 * steered back toward the area between x 0 and 10 and y 0 and 5, and the plane is rotated to face
 * its direction of travel.
 */
using DG.Tweening;
using UnityEngine;

public class PlaneIntro : MonoBehaviour
{

    private void Start()
    {
        transform.localPosition = new Vector3(Random.Range(0f,10f), Random.Range(-2f, 2f), transform.localPosition.z);

    }


    public void Animate()
    {

        float dx = Random.Range(2f, 3f);
        if (Random.Range(0, 2) == 0)
            dx = -dx;
        float dy = Random.Range(0.5f, 1.5f);
        if (Random.Range(0, 2) == 0)
            dy = -dy;

        // Outside the bounds, the step's sign is forced back inward; inside them, the random sign
        // is kept.
        if (transform.localPosition.x > 10)
            dx = -Mathf.Abs(dx);
        else if (transform.localPosition.x < 0)
            dx = Mathf.Abs(dx);

        if (transform.localPosition.y > 5)
            dy = -Mathf.Abs(dy);
        else if (transform.localPosition.y < 0)
            dy = Mathf.Abs(dy);

        Vector3 pos = new Vector3(transform.localPosition.x + dx, transform.localPosition.y + dy, transform.localPosition.z);

        // Heading in degrees, e.g. dx 2.5 and dy -1 give about -21.8.
        float angle = Mathf.Atan2(dy, dx) * 180 / Mathf.PI;

        transform.localEulerAngles = new Vector3(0, 0, angle);

        // Duration grows with the longer step component: dx 2.5 with a factor of 2 gives 5.
        float duration = Mathf.Max(Mathf.Abs(dy), Mathf.Abs(dx)) * Random.Range(1.5f, 2.5f);

        transform.DOLocalMove(pos, duration).SetEase(Ease.Linear).OnComplete(Animate);

    }

}
