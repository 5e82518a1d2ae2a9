using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A growing pool. An object counts as free while it is inactive.
/// </summary>
public class BGCloudPooler : MonoBehaviour
{
    public GameObject pooledObject; // Objeto a guardar
    public int pooledAmount; // Cantidad de objeto a guardar

    List<GameObject> pooledObjects;  // Lista de objetos guardados

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++) {  //Ingreso de prefabs en object pooler, atributo seteado en el editor
            GameObject obj = Instantiate(pooledObject);// Crea el objeto
            obj.SetActive(false); // Lo desactiva
            pooledObjects.Add(obj); // Lo guarda en la lista
        }
    }

    /// <summary>
    /// The caller must activate the returned object, or the next call hands back the same one.
    /// </summary>
    public GameObject getPooledObject() { // Busca dependiendo el objeto a generar segun seteo del editor en BGCloudGenerator
        for (int i = 0; i < pooledObjects.Count; i++) {
            if (!pooledObjects[i].activeInHierarchy) { // Recorre la lista de objetos y se queda con el primer objeto inactivo
                return pooledObjects[i];  //Retorna el hijo del prefab pool guardado 
            }
        }
        // When nothing is free the pool grows by one, with no upper limit. The new object comes
        // back inactive.
        GameObject obj = Instantiate(pooledObject); //Si no hay objetos inactivos en la lista lo crea aca
        obj.SetActive(false);
        pooledObjects.Add(obj);
        return obj;
    }
}
