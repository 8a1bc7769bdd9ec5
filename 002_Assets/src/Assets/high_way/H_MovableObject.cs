/*
 * Scrolls an object toward negative z each frame by the car's speed less its own, so the world
 * passes the car. It deactivates the object once it falls below bottom.
 */
using UnityEngine;

public class H_MovableObject : MonoBehaviour {
    public float speed;
    public bool isMoving;
    public float bottom = -22;

    public void OnEnable() {
        // Reset on each enable, so a pooled object moves again when it is reused.
        isMoving = true;
    }
    public void Update() {
        if (isMoving) {
            move(transform);
            if (isMoveOver(transform)) {
                isMoving = false;
                onMoveOver();
            }
        }
    }
    protected void move(Transform trans, float deltaMove) {
        trans.position += Vector3.back * deltaMove;
    }
    protected void move(Transform trans) {
        trans.position += Vector3.back * getDeltaMove();
    }
    protected float getDeltaMove() {
        // With H_Car.speed_Z 20, speed 5 and a 0.02 second frame, the object moves 0.3 back; at
        // equal speeds it holds still.
        return (H_Car.speed_Z - speed) * Time.deltaTime;
    }
    protected bool isMoveOver(Transform trans) {
        return trans.position.z < bottom;
    }
    public virtual void onMoveOver() {
        gameObject.SetActiveRecursively(false);
    }
}
