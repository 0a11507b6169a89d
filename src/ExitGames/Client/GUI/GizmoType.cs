/*
 * Four gizmo shapes: a wire and a solid form of both sphere and cube.
 */
namespace ExitGames.Client.GUI
{
    using UnityEngine;

    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube
    }
}
