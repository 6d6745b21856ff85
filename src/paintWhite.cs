/*
 * Every GUI pass stretches tex_white over the whole screen, then draws tex_logo at native size,
 * centered on top of it.
 */
using System;
using UnityEngine;

[Serializable]
public class paintWhite : MonoBehaviour
{

    public Texture2D tex_logo;
    public Texture2D tex_white;

    public virtual void OnGUI()
    {
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), tex_white);
        GUI.DrawTexture(
            new Rect(Screen.width / 2f - tex_logo.width / 2f, Screen.height / 2f - tex_logo.height / 2f, tex_logo.width,
            tex_logo.height), tex_logo);
    }
}
