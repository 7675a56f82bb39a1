/*
 * Trigger contact phases and game lifecycle states, both numbered from zero.
 */
using UnityEngine;

public enum  TriggerState
{
    Null,
    Enter,
    Exit,
}

public enum GameState
{
    Start,
    Playing,
    Stay,
    Dead
}
