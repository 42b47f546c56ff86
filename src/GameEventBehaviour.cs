/*
 * Turns mouse presses and releases into board input. On press, a selected power-up is applied to
 * the board object under the pointer if that object is in its normal state, hittable and
 * touchable; with no power-up selected, the board is told a touch started. On release, which is
 * ignored while a power-up is selected, the drag between press and release is converted into a
 * world-space vector that decides between a swipe and a plain release.
 */
using UnityEngine;

public class GameEventBehaviour : MonoBehaviour {
    public float SwipeRate;

    private Touch t;

    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 distance;

    private float distanceX;

    private float distanceY;

    private BoardObject tempBoardObject;

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            startPos = Input.mousePosition;

            if (PowerUpManager.Instance.mPowerUpInSelect != null) {
                tempBoardObject = BoardBehaviours.Instance.getBoardObjectAtPosition(startPos);
                if (tempBoardObject != null && tempBoardObject.IsInNormalState() && BoardBehaviours.Instance.IsBoardObjectHitable(tempBoardObject) && tempBoardObject.isTouchable) {
                    PowerUpManager.Instance.mPowerUpInSelect.Activate(tempBoardObject);
                }
            }
            else {
                BoardBehaviours.Instance.startTouch(startPos);
            }
        }
        else if (Input.GetMouseButtonUp(0)) {
            if (PowerUpManager.Instance.mPowerUpInSelect != null) {
                return;
            }

            endPos = Input.mousePosition;

            // Both points go through the gameplay camera, so SwipeRate is measured in world units,
            // not pixels.
            distance = MonoSingleton<GameInstanceBehaviour>.Instance.GamePlayCamera.ScreenToWorldPoint(endPos) - MonoSingleton<GameInstanceBehaviour>.Instance.GamePlayCamera.ScreenToWorldPoint(startPos);

            checkStatusTouch(distance);
        }
    }

    private void checkStatusTouch(Vector3 dis) {
        // Drags longer than SwipeRate count as swipes, and the dominant axis decides the
        // direction, with ties going vertical. Codes are right 3, left 1, up 2 and down 4. For
        // example, a drag of (0.8, -0.3) with SwipeRate 0.5 has magnitude of about 0.85, is
        // horizontal and positive, and calls swipe(3).
        if (dis.magnitude > SwipeRate) {
            distanceX = distance.x;
            distanceY = distance.y;

            if (Mathf.Abs(distanceX) > Mathf.Abs(distanceY)) {
                //check status
                if (distanceX > 0) {
                    BoardBehaviours.Instance.swipe(3);
                }
                else {
                    BoardBehaviours.Instance.swipe(1);
                }
            }
            else {
                if (distanceY > 0) {
                    BoardBehaviours.Instance.swipe(2);
                }
                else {
                    BoardBehaviours.Instance.swipe(4);
                }
            }

        }
        else {
            // Shorter drags are treated as a tap release.
            BoardBehaviours.Instance.startRelease();
        }
    }

}
