/*
 * Runs the two-step how-to hint that follows the attached egg. OnGameStart shows the first hint.
 * The first acceleration of a game swaps it for the second hint after 1.5 s, and that one hides 2
 * s later. OnGameInit and OnGameOver reset the hints and cancel any pending timers.
 */
using UnityEngine;

public class MessageHowTo : MonoBehaviour
{
    public static MessageHowTo Instance;


    bool canFollow;
    /// <summary>
    /// Makes only the first acceleration of a game start the hint sequence; OnGameInit clears it.
    /// </summary>
    bool didFire;

    Transform tr ;


    public GameObject uiHowTo1 ;
    public GameObject uiHowTo2 ;


    void Awake ()
    {
        Instance = this;

        tr = GetComponent<Transform> ();


        HideHowTo2 ();
    }


    /// <summary>
    /// Runs in LateUpdate, after this frame's movement, so the hint sits on the egg's final
    /// position; it needs Car.Instance.eggAttached whenever canFollow is true.
    /// </summary>
    void LateUpdate ()
    {
        if (canFollow)
        {
            tr.position = Car.Instance.eggAttached.tr.position;
        }
    }


    public void OnGameInit ()
    {
        didFire = false ;

        HideHowTo2 ();

    }


    public void OnGameStart ()
    {
        uiHowTo1.SetActive (true);
        uiHowTo2.SetActive (false);

        canFollow = true ;
    }

    public void OnGameOver ()
    {
        // Cancels pending steps so a hint cannot reappear after the game has ended.
        CancelInvoke ("HideHowTo1");
        CancelInvoke ("HideHowTo2");

        uiHowTo1.SetActive (false);
        uiHowTo2.SetActive (false);

        canFollow = false ;
    }

    public void OnCarAccelerate ()
    {
        if (!didFire)
        {
            didFire = true ;

            CancelInvoke ("HideHowTo1");
            Invoke ("HideHowTo1", 1.5f);
        }

    }

    void HideHowTo1 ()
    {
        uiHowTo1.SetActive (false);
        uiHowTo2.SetActive (true);

        CancelInvoke ("HideHowTo2");
        Invoke ("HideHowTo2", 2f);
    }

    void HideHowTo2 ()
    {
        uiHowTo1.SetActive (false);
        uiHowTo2.SetActive (false);

        canFollow = false ;
    }
}
