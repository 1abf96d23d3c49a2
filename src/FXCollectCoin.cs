/*
 * A "+N" popup that follows the car and counts coins collected in quick succession. Each Show
 * increments the count, passes it to the coin sound and restarts a 0.7 s hide timer, and Hide
 * resets the count. For example, three coins 0.3 s apart show +1, +2 and +3, then the popup hides
 * 0.7 s after the last one.
 */
using UnityEngine;

public class FXCollectCoin : MonoBehaviour 
{
    public static FXCollectCoin Instance;

    public GameObject canvas;

    private Transform tr;

    public UnityEngine.UI.Text label;

    private int counter;

    private void Awake()
    {
        Instance = this;
        tr = GetComponent<Transform>();

        Hide();
    }

    // Late update is called once per frame
    void LateUpdate()
    {
        // Follows the car's marker every frame, even while hidden.
        tr.position = Car.Instance.fxCollectCoinPoint.position;
    }

    public void Show()
    {
        // Faces the same way as the game camera so the label reads flat on screen.
        tr.LookAt(tr.position + GameCamera.Instance.gameCamera.transform.rotation * Vector3.forward, GameCamera.Instance.gameCamera.transform.rotation * Vector3.up);

        counter++;

        SoundManager.Instance.PlayCoin (counter);

        label.text = "+" + counter.ToString();

        canvas.SetActive(true);

        CancelInvoke("Hide");
        Invoke("Hide", 0.7f);
    }

    public void Hide()
    {
        counter = 0;
        canvas.SetActive(false);
    }
}
