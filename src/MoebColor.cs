/*
 * Four colors, 0 to 3; tileCube and tileList use -1 for none.
 */
using System;

[Serializable]
public enum MoebColor
{
    red = 0,
    green = 1,
    blue = 2,
    yellow = 3
}
