using UnityEngine;

public class ParallaxScroller : MonoBehaviour
{
    private float length, startpos;
    private float parallaxEffect;
    public float minVelocity,maxVelocity;
    // Start is called before the first frame update
    void Start()
    {
        startpos = transform.position.x;
        length = GetComponent<SpriteRenderer>().bounds.size.x;
        // The speed is drawn once per object, so clouds drift at different rates.
        parallaxEffect = Random.Range(minVelocity,maxVelocity);
    }

    // Update is called once per frame
    void Update()
    {
        //Si se esta mostrando y esta en la escena agarra la posicion de cada nube para moverla
        if(gameObject.activeInHierarchy)
            transform.position = new Vector3(transform.position.x + parallaxEffect, transform.position.y,transform.position.z);

    }
}
