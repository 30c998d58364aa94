using UnityEngine;

public class settingsManager : MonoBehaviour {

    // Use this for initialization
	void Start () {
        // "ft" reads 0 until set, so this block runs only on first launch; it marks launch done
        // and defaults "battery" to 1.
        if(PlayerPrefs.GetInt("ft") == 0)
        {
            PlayerPrefs.SetInt("ft", 1);
            PlayerPrefs.SetInt("battery", 1);
            QualitySettings.SetQualityLevel(2, true);
        }
        AudioListener.volume = 0;
        PlayerPrefs.SetInt("canShowPromo", 0);
        
        doSettings();
        // doSettings runs first so quality and frame rate are in place before Scene1 loads.
        startGame(); 
    }
    void doSettings()
    {
        //if a small screen or the old ipad, then low settings (30fps)
        if ((Screen.width < 1000 && Screen.height < 1000) || Screen.width == 1024)
        {
            QualitySettings.SetQualityLevel(0, true);
            Application.targetFrameRate = 30;
            // stopParticles reads "settings" as 1 to turn off particle emission.
            PlayerPrefs.SetInt("settings", 1);
        }
        //if battery level or default, then normal settings (60fps)
        else if (PlayerPrefs.GetInt("battery") == 0)
        {
            QualitySettings.SetQualityLevel(1, true);
            Application.targetFrameRate = 60;
            PlayerPrefs.SetInt("settings", 0);
        }
        //else you have new ipad settings on (50fps)
        else
        {
            QualitySettings.SetQualityLevel(2, true);
            Application.targetFrameRate = 50;
            PlayerPrefs.SetInt("settings", 0);
        }

        //if a big screen (iPad), then set a bigger resolution
        if(Screen.width > 1000 && Screen.height > 1000)
        {
            Screen.SetResolution(1280, 720, true);
        }
    }
    void startGame()
    {
        Application.LoadLevel("Scene1");
    }
}
