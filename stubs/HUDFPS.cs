// Stands in for the HUDFPS frame-rate display script: shows nothing; the game disables it.
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
}
