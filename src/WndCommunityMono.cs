/*
 * Empty subclass of BaseMono that adds no fields or methods.
 */
using UnityEngine;

public class WndCommunityMono : BaseMono
{
}
