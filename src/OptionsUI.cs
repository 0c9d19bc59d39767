/*
 * Holds the options panel. At start it loads the saved music and effects volumes into the sliders
 * and into each mixer's exposed Volume parameter. It saves the mixer values back to PlayerPrefs on
 * close and can wipe progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class OptionsUI : MonoBehaviour
{
    public static OptionsUI instance;

    [SerializeField] private GameObject Panel;

    public AudioMixer musicMixer;
    public AudioMixer sfxMixer;

    public Slider musicSlider;
    public Slider sfxSlider;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Saved values are clamped to the slider ranges; when no key is saved, GetFloat returns 0,
        // which is clamped too.
        float volumeMusic = PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeMusic);
        volumeMusic = Mathf.Clamp(volumeMusic, musicSlider.minValue, musicSlider.maxValue);
        musicSlider.value = volumeMusic;
        setMusicVolume(volumeMusic);

        float volumeFX = PlayerPrefs.GetFloat(PlayerPrefsManager.Options.VolumeFX);
        volumeFX = Mathf.Clamp(volumeFX, sfxSlider.minValue, sfxSlider.maxValue);
        sfxSlider.value = volumeFX;
        setSfxVolume(volumeFX);
    }

    public void deleteGame()
    {

        // delete save
        // delete all perfs
        // reload level
        int noAdsValue = PlayerPrefs.GetInt(PlayerPrefsManager.InApp.noAds);
        PlayerPrefs.DeleteAll();
        GameManager.instance.setDefaultPlayerPrefs();
        PlayerPrefs.SetInt(PlayerPrefsManager.InApp.noAds, noAdsValue);
        transform.GetChild(0).gameObject.SetActive(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }

    public void setMusicVolume(float value)
    {
        musicMixer.SetFloat("Volume",value);
    }

    public void setSfxVolume(float value)
    {
        sfxMixer.SetFloat("Volume", value);
    }

    public void close()
    {
        Panel.SetActive(false);

        float volumeMusic;
        // Reads from the mixers rather than the sliders, so the value last applied is the one
        // saved.
        musicMixer.GetFloat("Volume", out volumeMusic);
        PlayerPrefs.SetFloat(PlayerPrefsManager.Options.VolumeMusic, volumeMusic);

        float volumeFX;
        sfxMixer.GetFloat("Volume", out volumeFX);
        PlayerPrefs.SetFloat(PlayerPrefsManager.Options.VolumeFX, volumeFX);
    }

}
