using UnityEngine;

public class PlatformController : MonoBehaviour
{
    private Rigidbody2D platform;
    public float platformSpeed;

    // Start is called before the first frame update
    void Start()
    {
        platform = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal speed grows with score and keeps the current vertical speed. Example: 5 +
        // 200*0.1 = 25.
        platform.velocity = new Vector3(platformSpeed + GlobalVariables.currentScore*0.1f,platform.velocity.y);
    }
}
