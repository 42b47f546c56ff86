/*
 * Animates a pooled sprite that fades out while it drifts along one axis, then returns it to the
 * fade pool. Init places and dresses the sprite and starts two DOTween tweens of the same
 * duration. The sprite is therefore fully transparent when the move ends, and OnCompleteMove hands
 * it back to the pool.
 */
using DG.Tweening;
using UnityEngine;

public class FlyAndFade : MonoBehaviour
{
    #region enum
    public enum Direction
    {
        Up,
        Down,
        Right,
        Left
    }
    #endregion

    #region field
    [HeaderAttribute("Setup")]
    [SerializeField]
    private SpriteRenderer render;
    #endregion

    #region public method
    public void Init(Vector3 position, Sprite sprite, Vector3 localScale, Vector3 rotation, float duration = 1, Direction direction = Direction.Up, int strength = 10)
    {
        // Color is reset to opaque white because a reused object keeps the alpha left by its last
        // fade.
        render.color = Color.white;
        render.DOFade(0, duration);
        render.transform.position = position;
        render.sprite = sprite;
        render.transform.localScale = localScale;
        render.transform.localEulerAngles = rotation;

        // The target is measured in local space from the position just set, e.g. local y 3 with
        // strength 10 moving Up ends at 13.
        float toValue = 0;
        switch (direction)
        {
            case Direction.Up:
                toValue = render.transform.localPosition.y + strength;
                render.transform.DOLocalMoveY(toValue, duration).OnComplete(OnCompleteMove);
                break;
            case Direction.Down:
                toValue = render.transform.localPosition.y - strength;
                render.transform.DOLocalMoveY(toValue, duration).OnComplete(OnCompleteMove);
                break;
            case Direction.Left:
                toValue = render.transform.localPosition.x - strength;
                render.transform.DOLocalMoveX(toValue, duration).OnComplete(OnCompleteMove);
                break;
            case Direction.Right:
                toValue = render.transform.localPosition.x + strength;
                render.transform.DOLocalMoveX(toValue, duration).OnComplete(OnCompleteMove);
                break;
        }
    }
    #endregion
    #region private method
    private void OnCompleteMove()
    {
        Singleton<GlobalObjectPool>.Instance.ReturnToPoolFade(gameObject, GlobalObjectPool.objectFade.items);
    }
    #endregion
}
