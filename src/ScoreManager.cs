using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public float scoreSpeed;
    public float score;

    // Start is called before the first frame update
    void Start()
    {
        // Starts from the stored score so it carries over.
        score = GlobalVariables.currentScore;
    }

    // Update is called once per frame
    void Update()
    {
        // Accumulated as a float: at 10 per second and 60 fps each frame adds about 0.17, which an
        // int would lose.
        score += scoreSpeed * Time.deltaTime;
        GlobalVariables.currentScore =(int) score;

    }
}
