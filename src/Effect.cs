/*
 * Defines four effect options; None is value zero and so is the default for any unset Effect.
 */
using UnityEngine;

public enum Effect
{
    None,
    Vortex,
    Noise,
    Blur
}
