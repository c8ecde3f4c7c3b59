using UnityEngine;

public class BoidController : MonoBehaviour
{
}
