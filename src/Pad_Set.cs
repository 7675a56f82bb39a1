/*
 * Runs the settings pad: two sliders set music and sound volume, and buttons close the pad, open
 * or close the About and Help panels, trigger a purchase restore or quit the app. Awake finds
 * every control by child path, and Start wires them to two handlers that dispatch on the
 * GameObject's name, then loads the sliders from AudioManager's stored volumes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Pad_Set : PadBase
{

    private Image music_image;
    private Image sound_image;
    private Slider music_slider;
    private Slider sound_slider;
    private Button continue_button;
    private Button back_button;
    private Button About_BUT;
    private Button Help_BUT;
    private Button restore_but;

    public GameObject About;
    public GameObject Help;

    private Button about;
    private Button help;

    protected override void Awake()
	{
		music_image = transform.Find("Music").GetComponent<Image>();

        sound_image = transform.Find("Sound").GetComponent<Image>();

        music_slider = music_image.transform.GetComponentInChildren<Slider>();

        sound_slider = sound_image.transform.GetComponentInChildren<Slider>();

        continue_button = transform.Find("ContinueButton").GetComponent<Button>();

        About_BUT = transform.Find("But_About").GetComponent<Button>();

        Help_BUT = transform.Find("But_Help").GetComponent<Button>();

        restore_but = transform.Find("But_Restore").GetComponent<Button>();

        about = transform.FindChild("Img_About/about").GetComponent<Button>();

        help = transform.FindChild("Img_Help/help").GetComponent<Button>();
    }

    protected override void Start()
    {
        // Volume is applied both while dragging and on pointer release, so a click on the track
        // without a drag still takes effect.
        EventTriggerListener.Get(sound_slider.gameObject).onDrag = OnUIDrog;
        EventTriggerListener.Get(music_slider.gameObject).onDrag = OnUIDrog;
        EventTriggerListener.Get(sound_slider.gameObject).onUp = OnUIDrog;
        EventTriggerListener.Get(music_slider.gameObject).onUp = OnUIDrog;

        EventTriggerListener.Get(continue_button.gameObject).onClick = OnUIClick;
		EventTriggerListener.Get(About_BUT.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(Help_BUT.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(restore_but.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(about.gameObject).onClick = OnUIClick;
        EventTriggerListener.Get(help.gameObject).onClick = OnUIClick;

        About_BUT.gameObject.SetActive(true);
        // Restore starts hidden while About is shown.
        restore_but.gameObject.SetActive(false);

        base.Start();

        if (music_slider)
        {
            // Assigning value here does not call OnUIDrog, which only listens to drag and
            // pointer-up, so loading the stored volumes does not write them back.
            music_slider.value = AudioManager.music_volume;
        }

        if (music_slider)
        {
            sound_slider.value = AudioManager.sound_volume;
        }
    }

    private void OnUIDrog(GameObject obj)
    {
        // Dispatch is by GameObject name, so the sliders must be named MusicSlider and
        // SoundSlider.
        if (obj.name == "MusicSlider")
        {
            AudioManager.Instance.BGMSetVolume(music_slider.value);
        }

        if (obj.name == "SoundSlider")
        {
            AudioManager.Instance.SoundSetVolume(sound_slider.value);
        }
    }

    /// <summary>
    /// 点击回调
    /// </summary>
    /// <param name="obj"></param>
    private void OnUIClick(GameObject obj)
    {
        // Each branch matches a fixed GameObject name; renaming a control in the scene detaches it
        // from its action.
        AudioManager.Instance.SoundPlay("sound_click");
        //继续游戏
        if (obj.name == "ContinueButton")
        {
            ShowPad(false);
        }
        //回到主界面
        if (obj.name == "BackButton")
        {
            ShowPad(false);
        }

        if (obj.name == "But_About")
        {
            About.SetActive(true);
        }

        if(obj.name == "But_Help")
        {
            Help.SetActive(true);
        }
        
        // about and help are the close buttons inside the Img_About and Img_Help panels.
        if (obj.name == "about")
        {
            About.SetActive(false);
        }

        if (obj.name == "help")
        {
            Help.SetActive(false);
        }

        if (obj.name == "But_Restore")
        {
            SDKManager.Instance.Restore();
        }
}

    //要退出到到手机主界面
    public void OnGameOver()
    {
        AudioManager.Instance.SoundPlay("sound_click");
        // Saves all data before quitting so progress is written out.
        SaveData.SaveAll();

        Platform.Unity.UnityFunction.QuitApplication();
    }


}
