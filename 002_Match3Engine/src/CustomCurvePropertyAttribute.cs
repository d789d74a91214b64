/*
 * Property attribute that carries the name of a related ease parameter.
 */
using UnityEngine;

public class CustomCurvePropertyAttribute : PropertyAttribute
{
	public string easeParamName;
}
