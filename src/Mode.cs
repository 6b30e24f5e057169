/*
 * Defines three modes; Start is value zero and so is the default for any unset Mode.
 */
using UnityEngine;

public enum Mode
{
    Start,
    Play,
    Over
}
