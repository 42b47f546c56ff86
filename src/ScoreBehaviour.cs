/*
 * Runs a floating score popup. Init sets the number and color, aims UpRate above the current
 * height and starts the motion. Update raises the popup with a speed that drops by 2 per second,
 * grows its scale by ScaleRate until it equals ScaleEnd, then fades it. The popup returns to the
 * pool once it reaches the target height or its speed runs out.
 */
using UnityEngine;

public class ScoreBehaviour : MonoBehaviour
{
    float speed = 0;
    public float UpRate = 0;
    public float movespeed = 0;
    public Vector3 ScaleRate = new Vector3(0, 0, 0);
    public Vector3 ScaleStart = new Vector3(0, 0, 0);
    public Vector3 ScaleEnd = new Vector3(0, 0, 0);
    public float AlphaRate = 0;

    bool IsInited = false;
    bool IsStart = false;

    float destination = 0;

    Vector3 position;

    public BitmapNumber bitmap;
    float alpha;

    public void Init(int value, Color color)
    {
        if (!IsInited)
        {
            bitmap.InitDefault();
        }

        speed = movespeed;
        alpha = 1;

        bitmap.setValue(value);
        bitmap.setColor(color);

        destination = transform.position.y + UpRate;

        transform.localScale = ScaleStart;

        IsStart = true;
        IsInited = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsStart)
        {
            position = transform.position;
            speed -= Time.smoothDeltaTime * 2;
            position.y += speed * Time.smoothDeltaTime;
            transform.position = position;

            // The pool return does not end Update, so the scale or fade step below still runs once
            // this frame, after the scale was reset to one.
            if (position.y >= destination || speed<=0)
            {
                IsStart = false;
                transform.localScale = Vector3.one;
                PoolController.Instance.returnToPool(this);
            }

            // Fading starts only when the scale exactly equals ScaleEnd, so ScaleStart plus whole
            // steps of ScaleRate must land on it.
            if (transform.localScale != ScaleEnd)
            {
                transform.localScale += ScaleRate;
            }
            else
            {
                alpha -= Time.smoothDeltaTime;
                bitmap.fade(alpha);
            }
        }
    }
}
