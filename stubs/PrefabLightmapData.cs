// Stands in for the component that re-applies baked lightmaps to a prefab instance; nothing is rendered here.
using UnityEngine;

public class PrefabLightmapData : MonoBehaviour
{
    // No lightmaps exist without rendering: nothing to apply.
    public void ApplyLightmaps() { }
}
