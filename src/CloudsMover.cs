using UnityEngine;

/// <summary>
/// Same spacing as BGCloudGenerator but with a fixed set of scene clouds and no pool growth.
/// </summary>
public class CloudsMover : MonoBehaviour
{
    public Transform generaionPoint;
    public float distanceBetween;
    public float distanceMin;
    public float distanceMax;
    private float[] cloudWidths;
    public GameObject[] clouds; // Nubes aka BGCloud
    private float cloudHeight;
    private float oldwidth;
    public Transform minHeight,maxHeight;

    public Rigidbody2D playerbody;


    // Start is called before the first frame update
    void Start()
    {
        cloudWidths = new float[clouds.Length];
        for (var i=0; i < clouds.Length; i++) {
            cloudWidths[i] = clouds[i].GetComponent<SpriteRenderer>().size.x;
        }
    }

    // Update is called once per frame
    void Update()
    {
        distanceBetween = Random.Range(distanceMin, distanceMax);
        cloudHeight = Random.Range(minHeight.position.y, maxHeight.position.y);
        // Recorriendo las nubes del escenario
        if (transform.position.x < generaionPoint.position.x) {
            // The first inactive cloud is reused.
            var selectedIndex=-1;
            for (var i=0;i<clouds.Length;i++){
                if (!clouds[i].activeInHierarchy){
                    selectedIndex=i;
                    break;
                }
            }
            // With every cloud active, nothing is placed and the generator does not move, so it
            // tries again next frame.
            if (selectedIndex != -1){
                // Por cada nube se calcula la posicion en X
                GameObject cloud = clouds[selectedIndex];
                // z comes from the cloud, not the generator. cloudWidths shares its index with
                // clouds.
                transform.position = new Vector3(transform.position.x + oldwidth/2 + cloudWidths[selectedIndex]/2 + distanceBetween,cloudHeight,cloud.transform.position.z);

                cloud.transform.position = transform.position;
                cloud.transform.rotation = transform.rotation;
                cloud.SetActive(true);
                cloud.GetComponent<Rigidbody2D>().velocity = new Vector2(playerbody.velocity.x, 0);
                oldwidth = cloudWidths[selectedIndex];
            }
        }
    }
}
