using UnityEngine;

/// <summary>
/// Places pooled platforms ahead of the player with random gaps and heights, and turns on one or
/// two potions on each.
/// </summary>
public class PlatformGenerator : MonoBehaviour
{
    public GameObject thePlatform; //Plataforma a generar
    public Transform generaionPoint; //Point de generacion
    public float distanceBetween;
    public float distanceMin;
    public float distanceMax;
    public ObjectPooler[] theObjectPools; //posibles plataforma a generar
    private int platformSelector;
    private float[] platformWidths;
    private float platformHeight;
    public float maxHeightChange;
    private float oldwidth;

    private void Start()
    {
        platformWidths = new float[theObjectPools.Length];
        for (var i=0; i < theObjectPools.Length; i++) {
            // BoxCollider2D size is local, so platform scale is not included in the width.
            platformWidths[i] = theObjectPools[i].pooledObject.GetComponent<BoxCollider2D>().size.x;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Seleccion de distancia y plataforma
        distanceBetween = Random.Range(distanceMin, distanceMax);
        platformSelector = Random.Range(0, theObjectPools.Length);
        // Each height is within maxHeightChange of the last one, so heights wander step by step
        // rather than around a fixed line.
        platformHeight = Random.Range(transform.position.y - maxHeightChange, transform.position.y + maxHeightChange);
        
        //Verificacion de la "posicion" de generacion para spamear
        if(transform.position.x < generaionPoint.position.x) {
            // Generando Plataformas en distancias arbitrarias
            transform.position = new Vector3(transform.position.x + oldwidth/2 + platformWidths[platformSelector]/2 + distanceBetween,platformHeight,transform.position.z);
        
            // Seleccionando de las lista la plataforma en index "platformSelector" la genera en base a la distancia de arriba
            GameObject platform = theObjectPools[platformSelector].getPooledObject();
            EnergyPotion energyPotion = platform.GetComponent<EnergyPotion>();
            ObstaclesScript obstaclesScript = platform.GetComponent<ObstaclesScript>();
            if(obstaclesScript != null)
                obstaclesScript.RandomizeObstacles();
            platform.transform.position = transform.position;
            platform.transform.rotation = transform.rotation;

            //Randomiza entre 1 y 2 potions a spawnear
            var n = Random.Range(1,3);
            //indice de la potion seleccionada
            var previousnum =-1;
            // Drawing 2 needs at least two potions, because a draw is retried until it differs
            // from the previous one.
            for(var i=0;i<n;i++){
                //Se genera un numero dentro del rango de la coleccion de pociones a spawnear
                var num = Random.Range(0,energyPotion.potionObjects.Count);
                while (previousnum == num){
                    num = Random.Range(0,energyPotion.potionObjects.Count);
                }
                //Se activa la potion dentro de la plataforma y se asigna el ultimo potion utilizado
                energyPotion.potionObjects[num].SetActive(true);
                previousnum = num;
            }

            // Activated only after it has been positioned and dressed.
            platform.SetActive(true);

            // Kept for the next step's half-width spacing.
            oldwidth = platformWidths[platformSelector];

        }
    }
}
