using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GlobalVariables : MonoBehaviour
{
    // Global Variables
    public static float startSpeed = 14f;
    public static float actualEnergy = 1f;
    public static float currentEnergy = 1f;
    public static int currentScore = 0;
    public static int BestScore =0;
    public static string lastPlayed;
    public static float gameSpeed;
    /// <summary>
    /// Defaults below are written to PlayerPrefs when a key is missing. Flags are stored as 1 or 0.
    /// </summary>
    public static int[] gameStates= new int[]{0,1,2,3,4};
    public static int currentState=-1;
    public static class GameState
    {
        public const int Init = 1;
    }
    public static bool SoundPref = true;
    public static bool MusicPref = true;
    public static bool noAds = false;
    public static int gameTimes = 0;

    /// <summary>
    /// Multiplying by 1f forces float division, e.g. 3000/6000 = 0.5. The value passes 1 beyond
    /// FinalScore.
    /// </summary>
    public static int FinalScore = 6000;
    public static float gamePercent = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("BestScore")) {
            //Score record
            BestScore = PlayerPrefs.GetInt("BestScore");
        } else {
            //Ingreso del record en 0
            PlayerPrefs.SetInt("BestScore", BestScore);
        }

        //Se verifica la existencia de la key de sonido en la memoria del celular
        if (PlayerPrefs.HasKey("SoundPref")) {
            //hay sonido?
            SoundPref = PlayerPrefs.GetInt("SoundPref") != 0;

        } else {
            //Sonido por defecto ON
            PlayerPrefs.SetInt("SoundPref", SoundPref ? 1 : 0);
        }

        //Se verifica la existencia de la key del music en la memoria del celular
        if (PlayerPrefs.HasKey("MusicPref")) {
            //hay musica?
            MusicPref = PlayerPrefs.GetInt("MusicPref") != 0;
        } else {
            //Musica por defecto ON
            PlayerPrefs.SetInt("MusicPref", MusicPref ? 1 : 0);
        }
        
        //Se verifica la existencia de la key de noAds en la memoria del celular
        if (PlayerPrefs.HasKey("noAds")) {
            //sin anuncios?
            noAds = PlayerPrefs.GetInt("noAds") != 0;
        } else {
            //Anuncios por defecto ON
            PlayerPrefs.SetInt("noAds", noAds ? 1 : 0);
        }

        //Ultima plataforma en la que se quedo el personaje
        if (PlayerPrefs.HasKey("LastPlayed")) {
            lastPlayed = PlayerPrefs.GetString("LastPlayed");
        }
    }

    // Update is called once per frame
    void Update()
    {
        //Acutalizacion de la gameSpeed en base al puntaje que llevas en la partida
        if (gameSpeed <= 17) {
            // Speed is only recomputed while it is at most 17, so it stops a little above 17.
            // Example: 14 + 3000/1000 = 17, then 3001 gives 17.001 and it freezes.
            gameSpeed = startSpeed + currentScore/1000f;
        }
        //Porcentaje de avance por nivel del juego
        gamePercent = currentScore / (FinalScore *1f);
        
    }
}
