/*
 * Ice ramp that breaks after the car touches it: 0.8 s after first contact it swaps to the broken
 * mesh and lets its body fall, and 0.8 s after that it parks off-screen at (-2400, -500) as a
 * trigger. OnGameStart restores the solid, kinematic, whole ramp, and tr and rb come from
 * LevelDynamicObject.
 */
using UnityEngine;

public class RampIce : LevelDynamicObject
{
    public GameObject mesh;
    public GameObject meshBroken ;


    bool didHit ;

    BoxCollider2D bc ;


    public override void Awake ()
    {
        base.Awake ();

        bc = GetComponent<BoxCollider2D> ();
    }


    void OnCollisionEnter2D (Collision2D __c)
    {
        // Only objects tagged CAR start the break; didHit keeps later contacts from restarting the
        // timer.
        if (__c.transform.CompareTag ("CAR"))
        {
            HitByCar ();
        }
    }





    public override void OnGameStart ()
    {
        base.OnGameStart ();

        didHit = false;

        bc.isTrigger = false ;

        rb.isKinematic = true ; 

        mesh.SetActive (true);
        meshBroken.SetActive (false);
    }

    public override void RemoveFromGame ()
    {
        base.RemoveFromGame ();
    }

    void HitByCar ()
    {
        if (!didHit)
        {
            didHit = true ;

            CancelInvoke ("Explode");
            Invoke ("Explode", 0.8f);
        }
    }

    void Explode ()
    {
        rb.isKinematic = false ;

        mesh.SetActive (false);
        meshBroken.SetActive (true);

        CancelInvoke ("Hide");
        Invoke ("Hide", 0.8f);
    }

    void Hide ()
    {
        tr.position = (Vector2)new Vector2 (-2400f, -500f);

        // Becoming a trigger and kinematic again keeps the parked ramp from colliding or falling
        // while out of view.
        bc.isTrigger = true ; 

        rb.isKinematic = true ; 



        mesh.SetActive (false);
        meshBroken.SetActive (false);
    }

}
