/*
 * Runs the pause menu. When enabled it loads the stored music and sound volumes into two sliders,
 * pauses the game and hides the main camera. Dragging or releasing a slider applies its value to
 * the matching volume. Continue and Back both unpause and close the pad, and Back also shows
 * Pad_GamePlay's UI_Calc pad. Controls are found by child name in Awake and wired in Start, so
 * those names must match the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pad_Pause : PadBase 
{
    private Image music_image;
    private Image sound_image;
    private Slider music_slider;
    private Slider sound_slider;
    private Button continue_button;
    private Button back_button;

    protected override void Awake()
    {
        // base.Awake is not called; every reference comes from fixed child names.
        music_image = transform.Find("Music").GetComponent<Image>();
        sound_image = transform.Find("Sound").GetComponent<Image>();
        music_slider = music_image.transform.GetComponentInChildren<Slider>();
        sound_slider = sound_image.transform.GetComponentInChildren<Slider>();
        continue_button = transform.Find("ContinueButton").GetComponent<Button>();
        back_button = transform.Find("BackButton").GetComponent<Button>();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        if (music_slider)
        { 
            music_slider.value = AudioManager.music_volume;
        }
        if (music_slider)
        {
            sound_slider.value = AudioManager.sound_volume; 
        }
        // Pausing happens on each enable, so every showing of the pad stops the game until a
        // button unpauses it.
        PauseGame(true);
        GameMountPoint.Instance.ShowMainCamera(false);
    }
    protected override void Start()
    {
        // Both drag and pointer-up write the volume, so the value at release is the one kept.
        EventTriggerListener.Get(sound_slider.gameObject).onDrag = OnUIDrog;
        EventTriggerListener.Get(music_slider.gameObject).onDrag = OnUIDrog;
        EventTriggerListener.Get(sound_slider.gameObject).onUp = OnUIDrog;
        EventTriggerListener.Get(music_slider.gameObject).onUp = OnUIDrog;
        EventTriggerListener.Get(continue_button.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(back_button.gameObject).onClick = OnUIClick;
    }

    void OnUIDrog(GameObject obj)
    {
        // Dispatch is by GameObject name, so the slider objects must be named "MusicSlider" and
        // "SoundSlider".
        if (obj.name == "MusicSlider")
        {
            AudioManager.Instance.BGMSetVolume(music_slider.value);
        }
        if (obj.name == "SoundSlider")
        {
            AudioManager.Instance.SoundSetVolume(sound_slider.value);
        }
    }
    void OnUIClick(GameObject obj)
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // The names here match those passed to transform.Find in Awake.
        if (obj.name == "ContinueButton")
        {
            PauseGame(false);
            ShowPad(false);
            AudioManager.Instance.SoundPlay("sound_click");
        }
        if (obj.name == "BackButton")
        {
            PauseGame(false);
            ShowPad(false);
            AudioManager.Instance.SoundPlay("sound_click");
            
            // UI_Calc is opened after this pad has closed and the game has resumed.
            Pad_GamePlay.Instance.UI_Calc.ShowPad(true);
        }
    }
}
