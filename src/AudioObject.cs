/*
 * Plain holder that groups an integer ID, a Unity AudioSource, its Transform and a user flag.
 */
using UnityEngine;
public class AudioObject
{
    public int ID;
    public AudioSource source;
    public Transform transform;
    public bool isUser = false;
}
