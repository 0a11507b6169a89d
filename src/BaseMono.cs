/*
 * Shared base component for window views, with one public flag isALLWnd that starts as true.
 */
using UnityEngine;

public class BaseMono : MonoBehaviour
{
    public bool isALLWnd = true;
}
