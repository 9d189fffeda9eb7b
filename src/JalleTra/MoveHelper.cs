using System;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// Flies its object from one world position to another over a time, then calls back.
    /// </summary>
    public class MoveHelper : MonoBehaviour
    {
        private Vector3 startPosition;
        private Vector3 endPosition;
        private float moveTime;
        private float passedTime;
        private bool isMoving;
        private Action moveDone;

        /// <summary>
        /// The object is put at from at once and reaches to after time seconds of frames.
        /// </summary>
        public void StartMoveAnimation(Vector3 from, Vector3 to, float time, Action done)
        {
            startPosition = from;
            endPosition = to;
            moveTime = time;
            passedTime = 0f;
            moveDone = done;
            isMoving = true;
            transform.position = from;
        }

        private void Update()
        {
            if (!isMoving)
            {
                return;
            }

            passedTime += Time.deltaTime;
            if (passedTime < moveTime)
            {
                transform.position = Vector3.Lerp(startPosition, endPosition, passedTime / moveTime);
                return;
            }

            // Stopped before the callback, which may start the next flight.
            transform.position = endPosition;
            isMoving = false;
            if (moveDone != null)
            {
                moveDone();
            }
        }
    }
}
