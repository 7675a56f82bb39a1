/*
 * Keeps one in-memory snapshot of the camera transform, the player transform and the player's move
 * direction, so they can be restored later. SaveScene clears the dictionary, then stores the
 * camera under key 0, the player under key 1 and the move direction alone under key 2. LoadScene
 * writes those three entries back, so it needs a prior SaveScene on the same Instance, or reading
 * key 0 throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Entry 2 fills only moveDir and leaves the transform fields at their defaults.
/// </summary>
public class SceneInfo{
    public string name;
    public Vector3 local_postion;
    public Quaternion local_rotation;
    public Vector3 local_scale;
    public bool isActive;
    public Vector3 moveDir;
}
public class SaveSceneInfo{
    public Dictionary<int, SceneInfo> m_sceneInfo;

    private static SaveSceneInfo _instance = null;
    /// <summary>
    /// Created lazily on first access; the public constructor still allows separate instances, each
    /// with its own dictionary.
    /// </summary>
    public static SaveSceneInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveSceneInfo();
            }

            return _instance;
        }
    }

    public SaveSceneInfo()
    {
        m_sceneInfo = new Dictionary<int, SceneInfo>();
    }

    public void SaveScene()
    {
        // Clearing first lets repeated saves reuse keys 0 to 2 without Add throwing on duplicate
        // keys.
        m_sceneInfo.Clear();
        // Find returns null if nothing is at this hierarchy path, and the next line then throws.
        GameObject camera = GameObject.Find("Character/Camera");
        SceneInfo info = new SceneInfo();
        info.name = camera.name;
        info.local_postion = camera.transform.localPosition;
        info.local_rotation = camera.transform.localRotation;
        info.local_scale = camera.transform.localScale;
        m_sceneInfo.Add(0, info);
        GameObject character = PlayerManager.instance.gameObject;
        SceneInfo info1 = new SceneInfo();
        info1.name = character.name;
        info1.local_postion = character.transform.localPosition;
        info1.local_rotation = character.transform.localRotation;
        info1.local_scale = character.transform.localScale;
        m_sceneInfo.Add(1,info1);
        SceneInfo info2 = new SceneInfo();
        info2.moveDir = PlayerManager.instance.moveDirection;
        m_sceneInfo.Add(2, info2);
    }

    public void LoadScene()
    {
        Transform camera = GameObject.Find("Character/Camera").transform;
        camera.localPosition = m_sceneInfo[0].local_postion;
        camera.localRotation = m_sceneInfo[0].local_rotation;
        camera.localScale = m_sceneInfo[0].local_scale;

        Transform character = PlayerManager.instance.transform;
        character.localPosition = m_sceneInfo[1].local_postion;
        character.localRotation = m_sceneInfo[1].local_rotation;
        character.localScale = m_sceneInfo[1].local_scale;

        PlayerManager.instance.moveDirection = m_sceneInfo[2].moveDir;
    }
}
