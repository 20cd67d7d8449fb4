/*
 * Kinds of JSON value: string, number, object, array and boolean.
 */
using UnityEngine;
using System;

public enum Ferr_JSONType
{
	String,
	Number,
	Object,
	Array,
	Bool
	
}
