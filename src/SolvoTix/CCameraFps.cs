/*
 * An empty Unity component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace SolvoTix
{
	public class CCameraFps : MonoBehaviour
	{
	}
}
