/*
 * An empty component that only gives the home UI object a type.
 */
using UnityEngine;

public class HomeUIController : MonoBehaviour
{
}
