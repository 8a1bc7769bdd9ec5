/*
 * Scrolls the road parts like a treadmill: all move by the same step, and the part at index that
 * passes bottom is placed partLong ahead of the one before it.
 */
using UnityEngine;

public class H_Road : H_MovableObject {

    public Transform[] roadParts;
    public int index;
    public float partLong;
    private float deltaMove;

    private void Awake() {

    }
    private void Start() {

    }
    private void Update() {
        deltaMove = getDeltaMove();
        for (int i = 0; i < roadParts.Length; i++) {
            move(roadParts[i], deltaMove);
        }
        if (isMoveOver(roadParts[index])) {
            // Adding the length before the modulo keeps pre in range when index is 0.
            int pre = (index - 1 + roadParts.Length) % roadParts.Length;
            roadParts[index].position = roadParts[pre].position + Vector3.forward * partLong;
            index = (index + 1) % roadParts.Length;
        }
    }
}
