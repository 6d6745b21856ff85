/*
 * Joins the tiles from the CreateMoeb component into one loop in which the bottom side of the last
 * tile leads into the top side of the first, and works on cubes across tiles using tileCube's
 * relative heights. Update checks for same-colored runs along each layer every frame and adds
 * random cubes to every tile, with the interval and colors read from pi. getCubePosition and
 * GetDiferenciaAltura map moves across the seam.
 */
using System;
using UnityEngine;

[Serializable]
public class tileList : MonoBehaviour
{

    public PuzzleInfo pi;
    public int groupsOf;
    public int numTiles;
    /// <summary>
    /// Same array as the CreateMoeb component's cubes; its index order is the scan and wrap order
    /// used here.
    /// </summary>
    public GameObject[] tiles;
    CreateMoeb cm;
    float cont;
    public float freq_generacio_cubs;

    public tileList()
    {
        groupsOf = 3;
        freq_generacio_cubs = 15;
    }

    public virtual void Start()
    {
        cm = (CreateMoeb)GameObject.Find("CreateMoeb").GetComponent(typeof(CreateMoeb));
        tiles = cm.cubes;

        numTiles = tiles.Length;

        pi = ((NextPuzzle)GameObject.FindObjectOfType(typeof(NextPuzzle))).pi;
        groupsOf = pi.tamanoAgrupacion;

        if (pi.bloquesInicialesRandom)
            pi.CreateInitialCubes();
    }

    /// <summary>
    /// Restoring hasFetLinea and score afterward undoes any change the per-tile group checks made
    /// to them.
    /// </summary>
    public virtual void generaCubes(bool[] colsPossibles)
    {
        bool ha_fet_linea_abans = ColocaProta.hasFetLinea;
        int score_abans = (int)ColocaProta.score;

        for (int i = 0; i < tiles.Length; i++)
            ((tileCube)tiles[i].GetComponent(typeof(tileCube))).generaCubes(colsPossibles);

        ColocaProta.hasFetLinea = ha_fet_linea_abans;
        ColocaProta.score = score_abans;        
    }

    /// <summary>
    /// The tile is uniform; the side is top when Random.value exceeds 0.5.
    /// </summary>
    public virtual GameObject afegirCubRandom(MoebColor color)
    {
        int tile = UnityEngine.Random.Range(0, numTiles);
        bool top = UnityEngine.Random.value > 0.5f;
        return afegirCub(color, tile, top);
    }

    public virtual GameObject afegirCub(MoebColor color, int tile, bool top)
    {
        tileCube tc = (tileCube)tiles[tile].GetComponent(typeof(tileCube));
        if (!top)
            return tc.AddCubeBot(color);
        else
            return tc.AddCubeTop(color);
    }

    public virtual void Update()
    {
        checkGroups(0.5f);
        cont += Time.deltaTime;
        // cont resets at each interval whether or not generation is on.
        if (cont >= pi.tiempoGeneracionRandom)
        {
            if (pi.generarCubosRandom)
                generaCubes(pi.coloresDisponibles);
            cont = 0;
        }
    }

    public virtual bool checkGroups(float blockTime)
    {
        int ncoincidences = 0;
        MoebColor last = (MoebColor)0;

        bool somethingDesaparece = false;
        int contPiles = 0;

        int alt_rel = 0;

        while (contPiles >= groupsOf)
        {
            contPiles = 0;
            ncoincidences = 0;
            int tilae = 0;
            for (int ntile = 0; ntile < numTiles * 2; ntile++)
            {
                tilae = ntile % numTiles;

                int altu_rel = alt_rel;
                if (ntile >= numTiles) altu_rel = -alt_rel - 1;

                MoebColor c = ((tileCube)tiles[tilae].GetComponent(typeof(tileCube))).getColorAt(altu_rel);

                bool correctPos = ((tileCube)tiles[tilae].GetComponent(typeof(tileCube))).isInCorrectPos(altu_rel);
                if (blockTime <= 0.01f) correctPos = true;

                if (!correctPos)
                    c = (MoebColor)(-1);

                if (c != (MoebColor)(-1))
                    contPiles++;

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
                            for (int j = 1; j <= ncoincidences; j++)
                            {
                                int tileEliminado = tilae - j;
                                if (tileEliminado < 0)
                                {
                                    tileEliminado += numTiles;
                                    altu_rel = alt_rel;
                                }
                                ((tileCube)tiles[tileEliminado].GetComponent(typeof(tileCube))).removeAt(altu_rel, blockTime, true);
                            }
                            ColocaProta.hasFetLinea = true;
                            somethingDesaparece = true;
                        }
                        else
                        {
                            last = c;
                            ncoincidences = 1;
                        }
                    }

            }

