/*
 * In Awake, marks its object static and keeps it alive across scene loads.
 */
using UnityEngine;

public class DoDestory : MonoBehaviour
{
    void Awake()
    {
        gameObject.isStatic = true;
        DontDestroyOnLoad(gameObject);
    }
}
