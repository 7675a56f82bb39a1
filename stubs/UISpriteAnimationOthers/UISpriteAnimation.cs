// Stands in for a frame-by-frame sprite animation on a UI Image.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UISpriteAnimationOthers
{
    public class UISpriteAnimation : MonoBehaviour
    {
        public Sprite[] frames = new Sprite[0];
        public float framesPerSecond = 30f;

        float m_time;
        bool m_playing;
        Action m_onFinish;

        // Plays the frames from the first and calls onFinish after the last.
        public void Rewind(Action onFinish)
        {
            m_time = 0;
            m_playing = true;
            m_onFinish = onFinish;
            Show(0);
        }

        void Update()
        {
            if (!m_playing) return;
            m_time += Time.deltaTime;
            int frame = (int)(m_time * framesPerSecond);
            if (frame < frames.Length) { Show(frame); return; }
            m_playing = false;
            m_onFinish?.Invoke();
        }

        void Show(int frame)
        {
            if (frame >= frames.Length) return;
            Image img = GetComponent<Image>();
            if (img != null) img.sprite = frames[frame];
        }
    }
}
