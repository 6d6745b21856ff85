/*
 * Serializable enum of five named values, numbered 0 through 4.
 */
using System;

[Serializable]
public enum CubemanAnim
{
    idle = 0,
    run = 1,
    openDoor = 2,
    loadLevel = 3,
    nextLevel = 4
}
