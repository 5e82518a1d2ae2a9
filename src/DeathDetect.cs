using UnityEngine;

/// <summary>
/// Moves this object by the player's per-frame movement rather than to the player's position.
/// </summary>
public class DeathDetect : MonoBehaviour
{
    public PlayerController player;

    public Transform endHeightmax;

    Vector3 lastPlayerPosition;
    float distanceToMovex;
    float distanceToMovey;
    public float distanceThreshold;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        lastPlayerPosition = player.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Obtneiendo la distancia de movimiento del personaje en el mundo. (plataformas aka suelo y personaje)
        distanceToMovex = player.transform.position.x - lastPlayerPosition.x;
        // Horizontal movement is always followed. Vertical movement is dropped for the frame when
        // it would land more than distanceThreshold from endHeightmax. Example: endHeightmax 10,
        // threshold 5, y 4, rise 2: 4 is within, so it follows.
        distanceToMovey = player.transform.position.y - lastPlayerPosition.y;

        // La maldita matematica para ver la posicion de la camara sobre el personaje 
        var relativePoint = (endHeightmax.position.y - (transform.position.y + distanceToMovey));
        if (Mathf.Abs(relativePoint) > distanceThreshold)
            distanceToMovey = 0;

        // Posicion de la camara en base a la distancia de movimiento del personaje 
        transform.position = new Vector3(transform.position.x + distanceToMovex, transform.position.y + distanceToMovey, transform.position.z);


        // Tomando la nueva posicion del personaje en el mundo para usar en el proximo frame.
        lastPlayerPosition = player.transform.position;
    }
}
