/*
 * Moves a rigidbody character along a looped path of length 2·ncubes·lado, read from the
 * CreateMoeb component found in Start. Each frame it advances pos_lin, turns to GetRotProta,
 * places marker on the tile beneath and pulls toward a point raised by that tile's stack.
 */
using System;
using UnityEngine;

[Serializable]
public class protaMain : MonoBehaviour
{

    public float vel;
    public float height_volar;
    public float height_terra;
    [NonSerialized]
    public static float score = 3000;

    public GameObject marker;
    public GameObject model;

    CreateMoeb cm;
    float pos_lin;
    bool colocant;
    bool copdecul;
    bool right;
    MoebColor color_disponible;
    bool cubo_disponible;
    [NonSerialized]
    public static bool hasFetLinea;

    float tTotal;

    bool mort;

    public protaMain()
    {
        vel = 10;
        height_volar = 2f;
        right = true;
    }

    public virtual void Start()
    {
        cm = (CreateMoeb)GameObject.Find("CreateMoeb").GetComponent(typeof(CreateMoeb));
    }

    public virtual void Update()
    {
        pos_lin += vel * Time.deltaTime;

        if (!colocant && !copdecul)
        {
            if (cubo_disponible) model.animation.Play("correrCub");
            else model.animation.Play("correr");
        }
        if (!right)
        {
            model.transform.Rotate(0, 180, 0);
            right = true;
        }

        // Wraps by one path length: with ncubes 10 and lado 1, 20.3 becomes 0.3 and -0.5 becomes
        // 19.5.
        if (pos_lin < 0)
            pos_lin += cm.ncubes * cm.lado * 2;
        if (pos_lin >= 2 * cm.ncubes * cm.lado)
            pos_lin -= 2 * cm.ncubes * cm.lado;
        transform.rotation = cm.GetRotProta(pos_lin);

        bool cara = false;
        float rpos_lin = pos_lin;
        // The second half of the path reads the bottom side: 13.5 gives cara true, rpos_lin 3.5
        // and tile 3.
        if (pos_lin >= cm.ncubes * cm.lado)
        {
            cara = !cara;
            while (rpos_lin >= cm.ncubes * cm.lado)
                rpos_lin -= cm.ncubes * cm.lado;
        }

        int ntile = (int)(rpos_lin / cm.lado);
        tileCube tc = (tileCube)cm.cubes[ntile].GetComponent(typeof(tileCube));

        marker.transform.position = cm.cubes[ntile].transform.position;
        marker.transform.rotation = transform.rotation;

        // The count is raised to at least 3, plus 2, then times 0.4 below: up to 3 cubes give 2.0,
        // 6 cubes give 3.2.
        int altura_tile = cara ? tc.zeroIndex : tc.cubeStack.Count - tc.zeroIndex;
        altura_tile = Mathf.Max(altura_tile, 3);
        altura_tile += 2;

        // Adding the gap to the target onto the velocity each frame pulls the body toward it.
        if (colocant || copdecul)
            rigidbody.velocity = rigidbody.velocity + (cm.GetPosProta(pos_lin) + transform.up * height_terra - transform.position);
        else
            rigidbody.velocity = rigidbody.velocity + (cm.GetPosProta(pos_lin) + transform.up * altura_tile * 0.4f - transform.position);
    }
}
