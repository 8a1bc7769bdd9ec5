/*
 * Loops a chain of parts without end by scrolling them together and moving the rearmost part to
 * the front.
 */
using UnityEngine;



public class H_RepeatMoveObject : H_MovableObject {

    public Transform[] parts;
    public float partLong;
    public int index;
    private float deltaMove;

    private void Start() {

    }
    private void Update() {
        deltaMove = getDeltaMove();
        for (int i = 0; i < parts.Length; i++) {
            move(parts[i], deltaMove);
        }
        if (isMoveOver(parts[index])) {
            // With 3 parts and index 0, part 0 goes partLong ahead of part 2 and index becomes 1.
            int pre = (index - 1 + parts.Length) % parts.Length;
            parts[index].position = parts[pre].position + Vector3.forward * partLong;
            index = (index + 1) % parts.Length;
        }
    }
}
