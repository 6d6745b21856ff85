/*
 * Stores one tile's cubes from both sides in one list: bottom cubes first, outermost at index 0,
 * then top cubes, with zeroIndex the index of the first top cube. Callers use relative heights (0,
 * 1, ... on top, -1, -2, ... below) that add zeroIndex. While not blocked, Update glides cubes to
 * their slots and removes one settled run of groupsOf or more equal colors; each removal blocks
 * the tile, refusing lookups and removals by height and pausing movement.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class tileCube : MonoBehaviour
{

    public GameObject cubePrefab;
    public int groupsOf;
    public float cubeHeigth;
    public float cubeSpeed;
    public ArrayList cubeStack;
    /// <summary>
    /// Count of bottom cubes; every insert or removal below it must adjust it so top heights stay
    /// put.
    /// </summary>
    public int zeroIndex;
    float blockedTime;
    public bool isMainScreen;

    //mainScreen, cuando hay poco tiempo los cubos se acumulan
    float contMainScreen;

    public tileCube()
    {
        groupsOf = 3;
        cubeSpeed = 2;
        cubeStack = new ArrayList();
    }

    /// <summary>
    /// Each side gets a cube with even odds: a roll in 0..2n-1 below n picks the allowed color at
    /// that position. With red and blue allowed, rolls 0 and 1 add red or blue, 2 and 3 add
    /// nothing; with none allowed, Range(0, 0) gives 0 and nothing is added.
    /// </summary>
    public virtual bool generaCubes(bool[] colsPossibles)
    {
        UnityScript.Lang.Array ncols = new UnityScript.Lang.Array();
        int maxcoltype = 4;
        for (int i = 0; i < maxcoltype; i++)
        {
            if (colsPossibles[i]) ncols.Push((MoebColor)i);
        }
        int top = UnityEngine.Random.Range(0, ncols.Count * 2);
        if (top < ncols.Count)
        {
            AddCubeTop((MoebColor)ncols[top]);
        }
        int bot = UnityEngine.Random.Range(0, ncols.Count * 2);
        if (bot < ncols.Count)
        {
            AddCubeBot((MoebColor)ncols[bot]);
        }

        // Block time 0 skips the position test and leaves the tile unblocked; the result tells
        // whether a group vanished.
        return checkGroups(0);
    }

    public virtual void Start()
    {
        PuzzleInfo pi = ((NextPuzzle)GameObject.FindObjectOfType(typeof(NextPuzzle))).pi;
        groupsOf = pi.tamanoAgrupacion;

        if(isMainScreen)
        {
            generaCubes(new bool[] {true,true,true,true});
            generaCubes(new bool[] {true,true,true,true});
            generaCubes(new bool[] {true,true,true,true});
        }
    }

    public virtual void Update()
    {
        if(isMainScreen)
        {
            contMainScreen += Time.deltaTime;
            if (contMainScreen >= 5)
            {
                generaCubes(new bool[] {true,true,true,true});
                contMainScreen = 0;
            }
        }

        // Movement and checks wait out the block from the last removal; 0.5 blocks this tile for
        // half a second per group.
        if (blockedTime <= 0)
        {
            setCubesPos();
            checkGroups(0.5f);
        }
        else blockedTime -= Time.deltaTime;
    }

    public virtual GameObject AddCubeTop(MoebColor color)
    {
        GameObject o = (GameObject)UnityEngine.Object.Instantiate(cubePrefab, transform.position, transform.rotation);
        o.SendMessage("setColor", color);
        cubeStack.Insert(cubeStack.Count, o);
        return o;
    }

    /// <summary>
    /// Inserting at 0 makes the cube the outermost bottom one; raising zeroIndex keeps top heights
    /// unchanged.
    /// </summary>
    public virtual GameObject AddCubeBot(MoebColor color)
    {
        GameObject o = (GameObject)UnityEngine.Object.Instantiate(cubePrefab, transform.position, transform.rotation);
        o.SendMessage("setColor", color);
        cubeStack.Insert(0, o);
        zeroIndex += 1;
        return o;
    }

    public virtual int Rel2Abs(int rel)
    {
        return zeroIndex + rel;
    }

    /// <summary>
    /// For heights 0 and up the cube lands at absolute zeroIndex + alt_rel, pushing cubes beyond it
    /// outward; it spawns one cubeHeigth past that height's offset and setCubesPos brings it to its
    /// slot.
    /// </summary>
    public virtual void AddCubePosRel(MoebColor color, int alt_rel)
    {
        GameObject o = (GameObject)UnityEngine.Object.Instantiate(cubePrefab, transform.position + transform.up * cubeHeigth * alt_rel + transform.up * cubeHeigth, transform.rotation);
        o.SendMessage("setColor", color);
        int alt_pila = Rel2Abs(alt_rel);
        // A negative relative height is on the bottom side, which runs outward toward absolute 0:
        // the new cube goes after the one at that height, which moves one further out, and the
        // bottom count grows. One past the outermost bottom cube (absolute -1) goes to absolute 0.
        if (alt_rel < 0)
        {
            alt_pila++;
            zeroIndex++;
        }
        cubeStack.Insert(alt_pila, o);
    }

    public virtual void setCubesPos()
    {
        // Each cube moves straight toward its slot at cubeSpeed units per second and snaps once
        // within 0.1.
        for (int i = 0; i < cubeStack.Count; i++)
        {
            GameObject g = cubeStack[i] as GameObject;
            Vector3 correctPos = getCorrectPos(i - zeroIndex);

            if (Vector3.Distance(correctPos, g.transform.position) > 0.1f)
                g.transform.position += (correctPos - g.transform.position).normalized * cubeSpeed * Time.deltaTime;
            else g.transform.position = correctPos;
        }
    }

    /// <summary>
    /// Scans absolute indices, so a run can cross from the bottom side to the top. Unless blockTime
    /// is at most 0.01, a cube more than 0.05 from its slot reads as -1, which never joins or forms
    /// a run. At most one group goes per call. With groupsOf 3, zeroIndex 1 and [red, green, green,
    /// green, blue], blue closes the green run, indices 3, 2 and 1 go, leaving [red, blue].
    /// </summary>
    public virtual bool checkGroups(float blockTime)
    {
        int ncoincidences = 0;
        bool somethingDesaparece = false;
        MoebColor last = (MoebColor)0;
        int i = 0;
        GameObject gtop;
        for (; i < cubeStack.Count; i++)
        {
            gtop = cubeStack[i] as GameObject;
            MoebColor c = ((ColorCube)gtop.GetComponent(typeof(ColorCube))).getColor();

            bool correctPos = true;
            Vector3 correctposis1 = getCorrectPos(i - zeroIndex);
            Vector3 actualposis1 = gtop.transform.position;
            if (Vector3.Distance(correctposis1, actualposis1) > 0.05f) correctPos = false;
            if (blockTime <= 0.01f) correctPos = true;

            if (!correctPos)
                c = (MoebColor)(-1);

            if (ncoincidences == 0)
            {
                last = c;
                ncoincidences++;
            }
            else
                if (last == c && c != (MoebColor)(-1))
                    ncoincidences++;
                else
                {
                    if (ncoincidences >= groupsOf && last != (MoebColor)(-1))
                    {
                        // i is one past the run, so stepping back removes it top-down; a removed
                        // index below zeroIndex was a bottom cube.
                        for (int j = 0; j < ncoincidences; j++)
                        {
                            i--;
                            if (i < zeroIndex) zeroIndex--;
                            gtop = cubeStack[i] as GameObject;
                            gtop.SendMessage("Explode");
                            blockedTime = blockTime;
                            cubeStack.RemoveAt(i);
                            ColocaProta.hasFetLinea = true;
                            somethingDesaparece = true;
                        }
                        ((NextPuzzle)GameObject.FindObjectOfType(typeof(NextPuzzle))).pi.EliminarConjunto(ncoincidences, last);
                        return true;
                    }
                    else
                    {
                        last = c;
                        ncoincidences = 1;
                    }
                }
        }
        // A run reaching the outermost top cube has no later cube to close it, so it is checked
        // here with i at Count.
        if (ncoincidences >= groupsOf && last != (MoebColor)(-1))
        {
            for (int j = 0; j < ncoincidences; j++)
            {
                i--;
                if (i < zeroIndex) zeroIndex--;
                gtop = cubeStack[i] as GameObject;
                gtop.SendMessage("Explode");
                blockedTime = blockTime;
                cubeStack.RemoveAt(i);
            }
            PuzzleInfo pi = ((NextPuzzle)GameObject.FindObjectOfType(typeof(NextPuzzle))).pi;
            pi.EliminarConjunto(ncoincidences, last);
            ColocaProta.hasFetLinea = true;
            somethingDesaparece = true;
        }
        return somethingDesaparece;
    }

    /// <summary>
    /// Out of range or while blocked, this returns -1, getGameObjectAt null and isInCorrectPos
    /// false, and removeAt does nothing.
    /// </summary>
    public virtual MoebColor getColorAt(int index)
    {
        if (zeroIndex + index < cubeStack.Count && zeroIndex + index >= 0 && blockedTime <= 0)
        {
            GameObject g = cubeStack[zeroIndex + index] as GameObject;
            return ((ColorCube)g.GetComponent(typeof(ColorCube))).getColor();
        }
        return (MoebColor)(-1);
    }

    public virtual GameObject getGameObjectAt(int index)
    {
        if (zeroIndex + index < cubeStack.Count && zeroIndex + index >= 0 && blockedTime <= 0)
            return cubeStack[zeroIndex + index] as GameObject;
        return null;
    }

    public virtual void removeAt(int index, float blockTime, bool anim)
    {
        if (zeroIndex + index < cubeStack.Count && zeroIndex + index >= 0 && blockedTime <= 0)
        {
            GameObject gtop = cubeStack[zeroIndex + index] as GameObject;
            if (anim)
                gtop.SendMessage("Explode");
            else
                gtop.SendMessage("Destroy");
            blockedTime = blockTime;
            cubeStack.RemoveAt(zeroIndex + index);
            // Equivalent to index < 0: a bottom cube went, so zeroIndex drops.
            if ((zeroIndex + index) < zeroIndex) zeroIndex--;
        }
    }

    public virtual bool isInCorrectPos(int index)
    {
        if (zeroIndex + index < cubeStack.Count && zeroIndex + index >= 0 && blockedTime <= 0)
        {
            GameObject g = cubeStack[zeroIndex + index] as GameObject;

            Vector3 correctposis = getCorrectPos(index);
            if (Vector3.Distance(correctposis, g.transform.position) > 0.05f)
                return false;
            return true;
        }
        return false;
    }

    public virtual int getTopIndex()
    {
        return cubeStack.Count - 1 - zeroIndex;
    }

    public virtual int getBotIndex()
    {
        return -zeroIndex;
    }

    public virtual int getNumCubsTop()
    {
        return cubeStack.Count - zeroIndex;
    }

    public virtual int getNumCubsBot()
    {
        return zeroIndex;
    }

    /// <summary>
    /// Mathf.Sign gives 1 at 0. With cubeHeigth 1 and scale y 1: index 0 gives 1.0, 1 gives 2.0, -1
    /// gives -1.0, -2 gives -2.0, mirroring the sides.
    /// </summary>
    public virtual Vector3 getCorrectPos(int index)
    {
        return transform.position + transform.up * ((cubeHeigth * 0.5f) + (index * cubeHeigth) + (Mathf.Sign(index) * transform.localScale.y / 2.0f));
    }
}
