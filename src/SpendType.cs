/*
 * Two spending modes, Buy and Try, numbered 0 and 1.
 */
using UnityEngine;

public enum SpendType
{
    Buy,
    Try
}
