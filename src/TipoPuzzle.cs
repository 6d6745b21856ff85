/*
 * Serializable enum of six named values, numbered 0 through 5.
 */
using System;
using UnityEngine;

[Serializable]
public enum TipoPuzzle
{
    ElimPiezas = 0,
    PatronesMochila = 1,
    AlcanzarLugares = 2,
    Objetivos = 3,
    PuntosEnSegundos = 4,
    ConseguirCombo = 5
}
