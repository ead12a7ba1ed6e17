/*
 * Declares three enums: resource categories numbered from zero, two languages, and a load-result
 * status whose default value is None.
 */
using UnityEngine;
using VDFramework;

namespace VDUnity
{
    public enum kResource
    {
        Config = 0,
        View,
        Common,
        Font,
        Effect
    }

    public enum kLanguage
    {
        Chinese,
        English
    }

    public enum kLoadResult
    {
        None,
        SUCC,
        Load,
        Fail
    }
}
