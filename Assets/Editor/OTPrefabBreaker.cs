/*
 * Declares an empty Unity Editor subclass that adds no behavior.
 */
using UnityEditor;

public class OTPrefabBreaker : Editor
{
}
