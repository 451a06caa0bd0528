/*
 * Plist value kinds, from String at 0 through Dictionary at 5.
 */
using UnityEngine;

public enum  ISD_PlistValueTypes {
	String  = 0,
	Integer = 1,
	Float   = 2,
	Boolean = 3,
	Array   = 4,
	Dictionary = 5
}
