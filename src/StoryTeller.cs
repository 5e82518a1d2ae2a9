using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StoryTeller : MonoBehaviour
{
    //Configurar en el editor
    public Sprite[] sceneImages;
    public SpriteRenderer sceneBoard;
    public TextMeshProUGUI textDisplay;
    public string[] sentences;
    private int index;
    public float typingSpeed;
    public float frameWait;
    public string targetSceneName;
    public Button skipBtn;
    

    #region  Metodos Start y Update de Unity
    /// <summary>
    /// The skip button appears only after the story has been watched through once.
    /// </summary>
    void Start()
    {
        //Mostrar o no el boton depende de la memoria
        if(PlayerPrefs.HasKey("StoryWatched")){
            skipBtn.gameObject.SetActive(true);
            }
        else{
            skipBtn.gameObject.SetActive(false);
        }
        
        //Inicio de la primera historia
        index = 0;
        StartCoroutine(Type());

        //Estado del juego en el daily coin reward
        GlobalVariables.currentState =0;
    }

    #endregion
    //Corrutina para escribir la siguiente imagen en base al indice
    #region Coroutine
    IEnumerator Type () {
        // textDisplay must start empty, because a sentence ends only when the shown text equals it
        // exactly. An empty sentence types nothing and ends the sequence.
        foreach (char letter in sentences[index].ToCharArray()) {
            textDisplay.text+=letter;
            if(textDisplay.text == sentences[index])
            {
                yield return new WaitForSeconds(frameWait);
                if (index< sentences.Length - 1) {
                    index ++;
                    textDisplay.text = string.Empty;
                    // sceneImages needs at least as many entries as sentences.
                    sceneBoard.sprite = sceneImages[index];
                    // Each sentence starts a fresh coroutine; this one ends when its loop ends.
                    StartCoroutine(Type());
                }
                else{
                    //Directo hacia la escena del juego
                     SceneManager.LoadScene(targetSceneName);
                     // LoadScene finishes on the next frame, so this still runs.
                     PlayerPrefs.SetInt("StoryWatched",1);
                }
            }
            else
            {
                yield return new WaitForSeconds(typingSpeed);
            }
        }
    }
    #endregion
    public void Skip(){
        // Skipping does not set StoryWatched.
        SceneManager.LoadScene(targetSceneName);
    }

}
