/*
 * Holds the key bindings as mutable static KeyCodes, so changing one rebinds that control for the
 * whole game at runtime.
 */
using UnityEngine;

public class Settings
{
    public static KeyCode Interact = KeyCode.E;
    public static KeyCode Up = KeyCode.W;
    public static KeyCode Left = KeyCode.A;
    public static KeyCode Right = KeyCode.D;
    public static KeyCode Down = KeyCode.S;
    public static KeyCode Atack = KeyCode.Mouse0;
    public static KeyCode Parry = KeyCode.Mouse1;
    public static KeyCode Dash = KeyCode.LeftShift;
}
