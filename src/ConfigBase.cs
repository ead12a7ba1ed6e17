/*
 * On Start, marks the object static, disables itself and starts a coroutine that loads the sPath
 * config asset, with Parse given as the callback.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public abstract class ConfigBase : MonoBehaviour
{
    public abstract string sPath { get; }

    public abstract void Parse(UnityEngine.Object asset);

    void Start()
    {
        gameObject.isStatic = true;
        enabled = false;
        _LoadConfig();
    }

    void _LoadConfig()
    {
        StartCoroutine(Globals.It.BundleMgr.CreateObject(kResource.Config, Const_SPath.Path_Config, sPath, Parse));
    }
}
