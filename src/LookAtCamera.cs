/*
 * Turns the object once at Start to face the same way as the game camera, sharing its up
 * direction.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private void Start()
    {
        transform.LookAt(GetComponent<Transform>().position + GameCamera.Instance.gameCamera.transform.rotation * Vector3.forward, GameCamera.Instance.gameCamera.transform.rotation * Vector3.up);
    }
}
