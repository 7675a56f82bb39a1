using UnityEngine;

namespace Start
{
    // The tutorial: what the Boot scene's NoviceGuide canvas holds beyond placeholders.
    public static partial class Scenes
    {
        // The guide's canvas spans the screen (1080 x 1920, the frame the teach table's rects are written in), so a
        // step's rect is where pad_gameplay looks for the run's touches.
        static void Guide(NoviceGuide guide)
        {
            ((RectTransform)guide.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }
}
