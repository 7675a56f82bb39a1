/*
 * Collects every log message while enabled and, when Log is set, draws all the collected text in a
 * scrolling red label; the object survives scene loads.
 */
using UnityEngine;

public class ErrorDisplay : MonoBehaviour {

    private string m_logs;
    public bool Log;
    private Vector2 m_scroll;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnEnable()
    {

        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Only the message is kept, not the stack trace or the log type; the first append starts
        // from null, which C# concatenation treats as empty.
        m_logs = m_logs + logString + "\n";
    }

    void OnGUI()
    {

        if (!Log)
            return;

        m_scroll = GUILayout.BeginScrollView(m_scroll);

        GUIStyle fontStyle = new GUIStyle();
        fontStyle.normal.textColor = new Color(1f, 0f, 0f);
        fontStyle.fontSize = 40;
        GUILayout.Label(m_logs, fontStyle);
        GUILayout.EndScrollView();
    }

}
