using UnityEngine;

public class BGCloudGenerator : MonoBehaviour
{
    public Transform generaionPoint;
    public float distanceBetween;
    public float distanceMin;
    public float distanceMax;
    private float[] cloudWidths;
    public BGCloudPooler[] theObjectPools; 
    private int cloudSelector;
    private float cloudHeight;
    public Transform minHeight,maxHeight;

    public Rigidbody2D playerbody;
    private float oldwidth;


    // Start is called before the first frame update
    void Start()
    {
        cloudWidths = new float[theObjectPools.Length];
        for (var i=0; i < theObjectPools.Length; i++) {
            cloudWidths[i] = theObjectPools[i].pooledObject.GetComponent<SpriteRenderer>().size.x;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // These values are drawn every frame, even on frames where no cloud is placed.
        distanceBetween = Random.Range(distanceMin, distanceMax);
        cloudSelector = Random.Range(0,theObjectPools.Length);
        cloudHeight = Random.Range(minHeight.position.y, maxHeight.position.y);
        
        // Each step moves by half the previous width, half the new width and the gap, so edges sit
        // distanceBetween apart. Example: widths 4 and 6, gap 2 give 2+3+2=7.
        if (transform.position.x < generaionPoint.position.x) {
            // Generando nubes en distancias arbitrarias
            transform.position = new Vector3(transform.position.x + oldwidth/2 + cloudWidths[cloudSelector]/2 + distanceBetween,cloudHeight,transform.position.z);

            // Seleccionando de las lista la nube en index "cloudSelector" la genera en base a la distancia de arriba
            GameObject cloud = theObjectPools[cloudSelector].getPooledObject();
            // The cloud is placed before it is activated, so it never shows at its old position.
            cloud.transform.position = transform.position;
            cloud.transform.rotation = transform.rotation;
            cloud.SetActive(true);
            // The player's speed is copied once at spawn; it is not updated afterwards.
            cloud.GetComponent<Rigidbody2D>().velocity = new Vector2(playerbody.velocity.x, 0);
            oldwidth = cloudWidths[cloudSelector];
        }
    }
}
