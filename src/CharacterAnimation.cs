/*
 * Holds crouch and sprint flags and references for a character, and makes Unity add a Movment
 * component to the same object.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.XR;

[RequireComponent(typeof(Movment))]
public class CharacterAnimation : MonoBehaviour
{
    Movment movment_script;
    Animator animator;
    Rigidbody2D characterRb;

    bool crouching = false;
    bool sprinting = false;
}
