using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same first-inactive rule as BGCloudPooler. Each prefab must carry an EnergyPotion component.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public GameObject pooledObject; // Objeto a guardar
    public int pooledAmount; // Cantidad de objeto a guardar

    List<GameObject> pooledObjects;  // Lista de objetos guardados

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++) {  //Ingreso de prefabs en object pooler, atributo seteado en el editor
            GameObject obj = Instantiate(pooledObject);// Crea el objeto
            // Potions start hidden, so PlatformGenerator shows only the ones it picks.
            EnergyPotion energyPotion = obj.GetComponent<EnergyPotion>();
            foreach(GameObject potion in energyPotion.potionObjects){
                potion.SetActive(false);
            }
            obj.SetActive(false); // Lo desactiva
            pooledObjects.Add(obj); // Lo guarda en la lista
        }
    }

    /// <summary>
    /// Returned objects are inactive; deactivating them later is what returns them to the pool.
    /// </summary>
    public GameObject getPooledObject() { // Busca dependiendo el objeto a generar segun seteo del editor en PlatformGenerator
        for (int i = 0; i < pooledObjects.Count; i++) {
            if (!pooledObjects[i].activeInHierarchy) { // Recorre la lista de objetos y se queda con el primer objeto inactivo
                return pooledObjects[i];  //Retorna el hijo del prefab pool guardado 
            }
        }
        GameObject obj = Instantiate(pooledObject); //Si no hay objetos inactivos en la lista lo crea aca
        obj.SetActive(false);
        // New objects get the same hidden-potion state as the prefilled ones.
        EnergyPotion energyPotion = obj.GetComponent<EnergyPotion>();
        foreach(GameObject potion in energyPotion.potionObjects){
            potion.SetActive(false);
        }
        pooledObjects.Add(obj);
        return obj;
    }
}
