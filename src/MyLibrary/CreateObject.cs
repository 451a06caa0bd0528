/*
 * Declares an empty class in the MyLibrary namespace, with no members.
 */
using SmoothMoves;
using UnityEngine;

namespace MyLibrary
{
	public class CreateObject
	{
	}
}
