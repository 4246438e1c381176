using UnityEngine;

/// <summary>
/// The credits screen; UnibillInAppPurchases holds a reference to it.
/// </summary>
public class CreditsScreen : MonoBehaviour
{
}