            tilae--;

            if (ncoincidences >= groupsOf && last != (MoebColor)(-1))
            {
                for (int j = 1; j <= ncoincidences; j++)
                    ((tileCube)tiles[tilae - j].GetComponent(typeof(tileCube))).removeAt(alt_rel, blockTime, true);
                ColocaProta.hasFetLinea = true;
                somethingDesaparece = true;
            }

            alt_rel += 1;
        }

        // Each pass reads alt_rel on the first numTiles slots and -alt_rel - 1 on the next: pass
        // -1 reads -1 then 0, pass -2 reads -2 then 1. Scanning moves outward while a pass held at
        // least groupsOf cubes, since fewer cannot form a run.
        contPiles = groupsOf;
        alt_rel = -1;

        while (contPiles >= groupsOf)
        {
            contPiles = 0;
            ncoincidences = 0;
            int tilae = 0;
            for (int ntile = 0; ntile < numTiles * 2; ntile++)
            {
                tilae = ntile % numTiles;

                int altu_rel = alt_rel;
                if (ntile >= numTiles) altu_rel = -alt_rel - 1;

                MoebColor c = ((tileCube)tiles[tilae].GetComponent(typeof(tileCube))).getColorAt(altu_rel);

                // Empty heights, blocked tiles and, unless blockTime is at most 0.01, unsettled
                // cubes read -1, which breaks runs.
                bool correctPos = ((tileCube)tiles[tilae].GetComponent(typeof(tileCube))).isInCorrectPos(altu_rel);
                if (blockTime <= 0.01f) correctPos = true;

                if (!correctPos)
                    c = (MoebColor)(-1);

                if (c != (MoebColor)(-1))
                    contPiles++;

                if (ncoincidences == 0)
                {
                    last = c;
                    ncoincidences++;
                }
                else
                    if (last == c && last != (MoebColor)(-1))
                        ncoincidences++;
                    else
                    {
                        if (ncoincidences >= groupsOf && last != (MoebColor)(-1))
                        {
                            // The run is the ncoincidences slots before this one; slots before
                            // tile 0 lie in the first half, so the index wraps and the height
                            // becomes alt_rel. With numTiles 4 and alt_rel -1, a run at slots 3,
                            // 4, 5 closed at slot 6 removes tiles 1 and 0 at height 0, then tile 3
                            // at height -1.
                            for (int j = 1; j <= ncoincidences; j++)
                            {
                                int tileEliminado = tilae - j;
                                if (tileEliminado < 0)
                                {
                                    tileEliminado += numTiles;
                                    altu_rel = alt_rel;
                                }
                                ((tileCube)tiles[tileEliminado].GetComponent(typeof(tileCube))).removeAt(altu_rel, blockTime, true);
                            }
                            // Each group is reported with its size and color and scanning
                            // continues, the current slot starting a new run, so one pass can
                            // clear several groups.
                            PuzzleInfo pi = ((NextPuzzle)GameObject.FindObjectOfType(typeof(NextPuzzle))).pi;
                            pi.EliminarConjunto(ncoincidences, last);
                            ColocaProta.hasFetLinea = true;
                            somethingDesaparece = true;
                            last = c;
                            ncoincidences = 1;
                        }
                        else
                        {
                            last = c;
                            ncoincidences = 1;
                        }
                    }

            }

            // A run still open here ends at the last tile of the second pass: it is the ncoincidences
            // tiles before tilae, at that pass's height.
            tilae++;

            if (ncoincidences >= groupsOf && last != (MoebColor)(-1))
            {
                // With numTiles 5 and a run of 3, tilae is 5, so tiles 4, 3 and 2 lose the cube at
                // height -alt_rel - 1.
                for (int j = 1; j <= ncoincidences; j++)
                    ((tileCube)tiles[tilae - j].GetComponent(typeof(tileCube))).removeAt(-alt_rel - 1, blockTime, true);
                ((NextPuzzle)GameObject.FindObjectOfType(typeof(NextPuzzle))).pi.EliminarConjunto(ncoincidences, last);
                ColocaProta.hasFetLinea = true;
                somethingDesaparece = true;
            }

            alt_rel -= 1;
        }


        return somethingDesaparece;
    }

    /// <summary>
    /// Both lookups delegate, so an empty height or a blocked tile gives -1 here and null in
    /// getCubGameObjectRel.
    /// </summary>
    public virtual MoebColor getCubRel(int ntile, int altura_rel)
    {
        tileCube tc = (tileCube)tiles[ntile].GetComponent(typeof(tileCube));
        return tc.getColorAt(altura_rel);
    }

    public virtual GameObject getCubGameObjectRel(int ntile, int altura_rel)
    {
        tileCube tc = (tileCube)tiles[ntile].GetComponent(typeof(tileCube));
        return tc.getGameObjectAt(altura_rel);
    }

    /// <summary>
    /// Each wrap past either end flips the side, and an odd count mirrors the height as -h - 1, the
    /// same pairing checkGroups uses. With numTiles 8, tile 7, height 2, desplx 1 and desply 0 give
    /// tile 0, height -3; desplx 16 wraps twice and keeps tile 7, height 2.
    /// </summary>
    public virtual int[] getCubePosition(int mytile, int myrelheight, int desplx, int desply)
    {
        int[] pos = new int[2];
        bool upside_down = false;

        pos[0] = mytile + desplx;

        while (pos[0] < 0)
        {
            pos[0] = pos[0] + numTiles;
            upside_down = !upside_down;
        }

        while (pos[0] >= numTiles)
        {
            pos[0] = pos[0] - numTiles;
            upside_down = !upside_down;
        }

        pos[1] = myrelheight + desply;

        if (upside_down) pos[1] = -pos[1] - 1;

        return pos;
    }

    /// <summary>
    /// Removes with the Destroy message, without an explosion, and blocks that tile for blocktime;
    /// nothing happens if the tile is blocked or the height is empty.
    /// </summary>
    public virtual void removeCubeRel(int ntile, int altura_rel, float blocktime)
    {
        tileCube tc = (tileCube)tiles[ntile].GetComponent(typeof(tileCube));
        tc.removeAt(altura_rel, blocktime, false);
    }

    /// <summary>
    /// Between other tiles it subtracts the origin's count from the destination's on one side, top
    /// counts when top is false and bottom counts when true; across the last-first seam the
    /// origin's opposite side is used. With top false, oldt 2 and newt 3, holding 1 and 4 top
    /// cubes, the result is 3.
    /// </summary>
    public virtual int GetDiferenciaAltura(int oldt, int newt, bool top)
    {
        tileCube to = (tileCube)tiles[newt].GetComponent(typeof(tileCube));
        tileCube from = (tileCube)tiles[oldt].GetComponent(typeof(tileCube));
        int diff = 0;
        if (!top)
            if (oldt == numTiles - 1 && newt == 0)
                diff = (to.getNumCubsTop() - from.getNumCubsBot());
            else if (newt == numTiles - 1 && oldt == 0)
                diff = (to.getNumCubsTop() - from.getNumCubsBot());
            else
                diff = (to.getNumCubsTop() - from.getNumCubsTop());
        else
            if (oldt == numTiles - 1 && newt == 0)
            diff = (to.getNumCubsBot() - from.getNumCubsTop());
        else if (newt == numTiles - 1 && oldt == 0)
            diff = (to.getNumCubsBot() - from.getNumCubsTop());
        else
            diff = (to.getNumCubsBot() - from.getNumCubsBot());
        return diff;
    }
}
