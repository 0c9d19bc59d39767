/*
 * Globe variant that keeps all ShieldGlobeBase behaviour unchanged.
 */
using UnityEngine;

public class ShieldGlobe1 : ShieldGlobeBase
{
}
