/*
 * Title screen: the title slides down during the first second, then the object named Start is
 * revealed and blinks, and Return loads the scene with the next build index.
 */
using System;
using UnityEngine;

[Serializable]
public class mainScreen : MonoBehaviour
{

    public Texture title;
    float mov;
    float margin;
    bool textShown;
    GameObject text;

    public mainScreen()
    {
        margin = 20;
        textShown = false;
    }

    public virtual void Update()
    {
        if (Input.GetKey(KeyCode.Return))
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }

        // Lerp clamps t to 0..1, so the title slides from -margin to +margin during the first
        // second after load and then stays at +margin.
        mov = Mathf.Lerp(-margin, margin, Time.timeSinceLevelLoad);
        if (text != null)
        {
            // Time.time % 3 cycles from 0 to 3, so the text is hidden for the first 1.5 seconds of
            // each cycle and shown for the second.
            if ((Time.time % 3) >= 1.5f)
            {
                if (text.active == false) text.active = true;
            }
            else {
                if (text.active == true) text.active = false;
            }
        }
    }

    public virtual void OnGUI()
    {
        Color col = GUI.color;
        col.a = 0.9f;
        GUI.color = col;
        // Drawn at 90% size and centered horizontally; its top moves from -70 to -30 as mov goes
        // from -20 to 20.
        GUI.Label(new Rect((Screen.width - title.width * 0.9f) / 2, -50 + mov, title.width * 0.9f, title.height * 0.9f), title);
        // The text == null test makes the lookup run once; the font size scales with screen width,
        // 70 at 1024 pixels.
        if (mov >= margin && text == null)
        {
            textShown = true;
            text = GameObject.Find("Start");
            ((GUIText)text.GetComponent(typeof(GUIText))).enabled = true;
            ((GUIText)text.GetComponent(typeof(GUIText))).fontSize = Screen.width * 70 / 1024;
        }
    }
}
