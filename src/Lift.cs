/*
 * Moves a lift top up and down between two local heights in physics steps; OnGameStart sets it
 * moving upward and RemoveFromGame stops it.
 */
using UnityEngine;

public class Lift : MonoBehaviour
{
  
    public Transform liftTopTR;
    public Rigidbody2D liftTopRB;

    [SerializeField]
    private float moveDir;
    public Vector2 limitVertical;
    public float moveSpeed = 5f;

    private void FixedUpdate()
    {
        if (moveDir != 0)
        {
            liftTopRB.MovePosition(liftTopRB.position + Vector2.up * moveDir * moveSpeed * Time.fixedDeltaTime);

            if (moveDir > 0)
            {
                // The direction flips only after the top passes a limit, so it can overshoot by up
                // to one step of moveSpeed times fixedDeltaTime.
                if (liftTopTR.localPosition.y > limitVertical.y)
                {
                    moveDir *= -1;
                }
            }
            else
            {
                if (liftTopTR.localPosition.y < limitVertical.x)
                {
                    moveDir *= -1;
                }
            }
        }
    }

    public void OnGameStart()
    {
        moveDir = 1f;
    }

    public void RemoveFromGame()
    {
        moveDir = 0f;
    }

  
}
