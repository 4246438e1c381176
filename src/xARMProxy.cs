/*
 * Declares an empty behaviour flagged to execute in edit mode too.
 */
using UnityEngine;
using System.Security.Cryptography;

[ExecuteInEditMode]
public class xARMProxy : MonoBehaviour
{

}
