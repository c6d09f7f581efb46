using UnityEngine;

/// <summary>
/// Banner sprite taken from the "Ci_banner.unity3d" bundle. It is picked by name from collection
/// "ci_banner".
/// </summary>
public class mandrakeBanner : MonoBehaviour
{
    string bannerName;

    AssetBundle get_AssetBundle;

    public void ShowLogo(string logoname)
    {
        // The name must be stored before the async load, because the callback reads it.
        bannerName = logoname;

        GetComponent<AssetBundleLoader>().GetSingleAssetBundle("Ci_banner.unity3d", ShowCiLogo);
    }

    void ShowCiLogo(AssetBundle tmp_AssetBundle)
    {
        tk2dSpriteCollectionData sdata = tmp_AssetBundle.Load("ci_banner", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
        GetComponent<tk2dBaseSprite>().SwitchCollectionAndSprite(sdata, 0);

        GetComponent<tk2dBaseSprite>().spriteId = GetComponent<tk2dBaseSprite>().GetSpriteIdByName(bannerName);

        // 로드한 에셋번들은 백업한 후 해제시켜줌
        get_AssetBundle = tmp_AssetBundle;

        GetComponent<PlayMakerFSM>().Fsm.Event("next");
    }

    public void DestroyBundle()
    {
        // Passing true also unloads the loaded sprite collection, so the banner's sprites go with
        // it; a bundle still loading (back pressed first) is not held yet.
        if (get_AssetBundle != null) get_AssetBundle.Unload(true);
    }
}
