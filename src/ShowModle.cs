/*
 * Renders a 3D model off-screen into a texture for UI display and lets the player spin it by
 * dragging. Start builds a hidden root holding a copy of the model and an orthographic camera that
 * sees only the model's layer. Update rotates the copy while the left mouse button is held, and
 * OnDestroy removes the root and the texture.
 */
using UnityEngine;

public class ShowModle : MonoBehaviour
{
    public GameObject tagerModel;

    private GameObject tagerObj;
    private GameObject render;
    private RenderTexture rt;

    private float m_fDeltaX;

    // Use this for initialization
    private void Start()
    {
        render = new GameObject("_Rendering");
        tagerObj = GameObject.Instantiate(tagerModel, new Vector3(0f, 0f, 0f),
            this.transform.rotation);
        tagerObj.transform.parent = render.transform;

        // 用于离屏渲染的_Rendering有自己的rendering Camera
        Camera _camera = new GameObject("Ramder Camera").AddComponent<Camera>();
        _camera.transform.parent = render.transform;
        _camera.transform.position = new Vector3(0, 0.7f, 2);
        _camera.orthographic = true;
        _camera.orthographicSize = 1f;
        _camera.farClipPlane = 10f;

        _camera.clearFlags = CameraClearFlags.SolidColor;
        _camera.backgroundColor = new Color(1f, 1f, 1f, 0f);
        // Drawing only the model's layer over a fully transparent clear colour leaves just the
        // model in the texture.
        _camera.cullingMask = 1 << tagerObj.layer;
        _camera.transform.LookAt(new Vector3(tagerObj.transform.position.x, tagerObj.transform.position.y + 0.7f,
            tagerObj.transform.position.z));

        rt = new RenderTexture(512, 512, 1, RenderTextureFormat.ARGB32);
        _camera.targetTexture = rt;

        // The texture goes on the shared default UI material, not on a single graphic.
        UnityEngine.UI.Graphic.defaultGraphicMaterial.mainTexture = rt;

        // Moving the root carries the copy and the camera together, so the aim set above is kept
        // while both sit far from the rest of the scene.
        render.transform.position = new Vector3(0, 10000, 0);
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Rotate the container's transform about the vertical axis by the amount the mouse moved since the last update
            m_fDeltaX = Input.GetAxis("Mouse X") * Time.deltaTime * 1000f;
            // For example, Mouse X of 0.5 with a 0.016 s frame gives 8, turning the model -8
            // degrees about world Y.
            tagerObj.transform.Rotate(new Vector3(0f, -m_fDeltaX, 0f), Space.World);
        }
    }

    private void OnDestroy()
    {
        Destroy(render);
        Destroy(rt);
    }
}
