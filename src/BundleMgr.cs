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

    public IEnumerator CreateObject(kResource eResource, string sPath, string sName, System.Action<Object> callback)
    {
        yield return null;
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
    }
}
