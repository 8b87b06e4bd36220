/*
 * An empty script, attached by BuildTraining for the tank controller's military field.
 */
using UnityEngine;

public class Military : MonoBehaviour {
}
