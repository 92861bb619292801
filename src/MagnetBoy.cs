/*
 * A script holding one public Animator field and no behaviour of its own.
 */
using UnityEngine;

public class MagnetBoy : MonoBehaviour
{
    public Animator animator;
}
