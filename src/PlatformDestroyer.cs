using UnityEngine;

public class PlatformDestroyer : MonoBehaviour
{
    public GameObject platformDestructionPoint;
    private EnergyPotion energyPotion;
    private bool platform = false;
    // Start is called before the first frame update
    void Start()
    {
        // A scene object with exactly this name must exist.
        platformDestructionPoint = GameObject.Find("PlatformDestructionPoint");

        // Only "ground" objects carry potions to reset; others are just deactivated.
        if(tag=="ground"){
            energyPotion = GetComponent<EnergyPotion>();
            platform = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x < platformDestructionPoint.transform.position.x) {
            //Destruye las pociones dependiendo si es el suelo que spameó o el obstaculos
            if(platform){
                // Potions are hidden before returning to the pool so a reused platform starts with
                // none showing.
                foreach(GameObject potion in energyPotion.potionObjects){
                    potion.SetActive(false);
                }
            }
            gameObject.SetActive(false);
        }
    }
}
