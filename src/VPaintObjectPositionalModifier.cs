/*
 * A delegate that maps a color and a float distance to a new color.
 */
using UnityEngine;

public delegate Color VPaintObjectPositionalModifier(Color color, float distance);
