/*
 * Declares ConstPath as a class with no fields or methods.
 */
using UnityEngine;

public class ConstPath {
}
