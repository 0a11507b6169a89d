/*
 * Empty component for the loading window; it adds no fields or behavior to BaseMono.
 */
using UnityEngine;

public class WndLoadingMono : BaseMono
{

}
