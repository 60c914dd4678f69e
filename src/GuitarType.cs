/*
 * Lists four guitar kinds with explicit integer values 0 through 3.
 */
using UnityEngine;

public enum GuitarType{Guitar3x=0,Guitar4x=1,Guitar5x=2,Guitar6x=3};
