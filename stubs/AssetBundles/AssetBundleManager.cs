// Stands in for the asset bundle manager: no bundles are built here, so assets come from
// Resources and levels from the scene manager.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    // An IEnumerator that a coroutine yields through until the load is done.
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current => null;
        public bool MoveNext() => !IsDone();
        public void Reset() { }
        public abstract bool IsDone();
    }

    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        readonly UnityEngine.Object m_asset;
        public AssetBundleLoadAssetOperation(UnityEngine.Object asset) { m_asset = asset; }
        public override bool IsDone() => true;
        public T GetAsset<T>() where T : UnityEngine.Object => m_asset as T;
    }

    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        readonly AsyncOperation m_op;
        public AssetBundleLoadLevelOperation(AsyncOperation op) { m_op = op; }
        public override bool IsDone() => m_op.isDone;
    }

    public static class AssetBundleManager
    {
        // There is no manifest to load: nothing to wait for.
        public static AssetBundleLoadOperation Initialize() => null;

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
            => new AssetBundleLoadAssetOperation(Resources.Load(assetName, type));

        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive)
            => new AssetBundleLoadLevelOperation(SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single));
    }
}
