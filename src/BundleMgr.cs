using System.Collections;
using UnityEngine;

/// <summary>
/// Loads views and data: with local resources an asset is Resources/&lt;kResource&gt;/&lt;name&gt;.
/// </summary>
public class BundleMgr : MonoBehaviour
{
    public void DoInit()
    {
    }

    /// <summary>
    /// A local resource loads at once, so the callback runs inside StartCoroutine.
    /// </summary>
    public IEnumerator CreateObject(kResource eResource, string sPath, string sName, System.Action<Object> callback)
    {
        Object asset = null;
        if (Globals.It.bUseLocalResources)
        {
            asset = Resources.Load(eResource + "/" + sName);
        }
        if (asset == null)
        {
            Debug.LogWarning("::BundleMgr missing " + eResource + "/" + sName);
        }
        callback(asset);
        yield break;
    }
}
